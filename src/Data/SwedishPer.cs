/*
 * Reuses all nine SwedishEng columns unchanged under a distinct type name.
 */
namespace ZalvaZo.Portable.Data
{
    public class SwedishPer : SwedishEng
    {

    }
}
