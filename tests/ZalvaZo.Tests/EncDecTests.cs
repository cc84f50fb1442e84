using Newtonsoft.Json;
using ZalvaZo.Portable;
using ZalvaZo.Portable.CommonClass;

namespace ZalvaZo.Tests;

public class EncDecTests
{
    [Fact]
    public void MakeClassReadsAReplyTheServiceEncrypted()
    {
        var sent = new ClsGeneralReturn<List<string>> { ErrorCode = 3, ErrorDescription = "note", ThisReturnObject = ["a", "b"] };
        var wire = EncDec.Encrypt5E(JsonConvert.SerializeObject(sent), EncDec.KeyForEncryptClassess2);

        var read = new ClsGeneralReturn<List<string>>().MakeClass(wire);

        Assert.Equal(3, read.ErrorCode);
        Assert.Equal("note", read.ErrorDescription);
        Assert.Equal(["a", "b"], read.ThisReturnObject);
    }

    [Theory]
    [InlineData("")]
    [InlineData("not a reply")]
    public void MakeClassOfAFailedReplyGivesAnEmptyPayload(string wire)
    {
        var read = new ClsGeneralReturn<List<string>>().MakeClass(wire);

        Assert.Equal(0, read.ErrorCode);
        Assert.Empty(read.ThisReturnObject);
    }

    [Fact]
    public void CipherTextIsUrlSafeStableAndTiedToItsKey()
    {
        var text = "user@example.com?/+== " + new string('x', 300);
        var enc = EncDec.Encrypt5E(text, "42");

        Assert.Matches("^[A-Za-z0-9_-]+$", enc);
        Assert.Equal(enc, EncDec.Encrypt5E(text, "42"));
        Assert.Equal(text, enc.Decrypt5E("42"));
        Assert.Null(enc.Decrypt5E("43"));
        Assert.Null(EncDec.Decrypt2E(enc));
    }
}
