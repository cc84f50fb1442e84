/*
 * Code-behind for a MAUI page built from compiled XAML, with no behavior of its own.
 */
using ZalvaZo.Portable.Component;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace ZalvaZo.Portable.Listening.Ancedotes;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class AncedotesDtl : ContentPage
{
	public AncedotesDtl()
	{
		// Builds the page's layout from its XAML markup.
		InitializeComponent();
	}
}
