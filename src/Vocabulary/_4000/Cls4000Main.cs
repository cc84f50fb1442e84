using ZalvaZo.Portable.Vocabulary.VocabularyInUse;

namespace ZalvaZo.Portable.Vocabulary._4000
{
    /// <summary>
    /// One unit of a 4000 Essential Words book, shaped as a Vocabulary in Use lesson.
    /// </summary>
    public class Cls4000Main : ClsEnglishVocabularyInUse
    {
        string _UnitName;
        public string UnitName { get => _UnitName; set { _UnitName = value; GTitle = value; } }
    }
}
