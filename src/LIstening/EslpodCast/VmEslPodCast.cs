/*
 * Pairs a podcast episode list with an episode page. The list opens the detail view model on the
 * main thread with its detail path. On each Show the detail builds tabs from Lessons, but only the
 * first time. It then points DefaultSelectedIndex at the shown lesson and sets the audio path and
 * the styled HTML text. Tapping a tab loads that lesson by Id, which calls Show again.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using ZalvaZo.Portable.Component;
using ZalvaZo.Portable.LIstening.RealListening;
using ZalvaZo.Portable.Type1;
using ZalvaZo.Portable.UIModels;
using ZalvaZo.Portable.Utility;

namespace ZalvaZo.Portable.Listening.EslpodCast
{
    /// <summary>The podcast episodes of the list path (searchable by title); a tap opens EslPodCastDtl.</summary>
    public class VmEslPodCastList : VMPgType1List<ClsRealListening>
    {
        public VmEslPodCastList() { }
        public VmEslPodCastList(string api) : base(api) { }

        /// <summary>
        /// This hook returns void, so the async open is posted to the main thread and the caller
        /// does not wait for it.
        /// </summary>
        protected override void NavigateDetail(int _id) =>
            MainThread.BeginInvokeOnMainThread(async () => await new VmEslPodCastDtl(ApiDetail).Open(new EslPodCastDtl(), ListPages, _id));
    }

    /// <summary>One episode: the episodes as tabs, its text beside the player of its audio.</summary>
    public class VmEslPodCastDtl : VmLessonDetail<ClsRealListening>
    {
        public VmEslPodCastDtl() : this("EslPodCastAuth/findthis/") { }
        public VmEslPodCastDtl(string apiDetail) : base(apiDetail) { }

        public bool AudioEnabled { get; set; } = true;
        public ObservableCollection<ClsTabView> ListBookNew { get; } = new();
        /// <summary>
        /// The tab's Id is the lesson's GId, so LoadThis fetches that lesson; its task is
        /// discarded.
        /// </summary>
        public ICommand ListBookSelectCommand => new Command<object[]>(p => _ = LoadThis(((ClsTabView)p[0]).Id));
        int _DefaultSelectedIndex;
        public int DefaultSelectedIndex { get => _DefaultSelectedIndex; set { _DefaultSelectedIndex = value; OnPropertyChanged(nameof(DefaultSelectedIndex)); } }
        string _thistext = "";
        public string thistext { get => _thistext; set { _thistext = value; OnPropertyChanged(nameof(thistext)); } }
        string _mp3 = "";
        public string mp3 { get => _mp3; set { _mp3 = value; OnPropertyChanged(nameof(mp3)); } }

        protected override void Show(ClsRealListening content)
        {
            // Tabs are built only once, so later Shows keep the same tabs and only move the
            // selection.
            if (ListBookNew.Count == 0)
                foreach (var lesson in Lessons)
                    ListBookNew.Add(new ClsTabView { Id = lesson.GId, _Description = lesson.GTitle });
            // FindIndex gives -1 when the lesson is not in Lessons, and the tab strip ignores
            // negative indexes.
            DefaultSelectedIndex = Lessons.FindIndex(x => x.GId == content.GId);
            mp3 = content.GMp3;
            thistext = Css1.GetAllBootStrap(true) + ClsUtil.SetFontSizeAndTheme(content.GContent);
        }
    }
}
