/*
 * Plain record for one season: its id, owning group id and name, title, picture, review and genre.
 */
namespace ZalvaZo.Portable.NewSeries
{
    public  class ClsNewSeasons
    {
        public int Id { get; set; }
        public int GroupId { get; set; }
        public string GroupName { get; set; }
        public string Name { get; set; }
        public string NamePicture { get; set; }
        public string Review { get; set; }
        public string Genre { get; set; }
    }
}
