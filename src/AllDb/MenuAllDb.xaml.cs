/*
 * A MAUI page whose layout comes from its XAML, compiled at build time.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace ZalvaZo.Portable.AllDb
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MenuAllDb : ContentPage
    {
        public MenuAllDb()
        {
            // Creates the controls declared in the XAML.
            InitializeComponent();
        }
    }
}
