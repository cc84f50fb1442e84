/*
 * Content page whose constructor loads its XAML layout; OnDisappearing only defers to base.
 */
namespace ZalvaZo.Portable.Type1;
public partial class PgSearchWordInSrt : ContentPage
{
    public PgSearchWordInSrt()
    {
        InitializeComponent();
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();
    }
}
