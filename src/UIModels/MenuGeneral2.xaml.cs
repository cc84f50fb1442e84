/*
 * A MAUI content page whose layout is defined in compiled XAML.
 */
using ZalvaZo.Portable.UIModels;

namespace ZalvaZo.Portable.UIModels;

[Microsoft.Maui.Controls.Xaml.XamlCompilation(Microsoft.Maui.Controls.Xaml.XamlCompilationOptions.Compile)]
public partial class MenuGeneral2 : ContentPage
{
	public MenuGeneral2 ()
	{
		// Loads the controls declared in the XAML.
		InitializeComponent();
	}

}
