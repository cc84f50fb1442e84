/*
 * MAUI page code-behind whose XAML is compiled at build time.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace ZalvaZo.Portable.Type1
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Page1 : ContentPage
    {
        public Page1()
        {
            // Builds the XAML-declared content, so named elements exist only after this call.
            InitializeComponent ();
        }
    }
}
