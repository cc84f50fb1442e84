namespace ZalvaZo.Portable.Reading.Books;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class BooksList : ContentPage
{
    public BooksList()
    {
        // Builds the XAML tree, including its VmBooksList binding context.
        InitializeComponent();
    }
}
