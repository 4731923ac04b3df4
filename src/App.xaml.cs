using System.Windows;

namespace GALDARA.NetworkDrivesManager
{
    public partial class App : Application
    {
    }
}
