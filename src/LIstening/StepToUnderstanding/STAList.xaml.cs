/*
 * Lists lessons and, when one is picked, opens a StaDetail page built from that lesson's id.
 */
using System.Diagnostics.CodeAnalysis;
using Newtonsoft.Json;

namespace ZalvaZo.Portable.LIstening.StepToUnderstanding;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class STAList : ContentPage
{
    public STAList()
    {
        InitializeComponent();
    }
    StaDetail dtl;
    private async void OnCollectionViewSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        try
        {
            // Ignores events that carry no selection, so only an actual pick leads to navigation.
            if (e.CurrentSelection != null && e.CurrentSelection.Count > 0)
            {
                var lesson = e.CurrentSelection.FirstOrDefault() as ClsSteptoUndrestanding;
                mm.SelectedItem = null!;
                dtl =  new StaDetail(lesson.id);
                // Pushes onto the main page's navigation stack; any exception here or above is
                // swallowed by the catch.
                await Application.Current.MainPage.Navigation.PushAsync(dtl);
            }
        }
        catch (Exception ex)
        {
        }
    }
}
