/*
 * A page that binds a VMBCList view model with a title set, and lays its collection view out as a
 * vertical grid whose column count follows the page's shape.
 */
using ZalvaZo.Portable.Component;

namespace ZalvaZo.Portable.Speaking.SkeslBusinessConversationCourse;

public partial class BCList : ContentPage
{
    static double screen_width = 1280;
    static double screen_height = 720;
    VMBCList vm;

    public BCList()
    {
        InitializeComponent();

        vm = new VMBCList();
        vm.Ttitle_ = "English Business Conversation";

        BindingContext = vm;
    }


    protected override void OnSizeAllocated(double width, double height)
    {
        base.OnSizeAllocated(width, height);
        screen_width = width;
        screen_height = height;
        int ColNum;

        ColNum = 2;
        // A landscape size such as 1280 by 720 gets four columns, while a portrait or square size
        // keeps two.
        if (screen_width > screen_height)
            ColNum = 4;

        CollView.ItemsLayout = new GridItemsLayout(ColNum, ItemsLayoutOrientation.Vertical);
    }

}
