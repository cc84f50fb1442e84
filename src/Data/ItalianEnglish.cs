/*
 * One Italian-English row: an integer id, a word and its meaning.
 */
namespace ZalvaZo.Portable.Data;

public class ItalianEnglish
{

    public int Id
    {
        get;
        set;
    }

    public string Word
    {
        get;
        set;
    }
    public string Meaning { get; set; }


}
