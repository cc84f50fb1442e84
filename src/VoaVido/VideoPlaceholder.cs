namespace ZalvaZo.Portable.voaVido
{
    class VideoPlaceholder
    {
    }
}
