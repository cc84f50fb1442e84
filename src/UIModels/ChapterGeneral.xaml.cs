



namespace ZalvaZo.Portable.UIModels
{
    public partial class ChapterGeneral : ContentPage
    {
        public ChapterGeneral()
        {

            // Builds the XAML controls; their bindings (wait, Searchtext, ListPages) read
            // BindingContext.
            InitializeComponent();

        }
    }
}
