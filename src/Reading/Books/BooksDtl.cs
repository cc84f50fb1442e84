/*
 * A MAUI content page whose XAML markup is compiled at build time.
 */
namespace ZalvaZo.Portable.Reading.Books;

[global::Microsoft.Maui.Controls.Xaml.XamlCompilation(global::Microsoft.Maui.Controls.Xaml.XamlCompilationOptions.Compile)]
public partial class BooksDtl : global::Microsoft.Maui.Controls.ContentPage
{
	public BooksDtl()
	{
		// Loads the XAML-defined content; named elements are unset until this runs.
		InitializeComponent();
	}
}
