/*
 * Code-behind for a XAML content page whose constructor only builds its compiled layout.
 */
using ZalvaZo.Portable.Utility;

namespace ZalvaZo.Portable.AllDb;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class Pagedtl : ContentPage
{
    public Pagedtl()
    {
        InitializeComponent();
    }
}
