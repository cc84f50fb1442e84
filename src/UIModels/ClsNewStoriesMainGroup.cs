/*
 * Plain data record for a book group's Id, name, picture and text.
 */
namespace ZalvaZo.Portable.UIModels
{
    public class ClsNewStoriesMainGroup
    {
        public int Id { get; set; }
        public string GroupBooksName { get; set; }
        public string GroupBooksPicture { get; set; }
        public string GroupBooksTxt { get; set; }
    }
}
