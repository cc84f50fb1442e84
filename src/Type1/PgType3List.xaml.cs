/*
 * Code-behind for a MAUI page whose layout comes from compiled XAML markup.
 */
using ZalvaZo.Portable.Component;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace ZalvaZo.Portable.Type1;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class PgType3List : ContentPage
{
    public PgType3List()
    {

// Builds the XAML-declared controls; fields for named elements stay null until this runs.
InitializeComponent();

    }
}
