/*
 * Declares an internal class with no members at all.
 */
namespace ZalvaZo.Portable.Component
{
    class EmptyComponent
    {
    }
}
