using GALDARA.NetworkDrivesManager.ADTS;
using System.Windows.Controls;

namespace GALDARA.NetworkDrivesManager.UCs
{
public partial class UCutente : UserControl
{
    /// <summary>
    /// The profile shown; the main window's Edit and add handlers read it.
    /// </summary>
    public UserData user_data;

    public UCutente(UserData ud)
    {
        InitializeComponent();
        this.user_data = ud;
        this.LABELusername.Content = ud.UserName;
    }
}
}
