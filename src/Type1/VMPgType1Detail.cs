/*
 * Loads one lesson of type T by id from an HTTP endpoint made by appending the id to ApiDetail,
 * and shows it on a detail page either as timed caption rows for the media player or as one HTML
 * block. The constructor starts LoadThis without awaiting it. LoadThis fetches the content, looks
 * up the player and web view on the current Shell page, and then picks a path: endpoints that pass
 * the talkenglish/esp/ecp test go to LoadThis1, which builds HTML into text, and all others go to
 * LoadDataToDtlDtl. Next and Prev step through Lessons with wrap-around and reload through the
 * same LoadThis path, which also rebuilds both tap commands.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using ZalvaZo.Portable.CommonClass;
using ZalvaZo.Portable.UIModels;
using ZalvaZo.Portable.Utility;

namespace ZalvaZo.Portable.Type1
{
    /// <summary>
    /// T must derive from GeneralDetail, so GId, GContent, GMp3, GCaption and Gsub2 read below have
    /// to be declared on GeneralDetail or its bases.
    /// </summary>
    public class VMPgType1Detail<T> : VmBaseClass where T : GeneralDetail
    {
        public ICss Css1 { get; }

        /// <summary>
        /// Endpoint prefix: LoadThis and LoadThis1 append id.ToString() directly with no separator,
        /// and LoadThis also matches the lower-cased prefix against talkenglish/esp/ecp to choose
        /// the HTML path.
        /// </summary>
        public string ApiDetail;
        private T _thiscontent;
        /// <summary>
        /// Navigation list for Next and Prev. Nothing in this class fills it, so it must be
        /// assigned before either command runs; a null list makes the LINQ call in those methods
        /// throw.
        /// </summary>
        public List<T> Lessons { get; set; }
        public ICommand NextTapCommand { get; set; }
        public ICommand PrevTapCommand { get; set; }

        /// <summary>
        /// Starts Next and returns without waiting for the load it triggers.
        /// </summary>
        private async void NextCommand()
        {
            Next();
        }
        private async void PrevCommand()
        {
            Prev();
        }



        /// <summary>
        /// Set to 1 or 0 by the load paths: 0 when AudioEnabled is false, otherwise 1 at the end of
        /// LoadDataToDtlDtl.
        /// </summary>
        private int _IsAudioVideo = 1;
        public int IsAudioVideo
        {
            get =>_IsAudioVideo;
            set
            {
                _IsAudioVideo = value;
                OnPropertyChanged(nameof(IsAudioVideo));
            }
        }
        private string _FixedText = "";

        private bool _IsFixedText = false;
        public bool IsFixedText
        {
            get
            {
                return _IsFixedText;
            }
            set
            {
                _IsFixedText = value;
                OnPropertyChanged(nameof(IsFixedText));
            }
        }
        public string FixedText
        {
            get
            {
                return _FixedText;
            }
            set
            {
                _FixedText = value;
                OnPropertyChanged(nameof(FixedText));
            }
        }
        /// <summary>
        /// When false, every load that gets content ends with IsAudioVideo 0, fixed text on and the
        /// audio/video section hidden, and LoadThis1 leaves out the player markup.
        /// </summary>
        public bool AudioEnabled { get; set; } = true;



        /// <summary>
        /// One instance reused across loads: LoadDataToDtlDtl clears and refills it, then hands it
        /// back to DtlDTl.
        /// </summary>
        private ObservableCollection<AllDb.ClsAllDtlDtl> _DtlDTl1 = new ObservableCollection<AllDb.ClsAllDtlDtl>();
        private ObservableCollection<AllDb.ClsAllDtlDtl> _DtlDTl;
        /// <summary>
        /// The setter raises no change notification, so LoadDataToDtlDtl raises "DtlDTl" itself
        /// after each assignment.
        /// </summary>
        public ObservableCollection<AllDb.ClsAllDtlDtl> DtlDTl
        {
            get => _DtlDTl;
            set
            {
                _DtlDTl = value;
            }
        }

        public string _Mp3Path = "";
        public string Mp3Path
        {
            get
            {
                return _Mp3Path;
            }
            set
            {
                _Mp3Path = value;
                OnPropertyChanged("Mp3Path");
            }
        }

        private bool _EnableTextArea = true;
        public bool EnableTextArea
        {
            get
            {
                return _EnableTextArea;
            }
            set
            {
                _EnableTextArea = value;
                OnPropertyChanged(nameof(EnableTextArea));
            }
        }
        public int _CurrentId;

        private bool _wait;

        /// <summary>
        /// Also sizes the indicator row through GridRowIdicatorSize: 40 while busy and 1 otherwise.
        /// </summary>
        public bool wait
        {
            get
            {
                return _wait;
            }
            set
            {
                _wait = value;
                if (_wait)
                    GridRowIdicatorSize = 40;
                else
                    GridRowIdicatorSize = 1;
                OnPropertyChanged(nameof(wait));
            }
        }
        private int _GridRowIdicatorSize = 1;

        public int GridRowIdicatorSize
        {
            get
            {
                return _GridRowIdicatorSize;
            }
            set
            {
                _GridRowIdicatorSize = value;
                OnPropertyChanged("GridRowIdicatorSize");
            }
        }

        private string _mp3Component;
        public string mp3Component
        {
            get
            {
                return _mp3Component;
            }
            set
            {
                _mp3Component = value;
                OnPropertyChanged("mp3Component");
            }
        }
        private string _text = string.Empty;
        public string text
        {
            get
            {
                return _text;
            }
            set
            {
                _text = value;
                OnPropertyChanged("text");
            }
        }

        private string _mp3 = string.Empty;
        public string mp3
        {
            get
            {
                return _mp3;
            }
            set
            {
                _mp3 = value;
                OnPropertyChanged("mp3");
            }
        }

        /// <summary>
        /// The setter raises no notification; only LoadThis1 announces ThisContent after loading.
        /// </summary>
        public T ThisContent
        {
            get
            {
                return _thiscontent;
            }
            set
            {
                _thiscontent = value;
            }
        }
        public VMPgType1Detail()
        {

        }

        public bool _VisibleAudioVideoSection { get; set; } = true;

        public bool VisibleAudioVideoSection
        {
            get => _VisibleAudioVideoSection;
            set
            {
                _VisibleAudioVideoSection = value;
                OnPropertyChanged(nameof(VisibleAudioVideoSection));
            }
        }


        /// <summary>
        /// Resolves ICss first because both load paths use Css1 to build HTML. The load task is
        /// discarded, so the constructor returns before any content arrives.
        /// </summary>
        public VMPgType1Detail(int id, string __ApiDetail)
        {
            Css1 = ServiceHelper.GetService<ICss>();
            ApiDetail = __ApiDetail;
            _CurrentId = id;
            _ = LoadThis(id, "findthis");
        }
        /// <summary>
        /// Finds the current lesson by GId, steps back one and wraps to the last entry. With 5
        /// lessons, index 0 goes to -1 and then to 4. If no lesson matches, IndexOf(null) returns
        /// -1 unless the list holds a null, and -2 also wraps to the last entry.
        /// </summary>
        public async void Prev()
        {



            int currentIndex = _CurrentId;


            var link = Lessons.Where(x=>x.GId== _CurrentId).FirstOrDefault();
            currentIndex = Lessons.IndexOf(link);
            currentIndex--;
            if (currentIndex<=-1)
            {
                currentIndex = Lessons.Count - 1;
            }
            var prevLink = Lessons[currentIndex];
            // The check matters only when Lessons holds null entries.
            if (prevLink != null)
            {
               await LoadThis(prevLink.GId, "findthis");
            }

        }
        /// <summary>
        /// Mirrors Prev. With 5 lessons, index 4 becomes 5, which is at least Count, so it wraps to
        /// 0. An unmatched GId gives -1 + 1 = 0, the first lesson. An empty Lessons makes the index
        /// read throw ArgumentOutOfRangeException.
        /// </summary>
        public async void Next()
        {
            int currentIndex = _CurrentId;


            var link = Lessons.Where(x => x.GId == _CurrentId).FirstOrDefault();
            currentIndex = Lessons.IndexOf(link);
            // Navigate to the next link in the list
            currentIndex++;

            if (currentIndex>= Lessons.Count)
            {
                currentIndex = 0;
            }
            var ThisIdToGo = Lessons[currentIndex];
            if (ThisIdToGo != null)
            {
               await LoadThis(ThisIdToGo.GId, "findthis");
            }


        }
        private async Task LoadThis(int id, string NextPrev = "findthis")
        {
            NextTapCommand = new Command(NextCommand);
            PrevTapCommand = new Command(PrevCommand);
            wait = true;
            // Lets the caller show the page first: a cached reply comes back at once, and
            // FindMedia looks for the player on the page being shown.
            await Task.Yield();
            ThisContent = await new FetchBusiness.ClsHttpCallA<T>().CallHttp(this.ApiDetail + id.ToString(), "", "", "");
            // A null reply clears wait and returns, keeping the previous content, _CurrentId and
            // display.
            if (ThisContent == null)
            {
                wait = false;
                return;
            }

            // _CurrentId comes from the returned content rather than the requested id, so Next and
            // Prev locate the lesson actually shown.
            _CurrentId = ThisContent.GId;

            // Runs after the await, so it searches the page that is current when the reply
            // arrives. Either control stays null if the page has no element with that name.
            FindMedia();
            var akak = ApiDetail.ToLower();
            // For example, an ApiDetail starting with "ESP" lower-cases to "esp…" and takes the
            // web view path; "talkenglish" may appear anywhere in it.
            if (akak.Contains("talkenglish") || akak.StartsWith("esp") || akak.StartsWith("ecp"))
            {
                mymedia.IsVisible = false;
                mywebview.IsVisible = true;
                NextPrev = "findthis";
                // Fetches the same id again and builds the web view HTML; it also clears wait
                // itself.
                await LoadThis1(id, NextPrev);
            }
            else
            {
                if(mymedia != null)
                    mymedia.IsVisible = true;
                if (mywebview != null)
                    mywebview.IsVisible = false;
                LoadDataToDtlDtl();
            }

            // Applied after both paths, so disabling audio overrides whatever the chosen path set.
            if(AudioEnabled==false)
            {
                IsAudioVideo = 0;
                IsFixedText = true;
                VisibleAudioVideoSection = false;
            }

            wait = false;
            await Task.Delay(10);
        }
        
        /// <summary>
        /// Has three outcomes, decided by Gsub2.LstTimeTxt. A non-empty list becomes timed rows
        /// with no fixed text. An empty list gives fixed HTML and hides the audio/video section. A
        /// null list gives fixed HTML but leaves the section visible. It reads ThisContent without
        /// a null check, so it runs only after LoadThis has confirmed a reply.
        /// </summary>
        private void LoadDataToDtlDtl()
        {
            Mp3Path = "";
            // DtlDTl is normally the same instance as _DtlDTl1, so this clear empties the backing
            // list too. Setting null and raising DtlDTl makes the view drop the old rows before
            // they are refilled.
            DtlDTl?.Clear();
            DtlDTl = null;
            _DtlDTl1.Clear();
            IsAudioVideo = 1;
            VisibleAudioVideoSection = true;
            OnPropertyChanged("IsAudioVideo");
            OnPropertyChanged("DtlDTl");
            OnPropertyChanged("Mp3Path");
            if (this.ThisContent.Gsub2.LstTimeTxt != null)
            {
                if (this.ThisContent.Gsub2.LstTimeTxt.Count > 0)
                {
                    IsFixedText = false;
                    FixedText = "";
                    for (int i = 0; i <= this.ThisContent.Gsub2.LstTimeTxt.Count - 1; i++)
                    {
                        var ThisText = this.ThisContent.Gsub2.LstTimeTxt[i];
                        // Each caption becomes a row with decimal start and end times, text
                        // stripped from HTML to plain text, and a 1-based OrderDtlDtl; the entry
                        // at i = 2 gets order 3.
                        _DtlDTl1.Add(new AllDb.ClsAllDtlDtl() { FromTime = Convert.ToDecimal(ThisText.FromTime), ToTime = Convert.ToDecimal(ThisText.Totime), Txt = Utility.ClsUtil.HtmlToPlainText(ThisText.Txt), OrderDtlDtl = i + 1 });
                    }
                    OnPropertyChanged("DtlDTl");
                }
                else
                {
                    IsFixedText = true;
                    // The fixed text is the bootstrap CSS (argument false) followed by GContent
                    // passed through SetFontSizeAndTheme.
                    FixedText = Css1.GetAllBootStrap(false) + Utility.ClsUtil.SetFontSizeAndTheme(ThisContent.GContent, false);

                    // This 0 is reset to 1 below when AudioEnabled is true, while
                    // VisibleAudioVideoSection stays false.
                    IsAudioVideo = 0;
                    VisibleAudioVideoSection = false;

                }

            }
            else
            {
                IsFixedText = true;
                FixedText = Css1.GetAllBootStrap(false) + Utility.ClsUtil.SetFontSizeAndTheme(ThisContent.GContent, false);
            }

            // Becomes an empty string when ThisContent or GMp3 is null.
            Mp3Path = this.ThisContent?.GMp3 ?? "";

            if (AudioEnabled == true)
            {
                IsAudioVideo = 1;
            }
            else
            {
                IsAudioVideo = 0;
            }
            // Reassigns the refilled instance and raises DtlDTl, so the view rebinds to the new
            // rows.
            DtlDTl = _DtlDTl1;
            OnPropertyChanged("DtlDTl");
            OnPropertyChanged("Mp3Path");
            OnPropertyChanged("IsAudioVideo");
            OnPropertyChanged("IsFixedText");
            OnPropertyChanged("FixedText");
        }
        ZalvaZo.Portable.Component.MyMediElementMain mymedia;
        WebView mywebview;
        /// <summary>
        /// Looks up elements named "Media14" and "MyWebviewMedia" on the current Shell page;
        /// FindByName gives null for a name that is not found.
        /// </summary>
        private void FindMedia()
        {
            var pmm = Shell.Current.CurrentPage;
            mymedia = pmm.FindByName<ZalvaZo.Portable.Component.MyMediElementMain>("Media14");
            mywebview = pmm.FindByName<WebView>("MyWebviewMedia");
        }

        /// <summary>
        /// Builds one HTML string in text. It starts with CSS from GetAllBootStrap(true), then an
        /// optional sticky subtitle box when GCaption is set, themed GContent, and four line
        /// breaks. With audio enabled, the player markup from MakeMp3View follows. A non-empty
        /// Gsub2.TxtHtml replaces all of that with GetAllBootStrap(false) plus TxtHtml decrypted
        /// with GId as text, which drops the caption box and the player.
        /// </summary>
        private async Task LoadThis1(int id, string NextPrev = "findthis")
        {
            NextTapCommand = new Command(NextCommand);
            PrevTapCommand = new Command(PrevCommand);
            wait = true;
            ThisContent = await new FetchBusiness.ClsHttpCallA<T>().CallHttp(this.ApiDetail + id.ToString(), "", "", "");
            OnPropertyChanged(nameof(ThisContent));
            if (ThisContent == null)
            {
                wait = false;
                return;
            }
            _CurrentId = ThisContent.GId;
            var al = Css1.GetAllBootStrap(true);
            string caption = "";
            if (!string.IsNullOrEmpty(ThisContent.GCaption))
            {
                // An empty box pinned to the top of the scrolled page, with the id
                // subtitle-display.
                caption = @"<div style =""position:-webkit-sticky;position:sticky;background-color:LightYellow;top:0;resize:both;overflow:auto;border:1px solid;"" id=""subtitle-display""> </div> </br>";
            }
            string TheContent = caption + Utility.ClsUtil.SetFontSizeAndTheme(ThisContent.GContent, false);

            text = al + TheContent + @"<br><br><br><br>";
            if (AudioEnabled == true)
            {
                text = text + Utility.ClsUtil.MakeMp3View(ThisContent.GMp3, ThisContent.GCaption);
            }
            if (string.IsNullOrEmpty(this.ThisContent.Gsub2.TxtHtml) == false)
            {

                text = Css1.GetAllBootStrap(false) + Utility.ClsUtil.SetFontSizeAndTheme(EncDec.Decrypt3E(this.ThisContent.Gsub2.TxtHtml, ThisContent.GId.ToString()), false);

            }

            OnPropertyChanged(nameof(text));


            wait = false;

        }

    }

}
