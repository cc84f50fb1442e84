/*
 * A MAUI page, with its XAML compiled at build time, whose constructor only builds the
 * XAML-defined layout.
 */
#nullable disable
namespace ZalvaZo.Portable.Listening.EnglisPod;

[global::Microsoft.Maui.Controls.Xaml.XamlCompilation(global::Microsoft.Maui.Controls.Xaml.XamlCompilationOptions.Compile)]
public partial class EnglishPodList : global::Microsoft.Maui.Controls.ContentPage
{
    public EnglishPodList()
    {
        // This must run before any element named in the XAML is used.
        InitializeComponent();
    }
}
