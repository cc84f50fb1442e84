/*
 * Code-behind for a MAUI page whose XAML layout is compiled at build time.
 */
using ZalvaZo.Portable.Component;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace ZalvaZo.Portable.TestSection
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MenuTestList : ContentPage
    {
        public MenuTestList()
        {
            // Builds the controls declared in XAML; they are unset until this call runs.
            InitializeComponent();
        }

        
    }
}
