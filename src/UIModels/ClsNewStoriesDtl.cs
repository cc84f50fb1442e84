/*
 * Story-detail model whose setters mirror each value into the inherited GeneralDetail G-prefixed
 * properties, so the same record can be read through either set of names.
 */
using ZalvaZo.Portable.Utility;

namespace ZalvaZo.Portable.UIModels
{
    public class ClsNewStoriesDtl : GeneralDetail
    {
        int _id;
        string _title;
        public string _chapter;
        string _Conversation;
        public string _audio;
        string _mainConversation_dec;
        ClsSub2 _sub2;

        /// <summary>
        /// Setting Id also sets the base GId; reading returns only the local field.
        /// </summary>
        public int Id { get { return _id; } set { this.GId = value; _id = value; } }

        public int BookNameId { get; set; }

        public int GroupBooksId { get; set; }

        public string GroupBooksName { get; set; }

        public string BookName { get { return _title; } set { _title = value; GTitle = _title; } }

        public string chapter { get { return _chapter; } set { _chapter = value; GChapter = _chapter; } }

        public string name { get; set; }
        public string name_f { get; set; }

        /// <summary>
        /// The assigned text passes through Decrypt2E before being stored, so the getter returns
        /// the transformed text rather than what was assigned, and GContent gets the same result.
        /// </summary>
        public string conversation { get { return _Conversation; } set { _Conversation = CommonClass.EncDec.Decrypt2E(value); GContent = _Conversation; } }

        public string conversation_a { get { return _audio; } set { _audio = value; GMp3 = value; } }
        public string Picture { get; set; }
        public string mainConversation_link { get; set; }
        /// <summary>
        /// Stored as given, unlike mainConversation_dec below.
        /// </summary>
        public string mainConversation { get; set; }
        /// <summary>
        /// Same as conversation: the value is transformed by Decrypt2E first, and the result also
        /// goes to GCaption.
        /// </summary>
        public string mainConversation_dec { get { return _mainConversation_dec; } set { _mainConversation_dec = CommonClass.EncDec.Decrypt2E(value); GCaption = _mainConversation_dec; } }
        public ClsSub2 sub2 { get { return _sub2; } set { _sub2 = value; this.Gsub2 = value; } }

        public ClsNewStoriesDtl()
        {
            // Assigns through the sub2 setter so Gsub2 is set at construction as well.
            sub2 = new();
        }
    }
}
