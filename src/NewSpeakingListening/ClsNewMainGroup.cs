/*
 * Plain record for one top-level book group: id, type, name, picture, text and description.
 */
namespace ZalvaZo.Portable.NewSpeakingListening
{
    public class ClsNewMainGroup
    {
        public int Id { get; set; }
        public int Type1 { get; set; }
        public string GroupBooksName { get; set; }
        public string GroupBooksPicture { get; set; }
        public string GroupBooksTxt { get; set; }
        public string GroupBooksDesc { get; set; }
    }
}
