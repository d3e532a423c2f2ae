using System.Windows;

namespace Reports
{
    public partial class App : Application
    {
    }
}
