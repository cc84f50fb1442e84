namespace ZalvaZo.Portable.UIModels
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MenuReading : ContentPage
    {
        public MenuReading()
        {
            // Builds the XAML page, which also creates its VmMenuReading binding context.
            InitializeComponent();
        }
    }
}
