/*
 * Content page whose constructor builds its layout from XAML markup.
 */
namespace ZalvaZo.Portable.Component.WordsAnalyser;

public  partial class PgWordsAnalyser : ContentPage
{

	public PgWordsAnalyser()
	{
		// Must run before any code that uses controls named in the XAML.
		InitializeComponent();
	}
}
