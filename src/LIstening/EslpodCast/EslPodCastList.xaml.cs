/*
 * Code-behind for a MAUI page whose XAML is compiled at build time.
 */
using ZalvaZo.Portable.Listening.EslpodCast;
using Microsoft.Maui.Controls.Xaml;

namespace ZalvaZo.Portable.Listening.EslpodCast;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class EslPodCastList : ContentPage
{
	public EslPodCastList()
	{
		// Builds the controls declared in the page's XAML markup.
		InitializeComponent();
	}


}
