/*
 * Pauses Media11 whenever the page disappears; on back navigation, it also releases Media11 and
 * detaches its handler before default handling.
 */
namespace ZalvaZo.Portable.AllDb;

public partial class PageDtlMedia : ContentPage
{
	#region [ Constructor ]
	public PageDtlMedia()
	{
		InitializeComponent();
	}

	protected override bool OnBackButtonPressed()
	{
		Media11.ReleaseAll();
        // Skips disconnecting when Media11 has no handler attached.
        Media11.Handler?.DisconnectHandler();
        return base.OnBackButtonPressed();
	}

    protected override void OnDisappearing()
    {
        Media11.PauseIt();

        base.OnDisappearing();
    }
    #endregion

}
