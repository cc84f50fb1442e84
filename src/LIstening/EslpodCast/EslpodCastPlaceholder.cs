namespace ZalvaZo.Portable.Listening.EslpodCast
{
    /// <summary>
    /// An empty class with no members.
    /// </summary>
    class EslpodCastPlaceholder
    {
    }
}
