/*
 * One Oal8 dictionary entry: id, word, meaning, nullable flags for word class, countability,
 * plurality and formality, and synonym, opposite and compare text. Its members match the first
 * part of LongMan in name and type, but carry no Newtonsoft attributes.
 */
namespace ZalvaZo.Portable.Data
{
    public class Oal8
    {
        public int Id { get; set; }

        public string Word { get; set; }

        public string Meaning { get; set; }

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
    }
}
