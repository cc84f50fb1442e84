/*
 * A content page whose layout comes from its compiled XAML markup.
 */
namespace ZalvaZo.Portable.AllDb;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class ListChapterAllDb : ContentPage
{

	public ListChapterAllDb()
	{
		// Builds the controls declared in XAML, so named elements are null until this call.
		InitializeComponent();
	}
}
