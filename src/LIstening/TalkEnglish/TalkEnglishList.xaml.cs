/*
 * Shows the lessons of one group and pack, bound to a view model, and pushes a detail page for the
 * tapped lesson along with a snapshot of the view model's page list.
 */
using ZalvaZo.Portable.Component;

namespace ZalvaZo.Portable.Listening.TalkEnglish;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class TalkEnglishList : ContentPage
{
    VmTalkEnglishList vm;
    TalkEnglishDetail dtl;
    public TalkEnglishList(int _ThisGroupId, int _ThisPackId, string _Ttitle)
    {
        InitializeComponent();

        vm = new VmTalkEnglishList(_ThisGroupId, _ThisPackId);
        vm.Ttitle_ = _Ttitle;
        this.BindingContext = vm;
    }
    private async void MyItemTappedAsync(object sender, ItemTappedEventArgs e)
    {
        ClsTalkEnglishDetail lesson = e.Item as ClsTalkEnglishDetail;

        dtl = new TalkEnglishDetail(lesson.Id);
        // ToList gives the detail page its own list, so later changes to the view model's
        // collection are not seen there.
        dtl.ListPages = vm.ListPages.ToList();
        await Application.Current.MainPage.Navigation.PushAsync(dtl);
    }
}
