/*
 * MAUI content page whose layout comes entirely from its compiled XAML.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
namespace ZalvaZo.Portable.Grammar.PracticalEnglishUsage;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class PracticalEnglishUsageList : ContentPage
{
	public PracticalEnglishUsageList()
	{
		// Builds the page's elements from that XAML markup.
		InitializeComponent();
	}
}
