namespace ZalvaZo.Portable.Vocabulary.NewVocabAll
{
    /// <summary>
    /// A vocabulary book of a group.
    /// </summary>
    public class ClsNewVocabBook
    {
        public int BookId { get; set; }
        public int BookGroupId { get; set; }
        public string BookName { get; set; }
        public string BookNamePicture { get; set; }
    }
}
