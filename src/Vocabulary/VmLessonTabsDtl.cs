/*
 * Turns one fetched vocabulary lesson into html tabs. When VmLessonDetail loads a lesson it calls
 * Show, which rebuilds ListBookNew and sets thistext to the first tab's html. Selecting a tab
 * later replaces thistext with that tab's MyContent.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using ZalvaZo.Portable.Component;
using ZalvaZo.Portable.UIModels;
using ZalvaZo.Portable.Utility;
using ZalvaZo.Portable.Vocabulary.VocabularyInUse;

namespace ZalvaZo.Portable.Vocabulary
{
    /// <summary>
    /// One vocabulary lesson as tabs of html, one per part of the lesson that has text (lesson with
    /// its picture, reading, word list, exercise); a tab shows its part.
    /// </summary>
    public class VmLessonTabsDtl<T> : VmLessonDetail<T> where T : ClsEnglishVocabularyInUse
    {
        public VmLessonTabsDtl(string apiDetail) : base(apiDetail) { }

        public ObservableCollection<ClsTabView> ListBookNew { get; } = new();
        /// <summary>
        /// The argument is an array whose first item is the chosen tab. If that item is not a
        /// ClsTabView, thistext becomes null.
        /// </summary>
        public ICommand ListBookSelectCommand => new Command<object[]>(p => thistext = (p[0] as ClsTabView)?.MyContent);
        public ICommand DicTapCommand => new Command(async () => await ClsUtil.ShowDic("", true));
        int _DefaultSelectedIndex;
        public int DefaultSelectedIndex { get => _DefaultSelectedIndex; set { _DefaultSelectedIndex = value; OnPropertyChanged(nameof(DefaultSelectedIndex)); } }
        string _thistext = "";
        public string thistext { get => _thistext; set { _thistext = value; OnPropertyChanged(nameof(thistext)); } }

        protected override void Show(T lesson)
        {
            var head = Css1.GetAllBootStrap(true);
            var image = string.IsNullOrEmpty(lesson.image) ? "" : "<img src=\"" + lesson.image + "\" style=\"width:100%\"/>";
            var parts = new[] { ("Lesson", image + lesson.desc), ("Reading", lesson.reading), ("Word List", lesson.wordlist), ("Exercise", lesson.excercise) };
            ListBookNew.Clear();
            // Parts with no text get no tab, so Id counts only the tabs that are kept. With an
            // empty reading, Word List gets Id 1 and Exercise gets Id 2.
            foreach (var (title, html) in parts.Where(p => !string.IsNullOrEmpty(p.Item2)))
                ListBookNew.Add(new ClsTabView { Id = ListBookNew.Count, _Description = title, MyContent = head + ClsUtil.SetFontSizeAndTheme(html) });
            // If every part is empty there are no tabs, and the page shows an empty string.
            thistext = ListBookNew.FirstOrDefault()?.MyContent ?? "";
            DefaultSelectedIndex = 0;
        }
    }
}
