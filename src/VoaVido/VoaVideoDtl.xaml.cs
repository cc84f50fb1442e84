/*
 * MAUI page code-behind whose constructor only builds the page from its compiled XAML.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace ZalvaZo.Portable.VoaVido;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class VoaVideoDtl : ContentPage
{
    public VoaVideoDtl()
    {
        // Must run first, because named XAML elements stay unset until it does.
        InitializeComponent();
    }
}
