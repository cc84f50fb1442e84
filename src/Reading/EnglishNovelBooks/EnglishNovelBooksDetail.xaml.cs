/*
 * Shows a detail page for one English novel book, building its view model from the given id and
 * binding the page to it.
 */
using ZalvaZo.Portable.Reading.EnglishNovelBooks;

namespace ZalvaZo.Portable.Reading.EnglishNovelBooks;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class EnglishNovelBooksDetail : ContentPage
{
    public EnglishNovelBooksDetail(int id)
    {
        InitializeComponent();

        // Each page builds its own view model from the id it was opened with.
        var VmEnglishNovelBooksDetail = new VmEnglishNovelBooksDetail(id);
        BindingContext = VmEnglishNovelBooksDetail;
    }

    void PlayOnlineVideo(object sender,EventArgs e)
    {
        

    }
}
