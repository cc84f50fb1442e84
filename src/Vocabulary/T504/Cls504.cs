using ZalvaZo.Portable.Vocabulary.VocabularyInUse;

namespace ZalvaZo.Portable.Vocabulary.T504
{
    /// <summary>
    /// One lesson of 504 Essential Words, shaped as a Vocabulary in Use lesson.
    /// </summary>
    public class Cls504 : ClsEnglishVocabularyInUse
    {
        public string LessonTxt { get; set; }
    }
}
