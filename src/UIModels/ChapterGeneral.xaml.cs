using CommunityToolkit.Maui.Behaviors;
using ZalvaZo.Portable.Utilities;

using MonkeyCache;
using MonkeyCache.FileStore;

using MediaAppModelNamespace;
using MediaManager.Playback;


namespace ZalvaZo.Portable.UIModels
{
    public partial class ChapterGeneral : ContentPage
    {
        public ChapterGeneral()
        {

            // Builds the XAML controls; their bindings (wait, Searchtext, ListPages) read
            // BindingContext.
            InitializeComponent();

        }
    }
}
