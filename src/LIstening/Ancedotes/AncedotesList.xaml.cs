/*
 * MAUI content page whose whole layout comes from its compiled XAML; the code-behind adds no
 * logic.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;


namespace ZalvaZo.Portable.Listening.Ancedotes
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    /// <summary>
    /// page for show Ancedotes list 
    /// </summary>
    public partial class AncedotesList : ContentPage
    {
        public AncedotesList()
        {
            // Builds the controls declared in XAML; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
