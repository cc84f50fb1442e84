/*
 * Links two words by their text, MainWord to ChildWord, under an integer id.
 */
namespace ZalvaZo.Portable.Data;

public class ItalianEnglishRelated
{

    public int Id
    {
        get;
        set;
    }

    public string MainWord
    {
        get;
        set;
    }
    public string ChildWord
    {
        get;
        set;
    }

}
