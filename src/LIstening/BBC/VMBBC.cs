using ZalvaZo.Portable.LIstening.RealListening;
using ZalvaZo.Portable.UIModels;
using ZalvaZo.Portable.Utility;

namespace ZalvaZo.Portable.Listening.BBC
{
    /// <summary>BBC Learning English: category tabs, searchable lessons; a tap opens BBCDetail.</summary>
    public class VMBBCList : VmTabbedLessons<ClsRealListening>
    {
        public VMBBCList() : base("BBCAuth/") { }

        protected override Task NavigateDetail(int _id) => new VMBBCDetail(ApiDetail).Open(new BBCDetail(), ListPages, _id);
    }

    /// <summary>One BBC lesson as a page: its text, then its audio.</summary>
    public class VMBBCDetail : VmLessonDetail<ClsRealListening>
    {
        public VMBBCDetail() : this("BBCAuth/findthis/") { }
        public VMBBCDetail(string apiDetail) : base(apiDetail) { }

        string _text = "";
        public string text { get => _text; set { _text = value; OnPropertyChanged(nameof(text)); } }

        protected override void Show(ClsRealListening content) =>
            text = Css1.GetAllBootStrap(true) + ClsUtil.SetFontSizeAndTheme(content.GContent) + "<br><br>" + ClsUtil.MakeMp3View(content.GMp3, "");
    }
}
