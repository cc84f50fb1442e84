/*
 * Code-behind for a MAUI page whose layout comes entirely from compiled XAML.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;



namespace ZalvaZo.Portable.Reading.EnglishNovelBooks;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class EnglishNovelBooksList : ContentPage
{
    #region ctor
    public EnglishNovelBooksList()
    {
        // Builds the XAML-defined controls; named elements stay null until this runs.
        InitializeComponent();
    }

    #endregion ctor

}
