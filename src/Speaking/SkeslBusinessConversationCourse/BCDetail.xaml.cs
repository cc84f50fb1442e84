/*
 * Binds a view model built from the given id, hands it the lesson list each time the page appears,
 * and forwards next and previous taps to it.
 */
using ZalvaZo.Portable.Utility;

namespace ZalvaZo.Portable.Speaking.SkeslBusinessConversationCourse;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class BCDetail : ContentPage
{
    VMBCDetail vm;
    public List<ClsSkeslBC> Lessons { get; set; }

    public BCDetail(int _id)
	{
		InitializeComponent();

        vm = new VMBCDetail(_id);
        BindingContext = vm;
        
    }

    protected override void OnAppearing()
    {
        // Lessons has a public setter and is not set in the constructor, so it reaches the view
        // model here.
        vm.Lessons = Lessons;

        base.OnAppearing();
    }

    private void DicClick(object sender, EventArgs e)
    {
        ClsUtil.ShowDic("", true);
    }

    private void NextClick(object sender, EventArgs e)
    {
        vm.Next();
    }

    private void PrevClick(object sender, EventArgs e)
    {
        vm.Prev();
    }
}
