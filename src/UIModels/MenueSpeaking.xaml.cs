namespace ZalvaZo.Portable.UIModels
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MenueSpeaking : ContentPage
    {
        public MenueSpeaking()
        {
            // Builds the XAML page, which also creates its VMMenuSpeaking binding context.
            InitializeComponent();
        }
    }
}
