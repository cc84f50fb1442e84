using System.Windows.Input;
using System.Collections.ObjectModel;
using ZalvaZo.Portable.Component;

namespace ZalvaZo.Portable.Vocabulary.VocabularyInUse
{
    /// <summary>
    /// The lessons of one Vocabulary in Use book, the books being tabs; a lesson opens in
    /// VocabularyInUseDetailPage.
    /// </summary>
    public class VMVIUList : VmLessonList<ClsEnglishVocabularyInUse>
    {
        public ObservableCollection<ClsTabView> ListBookNew { get; } = new ObservableCollection<ClsTabView>();
        public ICommand ListBookSelectCommand => new Command<object[]>(parameters => LoadBook(((ClsTabView)parameters[0]).Id));

        int _DefaultSelectedIndex;
        public int DefaultSelectedIndex { get => _DefaultSelectedIndex; set { _DefaultSelectedIndex = value; OnPropertyChanged(); } }

        public VMVIUList()
        {
            for (int i = 1; i <= 4; i++)
                ListBookNew.Add(new ClsTabView { Id = i, _Description = "Book " + i });
            LoadBook(1);
        }

        void LoadBook(int bookid) => LoadList("VocabularyInUseAuth/ListThisBook/" + bookid);

        protected override string TitleOf(ClsEnglishVocabularyInUse lesson) => lesson.en;

        protected override ContentPage DetailPage(ClsEnglishVocabularyInUse lesson, List<ClsEnglishVocabularyInUse> lessons) =>
            new VocabularyInUseDetailPage { BindingContext = new VmVIUDtl(lesson.id) { Lessons = lessons } };
    }

    public class VmVIUDtl : VmLessonTabsDtl<ClsEnglishVocabularyInUse>
    {
        public VmVIUDtl() { }
        public VmVIUDtl(int id) : base("VocabularyInUseAuth/findthis/", id) { }
    }
}
