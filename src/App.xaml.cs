using System.Windows;

namespace DatabazeParkourovychSpotu
{
    /// <summary>
    /// Interakční logika pro App.xaml
    /// </summary>
    public partial class App : Application
    {
    }
}
