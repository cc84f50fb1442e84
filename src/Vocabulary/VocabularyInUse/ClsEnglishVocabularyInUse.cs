using System;

namespace ZalvaZo.Portable.Vocabulary.VocabularyInUse
{
    /// <summary>
    /// Plain data holder for one lesson entry; every property is settable and nothing is validated.
    /// </summary>
    public class ClsEnglishVocabularyInUse
    {
        public int id { get; set; }
        public int bookid { get; set; }
        /// <summary>
        /// String properties are never initialized here, so each stays null until assigned.
        /// </summary>
        public String en { get; set; }
        public String desc { get; set; }
        public String excercise { get; set; }
        public String image { get; set; }
        public String reading { get; set; }
        public String wordlist { get; set; }
    }
}
