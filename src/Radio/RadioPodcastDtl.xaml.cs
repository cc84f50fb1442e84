/*
 * Loads its XAML layout on construction and calls Media11.PauseIt each time the page stops being
 * shown.
 */
using ZalvaZo.Portable.Component;
using ZalvaZo.Portable.Utility;
namespace ZalvaZo.Portable.Radio;
public partial class RadioPodcastDtl : ContentPage
{
    public RadioPodcastDtl()
    {
        InitializeComponent();
    }
    protected override void OnDisappearing()
    {
        Media11.PauseIt();
        base.OnDisappearing();
    }
}
