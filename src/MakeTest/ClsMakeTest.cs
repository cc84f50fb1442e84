/*
 * Turns a pool of sentence records into fill-in-the-blank items by picking random records,
 * stripping punctuation and wrapping chosen words in *** and ]]] markers. For each pick,
 * MakeTestMe calls CalCulateAllParameters, which resets the shared length and count properties
 * that the eligibility checks then read. It then calls MakeThisItem to write the marked sentence
 * back. The item target and a retry budget both come from the pool size, and distinct sentences
 * are collected until either runs out.
 */
using ZalvaZo.Portable.AllDb;
using System;

using System.Linq;
using System.Collections.ObjectModel;
using System.Text.RegularExpressions;

namespace ZalvaZo.Portable.MakeTest
{
    public class ClsMakeTest
    {
        // Public property to set and get the number of tests
        public int NumberOfTests { get; set; } = 7;
        /// <summary>
        /// These three defaults hold only until the first pick; CalCulateAllParameters overwrites
        /// them for every sentence.
        /// </summary>
        public int NumberWordsInSentence { get; set; } = 2;
        public int MinimumCharacterInWord { get; set; } = 4;
        public int MaximumCharacterInWord { get; set; } = 16;
        public double PercentOfNumberWordsInSentence { get; set; } = 0.20; // 20%
        private string Seperators = "***";
        private string EndSeperators = "]]]";
        public ObservableCollection<ClsAllDtlDtl> MakeTestMe(ObservableCollection<ClsAllDtlDtl> DtlDTl)
        {
            ObservableCollection<ClsAllDtlDtl> PreparedList = null;

            int wasIn = 0;
            if (DtlDTl != null)
            {
                PreparedList = new ObservableCollection<ClsAllDtlDtl>();
                ClsAllDtlDtl ItemBack = null;
                // Retry budget: each rejected sentence or duplicate costs one, and dropping below
                // zero returns what was gathered, e.g. a pool of 10 allows 10 failures and stops
                // on the 11th.
                int error = DtlDTl.Count;

                // One item per four records, clamped to 7..30: 100 records give 25, 10 give 7, 200
                // give 30.
                NumberOfTests = DtlDTl.Count / 4;
                if (NumberOfTests < 7)
                {
                    NumberOfTests = 7;
                }
                if (NumberOfTests >= 30)
                {
                    NumberOfTests = 30;
                }
                if (DtlDTl.Count == 0)
                    goto end;
            rebuild:
                var rnd = new System.Random();
                var item = DtlDTl[rnd.Next(DtlDTl.Count)];
                ItemBack = item;
                // This rewrites Txt on the record inside the input collection itself, so the
                // change persists beyond this call.
                item.Txt = item.Txt.Replace("-", " ").Replace("_", " ");
                // Keeps only word characters, whitespace and apostrophes, e.g. "It's late, isn't
                // it?" becomes "It's late isn't it".
                var sentence = Regex.Replace(item.Txt, @"[^\w\s']", "");
                // Measured on the text before punctuation is stripped, so a trailing comma or
                // period still counts toward word lengths.
                CalCulateAllParameters(item.Txt);
                var words = sentence.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                var eligbleRndPars = words.Where(words => words.Length >= MinimumCharacterInWord && (words.Length) <= MaximumCharacterInWord)
                              .ToArray();
                if (eligbleRndPars.Length == 0)
                {
                    error--;
                    if (error < 0)
                        goto end;
                    goto rebuild;
                }if (NumberWordsInSentence > eligbleRndPars.Length -2)
                {
                    error--;
                    if (error < 0)
                        goto end;
                    goto rebuild;
                }

                if (wasIn >= NumberOfTests)
                {
                    goto end;
                }
                int wasAdded = 0;
            wordsDone:
                var rndFound = new System.Random();
                var randomWord = eligbleRndPars[rndFound.Next(eligbleRndPars.Length)];

                // The search starts at the second word, so the first word of a sentence is never
                // hidden, and a word that also stands first is hidden where it stands later.
                int index = Array.FindIndex(words, 1, w => w.Equals(randomWord, StringComparison.OrdinalIgnoreCase));
                if(index < 1)
                {
                }
                else
                {
                    // A wrapped word no longer equals the plain word, so picking the same word
                    // again finds a later copy or none.
                    if (!words[index].StartsWith(Seperators))
                    {
                        words[index] =  Seperators + randomWord + EndSeperators;
                        ItemBack = MakeThisItem(ItemBack, words);
                        wasAdded++;
                        if(wasAdded >= NumberWordsInSentence)
                        {
                            goto wordAdded;
                        }
                    }
                }
                
                // This loop exits once enough words are hidden; the length check above leaves more
                // eligible words after the first than are needed.
                goto wordsDone;


                wordAdded:

                if (ItemBack != null)
                {
                    // Duplicate sentences, compared after trimming, are not added and do not count
                    // toward the total; each one costs a retry.
                    if (PreparedList.Where(e => e.Txt.Trim() == ItemBack.Txt.Trim()).Count()<=0)
                    {
                        wasIn++;
                        PreparedList.Add(ItemBack);
                    }
                    else if (--error < 0)
                        goto end;
                }
                goto rebuild;
            }
                end:
            return PreparedList;
        }
        private void CalCulateAllParameters(string txt)
        {
            var words = txt.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            // A blank line leaves the values as they were; its sentence has no eligible word.
            if (words.Length == 0)
                return;
            MinimumCharacterInWord = words.Min(w => w.Length);
            MaximumCharacterInWord = words.Max(w => w.Length);

            if (MinimumCharacterInWord <= 1)
                MinimumCharacterInWord = 2;

            // About a fifth of the words are hidden, clamped to 1..5: 12 words give (int)2.4 = 2,
            // 3 words give 0 and so 1, 40 words give 8 and so 5.
            int WordCount = (int)(PercentOfNumberWordsInSentence *  words.Count(w => w.Length > 0));

            if (WordCount <= 0)
                WordCount = 1;
            if(WordCount >= 6)
            {
                WordCount = 5;
            }

            int Countwords = MinimumCharacterInWord;
            int oldCountWords = MinimumCharacterInWord;
           

            for (int i = oldCountWords; i < MaximumCharacterInWord; i++)
            {
                Countwords = words.Count(w => w.Length >= i);
                if (Countwords >= WordCount)
                    MinimumCharacterInWord = Countwords;
            }




            if (MinimumCharacterInWord <= 1)
                MinimumCharacterInWord = 2;



            // MakeTestMe reads this as the number of words to hide in the current sentence.
            NumberWordsInSentence = WordCount;


        }
        private ClsAllDtlDtl MakeThisItem(ClsAllDtlDtl itemBack, string[] words)
        {
            var outPut = "";
            // Each word is followed by a space, so the result ends with one, e.g. "a b "; the
            // duplicate check in MakeTestMe compares trimmed text.
            for (int i = 0; words.Length > i; i++)
            {
                outPut += words[i] + " ";
                
            }
            itemBack.Txt = outPut;
            return itemBack;
        }

    }
}
