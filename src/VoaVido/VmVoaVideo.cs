/*
 * Lists the VOA videos of one series and shows a chosen one with its subtitles. ClsVoaVideo writes
 * its own fields through to the GeneralDetail ones (GId, GTitle, GMp3, GsubVideo.VideoSrt), which
 * the shared list and detail code read. On a tap, VmVoaVideoList builds a VmVoaVideoDtl with its
 * findthis prefix and passes it the current list, so the detail can step through the same videos.
 * Show then packs the loaded video into one html string in VideoComponent.
 */
using ZalvaZo.Portable.Type1;
using ZalvaZo.Portable.UIModels;
using ZalvaZo.Portable.Utility;

namespace ZalvaZo.Portable.VoaVido
{
    /// <summary>A VOA video: its file (Video) and its SRT subtitles (Srt).</summary>
    public class ClsVoaVideo : GeneralDetail
    {
        int _Id;
        public int Id { get => _Id; set { _Id = value; GId = value; } }
        string _Title;
        public string Title { get => _Title; set { _Title = value; GTitle = value; } }
        public string Video { get => GMp3; set => GMp3 = value; }
        public string Srt { get => GsubVideo.VideoSrt; set => GsubVideo.VideoSrt = value; }
    }

    /// <summary>The videos of one VOA series (kind 1-5), searchable by title; a tap opens VoaVideoDtl.</summary>
    public class VmVoaVideoList : VMPgType1List<ClsVoaVideo>
    {
        public VmVoaVideoList() { }
        public VmVoaVideoList(int kind) : base("VoaVideoAuth/List/" + kind)
        {
            ApiDetail = "VoaVideoAuth/findthis/";
            // Lessons and MainTitle keep no value of their own, so changes to ListPages and
            // Ttitle_ are raised again under their names for the bindings.
            PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == nameof(ListPages)) OnPropertyChanged(nameof(Lessons));
                if (e.PropertyName == nameof(Ttitle_)) OnPropertyChanged(nameof(MainTitle));
            };
        }

        public System.Collections.ObjectModel.ObservableCollection<ClsVoaVideo> Lessons => ListPages;
        public string MainTitle { get => Ttitle_; set => Ttitle_ = value; }

        /// <summary>
        /// This runs on the main thread because it pushes a page. Open copies ListPages into a list
        /// at this moment, so the detail's &lt; and &gt; step through the videos shown now.
        /// </summary>
        protected override void NavigateDetail(int _id) =>
            MainThread.BeginInvokeOnMainThread(async () => await new VmVoaVideoDtl(ApiDetail).Open(new VoaVideoDtl(), ListPages, _id));
    }

    /// <summary>One video with its subtitles, which follow the playback.</summary>
    public class VmVoaVideoDtl : VmLessonDetail<ClsVoaVideo>
    {
        public VmVoaVideoDtl() : this("VoaVideoAuth/findthis/") { }
        public VmVoaVideoDtl(string apiDetail) : base(apiDetail)
        {
            DicTapCommand = new Command(() => ClsUtil.ShowDic("", true));
        }

        public System.Windows.Input.ICommand DicTapCommand { get; }
        string _VideoComponent = "";
        public string VideoComponent { get => _VideoComponent; set { _VideoComponent = value; OnPropertyChanged(nameof(VideoComponent)); } }

        protected override void Show(ClsVoaVideo content)
        {
            // This fills the player markup: the file from GMp3, an empty SRT in place of null, and
            // a fixed element id for the video.
            content.GsubVideo.VideoName = content.GMp3;
            content.GsubVideo.VideoSrt ??= "";
            content.GsubVideo.MyVideoId = "myVideo";
            VideoComponent = Css1.GetAllBootStrap(true) + content.GsubVideo.MakeAllVideo();
        }
    }
}
