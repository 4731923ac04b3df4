/*
 * User control whose code only loads its layout defined in XAML.
 */
using GALDARA.NetworkDrivesManager.ADTS;
using System.Windows;
using System.Windows.Controls;

namespace GALDARA.NetworkDrivesManager.UCs
{
public partial class UCnewmappeddrive : UserControl
{
    public UCnewmappeddrive()
    {
        InitializeComponent();
    }
}
}
