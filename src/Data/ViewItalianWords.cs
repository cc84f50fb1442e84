/*
 * Holds just ChildWord, the same property ItalianEnglishRelated carries.
 */
namespace ZalvaZo.Portable.Data
{
    public class ViewItalianWords
    {
        public string ChildWord { get; set; }
    }
}
