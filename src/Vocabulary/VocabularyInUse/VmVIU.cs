using ZalvaZo.Portable.UIModels;

namespace ZalvaZo.Portable.Vocabulary.VocabularyInUse
{
    /// <summary>
    /// Vocabulary in Use: the books as tabs, the book's lessons searchable by title; a tap opens
    /// VocabularyInUseDetailPage.
    /// </summary>
    public class VMVIUList : VmTabbedLessons<ClsEnglishVocabularyInUse>
    {
        public VMVIUList() : base("VocabularyInUseAuth/") { }

        protected override Task NavigateDetail(int _id) => new VmVIUDtl(ApiDetail).Open(new VocabularyInUseDetailPage(), ListPages, _id);
    }

    public class VmVIUDtl : VmLessonTabsDtl<ClsEnglishVocabularyInUse>
    {
        public VmVIUDtl() : this("VocabularyInUseAuth/findthis/") { }
        public VmVIUDtl(string apiDetail) : base(apiDetail) { }
    }
}
