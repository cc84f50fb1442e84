namespace ZalvaZo.Portable.Vocabulary.ConfusedWords
{
    /// <summary>
    /// A confused-words entry: a word and its explanation, shaped as a common-mistake entry.
    /// </summary>
    public class ClsConfusedWords : Grammar.ClsCommonMistake
    {
    }
}
