/*
 * Plain record for one book: id, owning group id and name, title, picture, writer, writing time,
 * review and genre.
 */
namespace ZalvaZo.Portable.NewSpeakingListening
{
    public class ClsNewBook
    {
        public int Id { get; set; }
        public int GroupId { get; set; }
        public string GroupName { get; set; }
        public string BookName { get; set; }
        public string BookNamePicture { get; set; }
        public string BookWriter { get; set; }
        public string BookWriteTime { get; set; }
        public string BookReview { get; set; }
        public string BookGenre { get; set; }
    }
}
