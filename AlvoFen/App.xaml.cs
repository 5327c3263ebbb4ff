using System.Windows;

namespace AlvoFen
{
    /// <summary>
    /// The program starts through the AppBootstrapper declared in App.xaml.
    /// </summary>
    public partial class App : Application
    {
    }
}
