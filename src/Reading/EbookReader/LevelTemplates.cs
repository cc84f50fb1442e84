using ZalvaZo.Portable.UIModels;

namespace ZalvaZo.Portable.Reading.EbookReader
{
    /// <summary>
    /// The item templates of the six level rows of EbookReaderMain: a book's picture over its name.
    /// </summary>
    public class LevelOneTemplate : MenuTemplateState { }
    public class LevelTwoTemplate : MenuTemplateState { }
    public class LevelThreeTemplate : MenuTemplateState { }
    public class LevelFourTemplate : MenuTemplateState { }
    public class LevelFiveTemplate : MenuTemplateState { }
    public class LevelSixTemplate : MenuTemplateState { }
}
