using ZalvaZo.Portable.CommonClass;
using ZalvaZo.Portable.Utility;

namespace ZalvaZo.Portable.Listening.TalkEnglish
{
    /// <summary>
    /// A talkenglish lesson. MyContent keeps the encrypted text (VMTalkEnglishDetail decrypts it
    /// itself); GContent gets it decrypted for the generic detail page.
    /// </summary>
    public class ClsTalkEnglishDetail : GeneralDetail
    {
        int _Id;
        public int Id { get => _Id; set { _Id = value; GId = value; } }

        string _Title;
        public string Title { get => _Title; set { _Title = value; GTitle = value; } }

        string _MyContent;
        public string MyContent { get => _MyContent; set { _MyContent = value; GContent = EncDec.Decrypt2E(value); } }
    }

    /// <summary>
    /// The lesson as the talkenglish detail page fetches it: the same record.
    /// </summary>
    public class ClsTalkEnglishDetailDtl : ClsTalkEnglishDetail
    {
    }
}
