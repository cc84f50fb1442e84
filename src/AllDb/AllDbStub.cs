/*
 * Declares an empty internal class with no members or behavior.
 */
namespace ZalvaZo.Portable.AllDb
{
    internal class AllDbStub
    {
    }
}
