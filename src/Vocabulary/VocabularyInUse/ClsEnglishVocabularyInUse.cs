using System;
using ZalvaZo.Portable.Utility;

namespace ZalvaZo.Portable.Vocabulary.VocabularyInUse
{
    /// <summary>
    /// One lesson entry, as a generic lesson: id and en also set GId and GTitle; nothing is validated.
    /// </summary>
    public class ClsEnglishVocabularyInUse : GeneralDetail
    {
        int _id;
        public int id { get => _id; set { _id = value; GId = value; } }
        public int bookid { get; set; }
        /// <summary>
        /// String properties are never initialized here, so each stays null until assigned.
        /// </summary>
        string _en;
        public String en { get => _en; set { _en = value; GTitle = value; } }
        public String desc { get; set; }
        public String excercise { get; set; }
        public String image { get; set; }
        public String reading { get; set; }
        public String wordlist { get; set; }
    }
}
