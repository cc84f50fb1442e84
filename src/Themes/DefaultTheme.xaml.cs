/*
 * Resource dictionary of the default theme, built from its XAML.
 */
namespace ZalvaZo.Portable.Themes
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DefaultTheme : ResourceDictionary
    {
        public DefaultTheme()
        {
            InitializeComponent();
        }
    }
}
