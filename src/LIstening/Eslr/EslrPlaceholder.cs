/*
 * Declares an empty internal class with no members.
 */
namespace ZalvaZo.Portable.Listening.Eslr
{
    class EslrPlaceholder
    {
    }
}
