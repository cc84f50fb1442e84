/*
 * Code-behind for a XAML page; its constructor just builds the compiled layout.
 */
using ZalvaZo.Portable.Component ; 
namespace ZalvaZo.Portable.Vocabulary.VocabularyInUse;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class VocabularyInUseDetailPage : ContentPage
{
	public VocabularyInUseDetailPage()
	{
		// Must run first so the page's XAML-defined controls exist.
		InitializeComponent();

	}


}
