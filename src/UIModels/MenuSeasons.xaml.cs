namespace ZalvaZo.Portable.UIModels
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MenuSeasons : ContentPage
    {
        public MenuSeasons()
        {
            // Its VmMenuSeasons binding context is set by the page that opens it.
            InitializeComponent();
        }
    }
}
