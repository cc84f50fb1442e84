using ZalvaZo.Host;
using ZalvaZo.Portable.Utility;

namespace ZalvaZo.Tests;

/// <summary>Translation, the dictionary and the words analyser, run on the host's phone.</summary>
[Collection("Phone")]
public class WordsTests
{
    [Fact]
    public async Task TranslateAsksTheAddressTheSettingNamesAndReadsItsReply()
    {
        using var phone = new Phone(home: Directory.CreateTempSubdirectory().FullName);
        Assert.Equal("سلام دوست", await ClsUtil.Translate("Hello friend!"));
    }
}
