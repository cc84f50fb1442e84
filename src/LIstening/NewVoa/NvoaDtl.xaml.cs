/*
 * Code-behind for a XAML page; its constructor only builds the compiled markup.
 */
namespace ZalvaZo.Portable.LIstening.NewVoa;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class NvoaDtl : ContentPage
{
	public NvoaDtl()
	{
		InitializeComponent();
    }
}
