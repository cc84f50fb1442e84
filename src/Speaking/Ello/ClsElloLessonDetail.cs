/*
 * Holds one lesson and fills the GeneralDetail fields from its setters: LessonID goes to GId, Desc
 * to GTitle, Transcript to GContent and AudioURL to GMp3.
 */
using ZalvaZo.Portable.CommonClass;

namespace ZalvaZo.Portable.Speaking.Ello
{
    public class ClsElloLessonDetail: ZalvaZo.Portable.Utility.GeneralDetail
    {
        private int _LessonID;
        public int LessonID
        { get { return _LessonID; } set { _LessonID = value; GId = value; } }
       
        private string _Title;
        /// <summary>
        /// Title feeds no shared field; the shared title comes from Desc.
        /// </summary>
        public string Title { get { return _Title; } set { _Title = value; } }
        private string _Desc;
        public string Desc { get { return _Desc; } set { _Desc = value; GTitle = value; } }
        public string Level { get; set; }
        public int lessonorder { get; set; }
        private string _Transcript;
        public string Transcript { get { return _Transcript; } set { _Transcript = EncDec.Decrypt2E(value); GContent = _Transcript; } }
        private string _Vocabulary;
        /// <summary>
        /// Passed through Decrypt2E like Transcript and AudioURL, but the result is kept only here.
        /// </summary>
        public string Vocabulary { get { return _Vocabulary; } set { _Vocabulary = EncDec.Decrypt2E(value);} }
        private string _AudioURL;
        public string AudioURL {get { return _AudioURL; } set { _AudioURL = EncDec.Decrypt2E(value); GMp3 = _AudioURL; } }
       
    }
}
