namespace ZalvaZo.Portable.Vocabulary.NewVocabAll
{
    /// <summary>
    /// A group of vocabulary books.
    /// </summary>
    public class ClsNewVocabGroup
    {
        public int BookGroupId { get; set; }
        public string BookGroupName { get; set; }
        public string BookGroupPicture { get; set; }
    }
}
