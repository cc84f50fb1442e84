/*
 * Holds one season episode and copies each value into the matching GeneralDetail field (GId,
 * GTitle, GChapter, GCaption, GMp3, GsubVideo) as it is set, so code that reads the general fields
 * sees the same data. The conversation setter decrypts with the current Id as its key, so Id must
 * be assigned before conversation.
 */
using ZalvaZo.Portable.UIModels;
using ZalvaZo.Portable.Utility;
namespace ZalvaZo.Portable.NewSeries
{
    public class ClsNewDtls : GeneralDetail
    {
        public ClsNewDtls()
        {
            // Assigned through the property, so GsubVideo points at the same new object.
            subVideo = new ClsSubVideoSrt();
        }
        private int _id;
        public int Id { get { return _id; } set { GId = value; _id = value; } }
        public int SeasonId { get; set; }
        public int GroupId { get; set; }
        public string GroupName { get; set; }
        private string _title;
        public string SeasonName { get { return _title; } set { _title = value; GTitle = _title; } }
        public string chapter { get { return _chapter; } set { _chapter = value; GChapter = _chapter; } }
        public int type1 { get; set; }
        public string name { get; set; }
        public string name_f { get; set; }
        public string _chapter;
        private string _Conversation { get; set; }
        /// <summary>
        /// The key is _id as text, so while Id is still 0 the key is "0". GContent is cleared and
        /// the decrypted text goes to GCaption instead.
        /// </summary>
        public string conversation { get { return _Conversation; } set { _Conversation = CommonClass.EncDec.Decrypt3E(value, _id.ToString()); GContent = ""; GCaption = _Conversation; } }
        public string _audio;
        public string conversation_a { get { return _audio; } set { _audio = value; GMp3 = value; } }
        public string Picture { get; set; }
        public string mainConversation_link { get; set; }
        public string mainConversation { get; set; }
        public string mainConversation_dec { get; set; }
        private ClsSubVideoSrt _subvideo;
        public ClsSubVideoSrt subVideo { get { return _subvideo; } set { _subvideo = value; GsubVideo = value; } }
    }
}
