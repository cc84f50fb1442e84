/*
 * Holds a word, its meaning and an id. NotAuitorized builds a placeholder entry with id zero whose
 * two text fields are a login prompt.
 */
namespace ZalvaZo.Portable.GeneralDictionary
{
	public class DictionaryEntry
	{
		public int Id { get; set; }
		public string word { get; set; }
		public string meaning { get; set; }

		public static DictionaryEntry NotAuitorized()
		{
			return new DictionaryEntry { Id = 0, word = "You Are Not Autorized Please Login ", meaning = "You Are Not Autorized Please Login " };
		}
	}
}
