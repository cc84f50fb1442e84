/*
 * Code-behind for a MAUI page built from compiled XAML, with a constructor that only loads that
 * markup.
 */
namespace ZalvaZo.Portable.Grammar.PracticalEnglishUsage;

using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class PracticalEnglishUsageDtl : ContentPage
{
    public PracticalEnglishUsageDtl()
    {
        // Creates the controls declared in the XAML; without this call the page has no content.
        InitializeComponent();
    }
}
