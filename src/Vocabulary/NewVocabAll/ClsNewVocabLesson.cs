namespace ZalvaZo.Portable.Vocabulary.NewVocabAll
{
    /// <summary>
    /// A lesson of a vocabulary book.
    /// </summary>
    public class ClsNewVocabLesson
    {
        public int Lessonid { get; set; }
        public int BookId { get; set; }
        public int BookGroupId { get; set; }
        public string Lesson { get; set; }
    }
}
