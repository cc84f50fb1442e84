namespace ZalvaZo.Portable.Vocabulary.T504
{
    /// <summary>
    /// One lesson of 504 Essential Words: its word list, reading and exercise.
    /// </summary>
    public class Cls504
    {
        public int id { get; set; }
        public string LessonTxt { get; set; }
        public string wordlist { get; set; }
        public string reading { get; set; }
        public string excercise { get; set; }
    }
}
