namespace ZalvaZo.Portable.Vocabulary.NewVocabAll;

using CommunityToolkit.Maui.Alerts;
using CommunityToolkit.Maui.Core;
using CommunityToolkit.Maui.Views;
using ZalvaZo.Portable.Component;
using ZalvaZo.Portable.Component.WordsAnalyser;
using ZalvaZo.Portable.UI.NativeTimerCountDown;
using ZalvaZo.Portable.Vocabulary.NewVocabAll.TestOptions;
using ZalvaZo.Portable.Vocabulary.Tools;
using Microsoft.Maui.Controls.Xaml;

using System.Numerics;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class VocabList : ContentPage
{


    public VocabList()
    {
        // Builds the page from XAML, including its VmVocabList binding context; mediaPlayer and
        // listView1 stay null until this runs.
        InitializeComponent();
    }


}
