/*
 * Holds just Column2, the first string column of SwedishEng.
 */
namespace ZalvaZo.Portable.Data
{
    public class ViewSwedishWords
    {
        public string Column2 { get; set; }
    }
}
