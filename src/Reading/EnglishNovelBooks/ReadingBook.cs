/*
 * Book entry with an id, a name and an author id.
 */
namespace ZalvaZo.Portable.Reading.EnglishNovelBooks;
public class ReadingBook
{
      public int id { get; set; }
      public string Name { get; set; }
      public int AuthorId { get; set; }
}
