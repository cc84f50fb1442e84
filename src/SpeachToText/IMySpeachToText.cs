/*
 * Declares a cancellable speech-to-text call that yields the recognized text.
 */
namespace ZalvaZo.Portable.SpeachToText
{
    public interface IMySpeachToText
    {
        Task<string> StartSpeachToText(CancellationToken cancellationToken);
    }
}
