/*
 * MAUI content page whose XAML layout is built when the constructor calls InitializeComponent.
 */
using Microsoft.Maui.Controls.Xaml;

namespace ZalvaZo.Portable.Vocabulary.VocabularyInUse;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class VIUList : ContentPage {
    public VIUList() {
        InitializeComponent();
    }
}
