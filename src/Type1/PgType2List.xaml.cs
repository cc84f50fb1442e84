/*
 * Code-behind for a MAUI page whose XAML markup is compiled at build time.
 */
namespace ZalvaZo.Portable.Type1;

using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class PgType2List : ContentPage
{
	public PgType2List()
	{
		InitializeComponent();
	}
}
