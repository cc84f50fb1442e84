/*
 * Checks that MakeClass, given an empty or unparsable reply, returns error code zero and an empty,
 * non-null list.
 */
using ZalvaZo.Portable;

namespace ZalvaZo.Tests;

public class EncDecTests
{
    [Theory]
    [InlineData("")]
    [InlineData("not a reply")]
    public void MakeClassOfAFailedReplyGivesAnEmptyPayload(string wire)
    {
        var read = new ClsGeneralReturn<List<string>>().MakeClass(wire);

        Assert.Equal(0, read.ErrorCode);
        Assert.Empty(read.ThisReturnObject);
    }
}
