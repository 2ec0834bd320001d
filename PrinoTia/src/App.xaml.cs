using System.Windows;

namespace PrinoTia
{
    public partial class App : Application
    {
        
    }
}
