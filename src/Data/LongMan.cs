/*
 * One LongMan dictionary entry: id, word, meaning, phonetic text, synonym, opposite, compare and
 * Meaningclear text, plus many flags for word class, countability, formality, position before
 * nouns and the S1 to W3 markers. Each flag is a nullable bool, so null stays distinct from false
 * as no value given.
 */
using Newtonsoft.Json;

namespace ZalvaZo.Portable.Data
{
    public class LongMan
    {
        /// <summary>
        /// With no JsonObject opt-in setting, Newtonsoft serializes every public property, so these
        /// four JsonProperty marks change neither names nor which members are written.
        /// </summary>
        [JsonProperty]
        public int Id { get; set; }

        [JsonProperty]
        public string Word { get; set; }

        [JsonProperty]
        public string Meaning { get; set; }

        [JsonProperty]
        public bool? IsIdiom { get; set; }

        public bool? IsVerb { get; set; }

        public bool? IsNoun { get; set; }

        public bool? Isadjective { get; set; }

        public bool? IsPronoun { get; set; }

        public bool? IsUnCountable { get; set; }

        public bool? IsCountable { get; set; }

        public bool? IsAdverb { get; set; }

        public bool? IsSymbol { get; set; }

        public bool? IsPreposition { get; set; }

        public bool? IsConjunction { get; set; }

        public bool? IsInterjection { get; set; }

        public bool? IsAcademic { get; set; }

        public bool? IsPlural { get; set; }

        public bool? IsFormal { get; set; }

        public bool? IsInFormal { get; set; }

        public string Synonym { get; set; }
        public string Opposite { get; set; }
        public string Compare { get; set; }
        /// <summary>
        /// Meaningclear and every member below has no counterpart in Oal8, which shares each member
        /// above with the same name and type.
        /// </summary>
        public string Meaningclear { get; set; }
        public bool? IsOnlyBeforeNoun { get; set; }
        public bool? IsnotBeforeNoun { get; set; }
        public bool? IsUsuallyBeforeNoun { get; set; }
        public bool? IsSingular { get; set; }
        public bool? IsS1 { get; set; }
        public bool? IsS2 { get; set; }
        public bool? IsS3 { get; set; }
        public bool? IsW1 { get; set; }
        public bool? IsW2 { get; set; }
        public bool? IsW3 { get; set; }
        public bool? Isdeterminer { get; set; }
        public bool? IsPheraslaVerb { get; set; }
        public string Phonetic { get; set; }

    }
}
