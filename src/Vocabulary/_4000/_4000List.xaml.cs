/*
 * Code-behind for a content page whose constructor only loads its compiled XAML layout.
 */
namespace ZalvaZo.Portable.Vocabulary._4000;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class _4000List : ContentPage
{
	public _4000List()
	{
		InitializeComponent();
	}
}
