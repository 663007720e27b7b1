/*
 * Starts the app: loads its XAML, then shows a new MainPage.
 */
namespace Arawn
{
    public partial class App
    {
        public App()
        {
            InitializeComponent();

            MainPage = new MainPage();
        }
    }
}
