namespace ZalvaZo.Portable.Utility
{
    /// <summary>The modal page shown while there is no internet; isShows tells whether it is on screen.</summary>
    public class PgInternetConnection : ContentPage
    {
        public bool isShows { get; set; }

        public PgInternetConnection()
        {
            Title = "Internet Problem";
            Content = new Label { Text = "No internet access", HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center };
        }
    }
}
