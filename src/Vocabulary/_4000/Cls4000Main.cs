namespace ZalvaZo.Portable.Vocabulary._4000
{
    /// <summary>
    /// One unit of a 4000 Essential Words book: its word list, reading and exercise.
    /// </summary>
    public class Cls4000Main
    {
        public int id { get; set; }
        public int bookid { get; set; }
        public string UnitName { get; set; }
        public string wordlist { get; set; }
        public string reading { get; set; }
        public string excercise { get; set; }
    }
}
