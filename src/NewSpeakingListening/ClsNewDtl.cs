/*
 * Holds one book chapter and mirrors its values into the GeneralDetail fields as they are set.
 * Both conversation and mainConversation_dec are decrypted with the current Id as their key, the
 * first into GContent and the second into GCaption. Id therefore has to be set before either of
 * them, or the key is "0".
 */
using ZalvaZo.Portable.UIModels;
using ZalvaZo.Portable.Utility;
namespace ZalvaZo.Portable.NewSpeakingListening
{
    public class ClsNewDtl : GeneralDetail
    {
        public ClsNewDtl()
        {
            // Assigned through the property, so Gsub2 refers to the same new object.
            Sub2Data = new ClsSub2();
        }
        private int _id;
        /// <summary>
        /// GId and _id always change together, which keeps the decrypt key equal to the general id.
        /// </summary>
        public int Id { get { return _id; } set { GId = value; _id = value; } }
        private string _title;
        public int BookNameId { get; set; }
        public int GroupBooksId { get; set; }
        public string GroupBooksName { get; set; }
        public string BookName { get { return _title; } set { _title = value; GTitle = _title; } }
        public string chapter { get { return _chapter; } set { _chapter = value; GChapter = _chapter; } }
        public string name { get; set; }
        public string name_f { get; set; }
        public string _chapter;
        private string _Conversation;
        public string conversation { get { return _Conversation; } set { _Conversation = CommonClass.EncDec.Decrypt3E(value, _id.ToString()); GContent = _Conversation; } }
        public string _audio;
        public string conversation_a { get { return _audio; } set { _audio = value; GMp3 = value; } }
        public string Picture { get; set; }
        public string mainConversation_link { get; set; }
        public string mainConversation { get; set; }
        private string _mainConversation_dec;
        public string mainConversation_dec { get { return _mainConversation_dec; } set { _mainConversation_dec = CommonClass.EncDec.Decrypt3E(value, _id.ToString()); GCaption = _mainConversation_dec; } }
        private ClsSub2 _sub2;
        public ClsSub2 Sub2Data { get { return _sub2; } set { _sub2 = value; Gsub2 = value; } }
    }
}
