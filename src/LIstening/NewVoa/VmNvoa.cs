/*
 * Pairs the VOA lesson list with its lesson page, both built on the generic tabbed-list and
 * lesson-detail bases. A tapped lesson's id goes to a new VmNvoaDtl with the list's ApiDetail.
 * Show turns the fetched lesson into the bound audio path and HTML text, with Bootstrap styles and
 * the markup from ClsUtil.SetFontSizeAndTheme.
 */
using ZalvaZo.Portable.LIstening.RealListening;
using ZalvaZo.Portable.UIModels;
using ZalvaZo.Portable.Utility;

namespace ZalvaZo.Portable.LIstening.NewVoa
{
    /// <summary>VOA Learning English: category tabs, searchable lessons; a tap opens NvoaDtl.</summary>
    public class VmNvoaList : VmTabbedLessons<ClsRealListening>
    {
        public VmNvoaList() : base("NewVoaAuth/") { }

        /// <summary>
        /// Returns the open task to the base.
        /// </summary>
        protected override Task NavigateDetail(int _id) => new VmNvoaDtl(ApiDetail).Open(new NvoaDtl(), ListPages, _id);
    }

    /// <summary>One VOA lesson: its text beside the player of its audio.</summary>
    public class VmNvoaDtl : VmLessonDetail<ClsRealListening>
    {
        /// <summary>
        /// The parameterless form uses the fixed VOA detail path.
        /// </summary>
        public VmNvoaDtl() : this("NewVoaAuth/findthis/") { }
        public VmNvoaDtl(string apiDetail) : base(apiDetail) { }

        string _text = "";
        public string text { get => _text; set { _text = value; OnPropertyChanged(nameof(text)); } }
        string _mp3 = "";
        public string mp3 { get => _mp3; set { _mp3 = value; OnPropertyChanged(nameof(mp3)); } }

        protected override void Show(ClsRealListening content)
        {
            mp3 = content.GMp3;
            text = Css1.GetAllBootStrap(true) + ClsUtil.SetFontSizeAndTheme(content.GContent);
        }
    }
}
