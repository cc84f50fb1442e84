/*
 * Plain record for one series group: id, type, name, picture, text and description.
 */
namespace ZalvaZo.Portable.NewSeries
{
    public class ClsNewGroups
    {
        public int Id { get; set; }
        public int Type1 { get; set; }
        public string GroupName { get; set; }
        public string GroupPicture { get; set; }
        public string GroupTxt { get; set; }
        public string GroupDesc { get; set; }
    }
}
