/*
 * Code-behind for a MAUI page whose XAML layout is compiled at build time.
 */
using Microsoft.Maui.Controls.Xaml;

namespace ZalvaZo.Portable.Vocabulary.T504;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class T504List : ContentPage
{

	public T504List()
	{
        // Builds the XAML-defined content; named elements stay null until this runs.
        InitializeComponent();
    }
}
