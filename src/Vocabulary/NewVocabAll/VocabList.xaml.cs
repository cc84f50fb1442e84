/*
 * Code-behind for a MAUI content page whose constructor only loads its XAML-declared layout,
 * compiled ahead of time.
 */
namespace ZalvaZo.Portable.Vocabulary.NewVocabAll;

using ZalvaZo.Portable.Component;
using ZalvaZo.Portable.Component.WordsAnalyser;
using Microsoft.Maui.Controls.Xaml;

using System.Numerics;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class VocabList : ContentPage
{


    public VocabList()
    {
        // Builds the controls declared in XAML; anything touching those controls must come after
        // this call.
        InitializeComponent();
    }


}
