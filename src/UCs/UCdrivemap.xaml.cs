using GALDARA.NetworkDrivesManager.ADTS;
using System.Windows.Controls;

namespace GALDARA.NetworkDrivesManager.UCs
{
public partial class UCdrivemap : UserControl
{
    /// <summary>
    /// The drive shown; the main window fills the labels from it.
    /// </summary>
    public connection connection_data;

    public UCdrivemap(connection c)
    {
        InitializeComponent();
        this.connection_data = c;
    }
}
}
