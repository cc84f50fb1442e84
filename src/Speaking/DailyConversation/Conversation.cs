/*
 * Holds one daily conversation; each setter also copies its value into the matching GeneralDetail
 * field (GId, GTitle, GContent, GMp3), which shared views read.
 */
using ZalvaZo.Portable.CommonClass;

namespace ZalvaZo.Portable.Speaking.DailyConversation
{
    public class Conversation:ZalvaZo.Portable.Utility.GeneralDetail
    {
        private int _id;
        public int id { get {return _id; } set { _id = value; GId = value; } }
        private string _Title;
        public string Title { get {return _Title; } set { _Title = value; GTitle = value; } }
        private string _TContent;
        /// <summary>
        /// Stores what EncDec.Decrypt2E returns, so reading the property gives that result rather
        /// than the assigned text.
        /// </summary>
        public string TContent { get { return _TContent; } set { _TContent = EncDec.Decrypt2E(value); GContent = _TContent; } }
        private string _audio;
        public string audio { get {return _audio; } set {_audio = value; GMp3 = value; } }
    }
}
