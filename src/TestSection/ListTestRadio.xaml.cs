/*
 * Code-behind for a content page that only loads its XAML markup.
 */
namespace ZalvaZo.Portable.TestSection;


public partial class ListTestRadio : ContentPage
{
    public ListTestRadio()
    {
        // Creates the controls declared in the XAML before the page is shown.
        InitializeComponent();
    }
}
