/*
 * Resource dictionary of the dark theme, built from its XAML markup.
 */
namespace ZalvaZo.Portable.Themes
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class dark : ResourceDictionary
    {
        public dark()
        {
            InitializeComponent();
        }
    }
}
