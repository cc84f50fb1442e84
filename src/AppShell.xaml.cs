/*
 * Shell that hosts the app's navigation, built from its XAML markup.
 */
namespace ZalvaZo.Portable
{
    public partial class AppShell : Shell
    {
        public AppShell()
        {
            InitializeComponent();
        }
    }
}
