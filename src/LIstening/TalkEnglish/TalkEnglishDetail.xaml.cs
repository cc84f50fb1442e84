/*
 * Page that builds its view model from an id, passes it the caller-set ListPages whenever the page
 * appears, and forwards next and previous clicks to it.
 */
using ZalvaZo.Portable.Utility;
using System.Collections.Generic;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.PlatformConfiguration.AndroidSpecific;

namespace ZalvaZo.Portable.Listening.TalkEnglish;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class TalkEnglishDetail : ContentPage
{
    VMTalkEnglishDetail vm;
    public List<ClsTalkEnglishDetail> ListPages { get; set; }
    public TalkEnglishDetail(int _id)
    {
        InitializeComponent();
        vm = new VMTalkEnglishDetail(_id);

        BindingContext = vm;
    }

    protected override void OnAppearing()
    {
        // Done here rather than in the constructor, so a ListPages set after construction still
        // reaches the view model before the page shows.
        vm.ListPages = ListPages;

        base.OnAppearing();
    }

    private void DicClick(object sender, System.EventArgs e)
    {
        ClsUtil.ShowDic("", true);
    }

    private void NextClick(object sender, System.EventArgs e)
    {
        vm.Next();
    }

    private void PrevClick(object sender, System.EventArgs e)
    {
        vm.Prev();
    }
}
