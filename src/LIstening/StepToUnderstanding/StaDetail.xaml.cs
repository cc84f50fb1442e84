/*
 * Page code-behind that creates a view model for the given id, binds the page to it, and forwards
 * next and previous clicks to that view model.
 */
using ZalvaZo.Portable.Utility;

namespace ZalvaZo.Portable.LIstening.StepToUnderstanding;

[XamlCompilation(XamlCompilationOptions.Compile)]

public partial class StaDetail : ContentPage
{
    public int _id;
    public VMStaDetail ViewModel;
    public StaDetail(int id)
    {

        this.InitializeComponent();
        _id = id;
        ViewModel = new VMStaDetail(id);

        // Bindings in the page resolve against this view model instance.
        BindingContext = ViewModel;
    }

    private void DicClick(object sender, EventArgs e)
    {
        ClsUtil.ShowDic("", true);
    }
    void NextClick(object sender, EventArgs e)
    {
        ViewModel.Next();
    }
    void PrevClick(object sender, EventArgs e)
    {
        ViewModel.Prev();
    }
}
