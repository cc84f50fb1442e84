/*
 * A content page whose markup is compiled ahead of time.
 */
namespace ZalvaZo.Portable.AllDb;

using ZalvaZo.Portable.Component;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class ListAllDb : ContentPage
{
    public ListAllDb()
    {
        // Creates the controls declared in the page's XAML.
        InitializeComponent();
    }
}
