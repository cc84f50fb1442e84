/*
 * Event data holding one flag, set at construction, telling whether a file was saved.
 */
using System;
namespace ZalvaZo.Portable.DownloadNewVersion
{
    public class DownloadEventArgs : EventArgs
    {
        public bool FileSaved;

        // Constructor.
        public DownloadEventArgs(bool fileSaved)
        {
            FileSaved = fileSaved;
        }
    }
}
