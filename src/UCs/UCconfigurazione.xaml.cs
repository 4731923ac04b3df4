/*
 * User control holding a list of entries, LBvoci, which its clear button empties; it keeps no
 * other state.
 */
using System.Windows;
using System.Windows.Controls;

namespace GALDARA.NetworkDrivesManager.UCs {
public partial class UCconfigurazione : UserControl {
    public UCconfigurazione() {
        this.InitializeComponent();
    }
    private void BTNClearList_Click(object sender, RoutedEventArgs e)
    {
        this.LBvoci.Items.Clear();
    }
}
}
