using System.Windows;

namespace RuntimeTest
{
    public partial class App : Application
    {
    }
}
