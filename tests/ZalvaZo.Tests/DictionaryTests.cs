/*
 * Checks the HTML that DicAll.MakeHtml builds: the given head, then a heading with the word, a
 * link only for each sound present, one h4 section per dictionary in list order, and entry
 * meanings as paragraphs.
 */
using ZalvaZo.Portable.GeneralDictionary;

namespace ZalvaZo.Tests;

public class DictionaryTests
{
    [Fact]
    public void DicAllShowsEachDictionaryAndTheSoundsTheWordHas()
    {
        var dics = new List<ClsTotalDic>
        {
            new() { DictionaryName = "Longman", Dictionarytxt = "<span style=\"color:#333333;\">to run</span>" },
            new() { DictionaryName = "Oxford Learner's", Dictionarytxt = "move fast", Entries = [new DictionaryEntry { word = "run", meaning = "<b>run</b> دویدن" }] },
        };

        var html = DicAll.MakeHtml("<head/>", "run", dics, new ClsPronSound { UkSound = "https://media.example/run-uk.mp3" });

        Assert.StartsWith("<head/><h3>run ", html);
        Assert.Contains("playmyaudio('https://media.example/run-uk.mp3')\">UK</a>", html);
        Assert.DoesNotContain(">US</a>", html);
        Assert.True(html.IndexOf("<h4>Longman</h4>") < html.IndexOf("<h4>Oxford Learner's</h4>"));
        Assert.Contains("<p><b>run</b> دویدن</p>", html);
        // An empty dictionary list gives a page saying "No item found".
        Assert.Contains("No item found", DicAll.MakeHtml("", "zzz", [], new ClsPronSound()));
    }
}
