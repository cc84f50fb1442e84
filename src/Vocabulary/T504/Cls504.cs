using ZalvaZo.Portable.Vocabulary.VocabularyInUse;

namespace ZalvaZo.Portable.Vocabulary.T504
{
    /// <summary>
    /// One lesson of 504 Essential Words, shaped as a Vocabulary in Use lesson.
    /// </summary>
    public class Cls504 : ClsEnglishVocabularyInUse
    {
        string _LessonTxt;
        public string LessonTxt { get => _LessonTxt; set { _LessonTxt = value; GTitle = value; } }
    }
}
