/*
 * Content page that calls Media11.PauseIt whenever it disappears.
 */
using ZalvaZo.Portable.Component;

namespace ZalvaZo.Portable.Radio;

public partial class Radio : ContentPage
{
    public Radio()
    {
        InitializeComponent();
    }

    protected override void OnDisappearing()
    {
        // Any exception from PauseIt is swallowed so base.OnDisappearing still runs.
        try
        {
            Media11.PauseIt();
        }
        catch (Exception)
        { 
        }

        base.OnDisappearing();
    }
}
