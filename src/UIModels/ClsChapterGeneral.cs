/*
 * Plain data holder pairing an integer Id with a chapter string.
 */
namespace ZalvaZo.Portable.UIModels
{
    public class ClsChapterGeneral
    {
        public int Id { get; set; }
        public string chapter { get; set; }
    }
}
