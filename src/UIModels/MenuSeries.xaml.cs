/*
 * Code-behind for a MAUI page whose XAML is compiled ahead of time.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
namespace ZalvaZo.Portable.UIModels
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MenuSeries : ContentPage
    {
        public MenuSeries()
        {
            // Builds the XAML-declared controls; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
