namespace ZalvaZo.Portable.VoaVido;

using global::Microsoft.Maui.Controls;
using global::Microsoft.Maui.Controls.Xaml;

[global::Microsoft.Maui.Controls.Xaml.XamlCompilationAttribute(global::Microsoft.Maui.Controls.Xaml.XamlCompilationOptions.Compile)]
public partial class VoaVideoList : global::Microsoft.Maui.Controls.ContentPage
{
    public VoaVideoList()
    {
        InitializeComponent();
    }
}
