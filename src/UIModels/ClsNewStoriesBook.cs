namespace ZalvaZo.Portable.UIModels
{
    /// <summary>
    /// A story book of a story group: the speaking and listening book, keyed by GroupBooksId.
    /// </summary>
    public class ClsNewStoriesBook : NewSpeakingListening.ClsNewBook
    {
        public int GroupBooksId { get; set; }
    }
}
