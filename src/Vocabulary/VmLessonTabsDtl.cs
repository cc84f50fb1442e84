using System.Collections.ObjectModel;
using System.Windows.Input;
using ZalvaZo.Portable.CommonClass;
using ZalvaZo.Portable.Component;
using ZalvaZo.Portable.FetchBusiness;
using ZalvaZo.Portable.UIModels;
using ZalvaZo.Portable.Utility;
using ZalvaZo.Portable.Vocabulary.VocabularyInUse;

namespace ZalvaZo.Portable.Vocabulary
{
    /// <summary>
    /// One lesson of a list, loaded from ApiDetail + id and shown as tabs of html, one per part of
    /// the lesson that has text. Previous and next step through Lessons and wrap around at both ends.
    /// </summary>
    public class VmLessonTabsDtl<T> : VmBaseClass where T : ClsEnglishVocabularyInUse
    {
        public List<T> Lessons { get; set; } = new List<T>();
        public ObservableCollection<ClsTabView> ListBookNew { get; } = new ObservableCollection<ClsTabView>();
        public ICommand ListBookSelectCommand => new Command<object[]>(parameters => thistext = (parameters[0] as ClsTabView)?.MyContent);
        public ICommand NextTapCommand => new Command(() => Step(1));
        public ICommand PrevTapCommand => new Command(() => Step(-1));
        public ICommand DicTapCommand => new Command(async () => await ClsUtil.ShowDic("", true));

        int _DefaultSelectedIndex;
        public int DefaultSelectedIndex { get => _DefaultSelectedIndex; set { _DefaultSelectedIndex = value; OnPropertyChanged(); } }

        int _GridRowIdicatorSize = 1;
        public int GridRowIdicatorSize { get => _GridRowIdicatorSize; set => SetProperty(ref _GridRowIdicatorSize, value); }

        bool _wait;
        public bool wait { get => _wait; set { _wait = value; GridRowIdicatorSize = value ? 40 : 1; OnPropertyChanged(); } }

        string _thistext = "";
        public string thistext { get => _thistext; set => SetProperty(ref _thistext, value); }

        public int CurrentId { get; private set; }
        readonly string ApiDetail;

        public VmLessonTabsDtl() { }

        public VmLessonTabsDtl(string apiDetail, int id)
        {
            ApiDetail = apiDetail;
            LoadThis(id);
        }

        void Step(int by)
        {
            if (Lessons.Count == 0)
                return;
            // A lesson that is not in the list steps to the first (next) or the last (previous).
            var i = Lessons.FindIndex(l => l.id == CurrentId) + by;
            LoadThis(Lessons[i < 0 ? Lessons.Count - 1 : i % Lessons.Count].id);
        }

        async void LoadThis(int id)
        {
            wait = true;
            CurrentId = id;
            var lesson = await new ClsHttpCallA<T>().CallHttp(ApiDetail + id);
            if (lesson != null)
            {
                var head = ServiceHelper.GetService<ICss>().GetAllBootStrap(true);
                var image = string.IsNullOrEmpty(lesson.image) ? "" : "<img src=\"" + lesson.image + "\" style=\"width:100%\"/>";
                var parts = new[] { ("Lesson", image + lesson.desc), ("Reading", lesson.reading), ("Word List", lesson.wordlist), ("Exercise", lesson.excercise) };
                ListBookNew.Clear();
                foreach (var (title, html) in parts.Where(p => !string.IsNullOrEmpty(p.Item2)))
                    ListBookNew.Add(new ClsTabView { Id = ListBookNew.Count, _Description = title, MyContent = head + ClsUtil.SetFontSizeAndTheme(html) });
                thistext = ListBookNew.FirstOrDefault()?.MyContent ?? "";
                DefaultSelectedIndex = 0;
            }
            wait = false;
        }
    }
}
