/*
 * A MAUI page whose XAML is compiled at build time; it adds no logic of its own.
 */
using ZalvaZo.Portable.Component;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Layouts;


namespace ZalvaZo.Portable.Vocabulary.T504;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class T504Dtl : ContentPage
{
    public T504Dtl()
    {
        // Builds the controls declared in the page's XAML.
        InitializeComponent();
    }
}
