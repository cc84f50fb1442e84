/*
 * Code-behind for a MAUI page whose layout comes from compiled XAML.
 */
namespace ZalvaZo.Portable.LIstening.NewVoa;

[Microsoft.Maui.Controls.Xaml.XamlCompilation(Microsoft.Maui.Controls.Xaml.XamlCompilationOptions.Compile)]
public partial class NvoaList : ContentPage
{
	public NvoaList()
	{
        // Builds the XAML layout; named elements stay null until this runs.
        InitializeComponent();
    }
}
