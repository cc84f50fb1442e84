/*
 * Shows a list of subtitle lines found for a word and plays each line's clip in the page's media
 * element. Selecting a row through ItemSelected, or replaying the last one through OnMediaOpened,
 * goes to NavigateDetail. That method sets the clip window from one second before FromTime to one
 * second after Totime, highlights the row green and restores the previous row's color.
 * PositionChangedCommand enforces the window during playback, pausing at its end and starting the
 * first clip on the first position report after Initiate1. Per-row commands check pronunciation by
 * speech-to-text, translate lazily and open a word analyser page, and Searchtext filters rows
 * against the full list in backuplist.
 */
using System.Collections.ObjectModel;
using System.Text.RegularExpressions;
using ZalvaZo.Portable.CommonClass;
using ZalvaZo.Portable.UIModels;

namespace ZalvaZo.Portable.Type1
{
    public class VmPgSearchWordInSrt : VmBaseClass
    {
        public ICss Css1 { get; }
        public System.Windows.Input.ICommand MediaOpenedCommand { get; }
        public System.Windows.Input.ICommand CmdOnPronounce { get; }
        public System.Windows.Input.ICommand CmdOnTranslate { get; }
        public System.Windows.Input.ICommand CmdOnWordAnalyse { get; }

        private string head = string.Empty;
        private TimeSpan _currentPosition;
        /// <summary>
        /// Clip bounds in seconds: NavigateDetail writes _PlayFrom and _PlayTo, and
        /// PositionChangedCommand reads them.
        /// </summary>
        private double _PlayFrom;
        private double _PlayTo;
        public TimeSpan CurrentPosition
        {
            get => _currentPosition;
            set
            {
                if (_currentPosition == value)
                    return;
                _currentPosition = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(CurrentPosition));
            }
        }
        
        
        /// <summary>
        /// The getter builds a new Command on each read, but all instances share these fields. On
        /// each position report it finds the player again and pauses once the position reaches
        /// _PlayTo. On the first report after Initiate1 sets Isinitiated, it seeks to _PlayFrom and
        /// plays, then clears the flag so later reports do not restart the clip.
        /// </summary>
        public System.Windows.Input.ICommand PositionChangedCommand
        {
            get
            {
                return new Command<TimeSpan>((System.TimeSpan position) =>
              {
                  FindMedia();
                  CurrentPosition = position;
                  if (CurrentPosition.TotalSeconds >= _PlayTo)
                      mymedi?.PauseIt();
                  if (Isinitiated)
                  {
                      Isinitiated = false;
                      mymedi?.PlayIt(_PlayFrom);
                  }
              });
            }
        }

        public int _HeighOfWebview = 60;

        /// <summary>
        /// After NavigateDetail this is 90 for rows with IsAudioVideo 1 and 250 for all others.
        /// </summary>
        public int HeighOfWebview
        {
            get
            {
                return _HeighOfWebview;
            }
            set
            {
                _HeighOfWebview = value;
                OnPropertyChanged(nameof(HeighOfWebview));
            }
        }

        private string _TextWebView = string.Empty;
        private int _IsAudioVideo = 1;
        /// <summary>
        /// Mirrors the IsAudioVideo value of the row selected last.
        /// </summary>
        public int IsAudioVideo1
        {
            get
            {
                return _IsAudioVideo;
            }
            set
            {
                _IsAudioVideo = value;
                OnPropertyChanged(nameof(IsAudioVideo1));
            }
        }


        /// <summary>
        /// Holds the HTML player page built once in Initiate1; NavigateDetail only raises its
        /// change notification again.
        /// </summary>
        public string TextWebView
        {
            get
            {
                return _TextWebView;
            }
            set
            {
                _TextWebView = value;
                OnPropertyChanged(nameof(TextWebView));
            }
        }

        private string _TxtSelected = string.Empty;
        public string TxtSelected
        {
            get
            {
                return _TxtSelected;
            }
            set
            {
                _TxtSelected = value;
                OnPropertyChanged(nameof(TxtSelected));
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
                OnPropertyChanged(nameof(mp3));
            }
        }

        private string _MyTitle = string.Empty;
        public string MyTitle
        {
            get
            {
                return _MyTitle;
            }
            set
            {
                _MyTitle = value;
                OnPropertyChanged(nameof(MyTitle));
            }
        }
        private bool _wait;

        public bool wait
        {
            get
            {
                return _wait;
            }
            set
            {
                _wait = value;
                OnPropertyChanged(nameof(wait));
            }
        }

        public VmPgSearchWordInSrt()
        {

        }
        /// <summary>
        /// Translates only when the row has no translation yet and caches the result on the row, so
        /// repeat taps do not call Translate again. Errors are swallowed and leave TextTranslate as
        /// it was.
        /// </summary>
        private async Task ExecuteCmdOnTranslate(NewSeries.ClsGetWordsInSrt itemSelected)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(itemSelected.TextTranslate))
                {
                    itemSelected.TextTranslate = await Utility.ClsUtil.Translate(itemSelected.Text);
                }
                await Task.Delay(100);
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// wait doubles as a re-entry guard: a second tap while the analyser is opening returns at
        /// once. The player is paused before the page changes. The analyser page is pushed only
        /// when the analyser built from the row text has at least one page; otherwise an alert is
        /// shown.
        /// </summary>
        private async Task ExecuteCmdOnWordAnalyse(NewSeries.ClsGetWordsInSrt clickedItem)
        {
            if (wait) return;
            FindMedia();
            mymedi.PauseIt();
            wait = true;

            Component.WordsAnalyser.PgWordsAnalyser pgwa = new Component.WordsAnalyser.PgWordsAnalyser();
            var vmA = new Component.WordsAnalyser.VmWordsAnalyser(clickedItem.Text);

            if (vmA.ListPages.Count > 0)
            {
                pgwa.BindingContext = vmA;
                await Application.Current.MainPage.Navigation.PushAsync(pgwa);
            }
            else
            {
                await Application.Current.MainPage.DisplayAlert("No Words Found", "No valid words to process. Returning to previous page.", "OK");
            }
            wait = false;
        }
        /// <summary>
        /// Listens once, then normalizes both the heard and the expected text with
        /// NormalizeSentence and compares them ignoring case. The row's SpeechedText becomes
        /// "Correct : " or "Incorrect : " followed by what was heard. An empty result or any
        /// exception leaves SpeechedText unchanged.
        /// </summary>
        private async System.Threading.Tasks.Task ExecuteCmdOnPronounce(NewSeries.ClsGetWordsInSrt clickedItem)
        {
            try
            {
                try
                {
                    string QQuestion = clickedItem.Text;
                    string SpeechedText = "";
                    var speachedtext = await ThisSpechToText.StartSpeachToText();
                    if (!string.IsNullOrEmpty(speachedtext))
                    {
                        if (Utility.ClsUtil.NormalizeSentence(speachedtext).Equals(Utility.ClsUtil.NormalizeSentence(QQuestion), StringComparison.OrdinalIgnoreCase))
                        {
                            SpeechedText = "Correct : " + speachedtext;
                        }
                        else
                        {
                            SpeechedText = "Incorrect : " + speachedtext;
                        }

                        clickedItem.SpeechedText = SpeechedText;

                    }
                    return;
                }
                catch (Exception)
                {
                    return;
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// A variant that takes an object array whose first element is the row. On a mismatch it
        /// also appends " # " and the expected text, as in "Incorrect : hello word # hello world".
        /// An empty array or a first element of another type ends in the swallowed exception.
        /// </summary>
        public System.Windows.Input.ICommand CmdOnPronounce1
        {
            get
            {
                return new Command<object[]>(async (object[] parameters) =>
                {
                    try
                    {
                        var QQuestion1 = parameters[0] as NewSeries.ClsGetWordsInSrt;
                        string SpeechedText = "";
                        var speachedtext = await ThisSpechToText.StartSpeachToText();
                        if (!string.IsNullOrEmpty(speachedtext))
                        {
                            if (Utility.ClsUtil.NormalizeSentence(speachedtext).Equals(Utility.ClsUtil.NormalizeSentence(QQuestion1.Text), StringComparison.OrdinalIgnoreCase))
                            {
                                SpeechedText = "Correct : " + speachedtext;
                            }
                            else
                            {
                                SpeechedText = "Incorrect : " + speachedtext + " # " + QQuestion1.Text;
                            }

                            QQuestion1.SpeechedText = SpeechedText;

                        }
                    }
                    catch (Exception)
                    {

                    }
                });
            }
        }

        ZalvaZo.Portable.Component.MyMediElementMain mymedi;
        ZalvaZo.Portable.SpeachToText.MySpeachToText ThisSpechToText;
        /// <summary>
        /// The row highlighted last; NavigateDetail restores its color on the next selection.
        /// </summary>
        NewSeries.ClsGetWordsInSrt BeforeitemSelected;
        public ObservableCollection<NewSeries.ClsGetWordsInSrt> _ListPages;

        public ObservableCollection<NewSeries.ClsGetWordsInSrt> ListPages
        {
            get
            {
                return _ListPages;
            }
            set
            {
                _ListPages = value;
                OnPropertyChanged("ListPages");
            }
        }

        /// <summary>
        /// The full unfiltered list. SearchList always filters from it, so successive searches do
        /// not narrow each other. It starts as the same instance as ListPages.
        /// </summary>
        public ObservableCollection<NewSeries.ClsGetWordsInSrt> backuplist;

        private NewSeries.ClsGetWordsInSrt _ItemSelectedLast;
        private NewSeries.ClsGetWordsInSrt _ItemSelected;

        /// <summary>
        /// Runs NavigateDetail and then sets the selection back to null, so no row stays selected
        /// and tapping the same row again triggers it again. _ItemSelectedLast keeps the row for
        /// OnMediaOpened.
        /// </summary>
        public NewSeries.ClsGetWordsInSrt ItemSelected
        {
            get => _ItemSelected;
            set
            {
                _ItemSelected = value;
                _ItemSelectedLast = value;
                if (value != null)
                {
                    NavigateDetail(_ItemSelected);
                }
                _ItemSelected = null;


                OnPropertyChanged("ItemSelected");
            }
        }
        /// <summary>
        /// Set by Initiate1 and cleared by the first position report.
        /// </summary>
        bool Isinitiated;

        /// <summary>
        /// Initiate1 runs before the commands and ThisSpechToText are assigned; it has no awaits,
        /// so it finishes inside the constructor. ls must hold at least one row because Initiate1
        /// reads ls[0].
        /// </summary>
        public VmPgSearchWordInSrt(ObservableCollection<NewSeries.ClsGetWordsInSrt> ls, string ThisWord = "")
        {
            Css1 = ServiceHelper.GetService<ICss>();
            Initiate1(ls, ThisWord);
            CmdOnPronounce = new Command<NewSeries.ClsGetWordsInSrt>(async (NewSeries.ClsGetWordsInSrt clickedItem) =>
            {
                await ExecuteCmdOnPronounce(clickedItem);
            });
            CmdOnTranslate = new Command<NewSeries.ClsGetWordsInSrt>(async (NewSeries.ClsGetWordsInSrt clickedItem) =>
            {
                await ExecuteCmdOnTranslate(clickedItem);
            });
            CmdOnWordAnalyse = new Command<NewSeries.ClsGetWordsInSrt>(async (NewSeries.ClsGetWordsInSrt clickedItem) =>
            {
                await ExecuteCmdOnWordAnalyse(clickedItem);
            });
            MediaOpenedCommand = new Command<string>(OnMediaOpened);
            ThisSpechToText = ServiceHelper.GetService<SpeachToText.MySpeachToText>();
            FindMedia();
        }
        /// <summary>
        /// When the media element reports it has opened, replays the last selected row so its clip
        /// window applies to the newly opened media.
        /// </summary>
        private void OnMediaOpened(string obj)
        {
            FindMedia();
            NavigateDetail(_ItemSelectedLast);
        }

        public async void Initiate1(ObservableCollection<NewSeries.ClsGetWordsInSrt> ls, string ThisWord)
        {
            wait = true;
            ListPages = ls;
            backuplist = ls;
            MyTitle = ThisWord;

            // The page script pauses the video once currentTime reaches endTime. It also defines
            // playVideo(src, from, to), which swaps the source only when it differs, then seeks
            // and plays. Times use the invariant culture so the script always gets a dot
            // separator, for example 12.5 rather than 12,5.
            string Vaz = ($@"<html>
<body >
<video src=""{ls[0].conversation_a}""  class=""fixed-bottom"" style=""margin:auto;display:block;width:99%;height:99%"" controls=""controls"" class=""myaudioclass"" id=""mvid3"" controlsList=""nodownload""  ></video>

<script>
var video = document.getElementById(""mvid3"");
var startTime = {ls[0].FromTime.ToString(System.Globalization.CultureInfo.InvariantCulture)};
var endTime = {ls[0].Totime.ToString(System.Globalization.CultureInfo.InvariantCulture)};
video.addEventListener(""timeupdate"", function() 
  {{
	if (video.currentTime >= endTime) {{
	 
	video.pause();
  }}
}});

function playVideo(thisscr,fromthistime, tothistime)
{{

	if (video.src!=thisscr)
	{{
	video.src=thisscr;
	}}
	startTime=fromthistime;
	endTime=tothistime;
	video.currentTime = startTime; 
	video.play();
}}
 
</script>

</body>
</html>
");

            mp3 = ls[0].conversation_a;
            IsAudioVideo1 = ls[0].IsAudioVideo;

            // NavigateDetail(ls[0]) below overrides this 300 with 250 for such rows.
            if (ls[0].IsAudioVideo == 1)
            {
                HeighOfWebview = 90;
            }
            else
            {
                HeighOfWebview = 300;
            }
            TextWebView = Vaz;
            FindMedia();


            // Strips tags, turns '/' and apostrophes into spaces and periods into commas, so
            // "<i>It's 5.30</i>" becomes "It s 5,30".
            TxtSelected = Regex.Replace(ls[0].Text, "<[^>]*>", "").Replace("/", " ").Replace("'", " ").Replace(".", ",");
            OnPropertyChanged("IsAudioVideo1");
            OnPropertyChanged("mp3");
            NavigateDetail(ls[0]);

            // Set after NavigateDetail, so the first position report starts playback at _PlayFrom.
            Isinitiated = true;
            wait = false;

        }

        /// <summary>
        /// Makes a row current: it stores the row for replay, copies its media and layout values,
        /// moves the green highlight from the previous row to this one and starts playback of its
        /// clip window.
        /// </summary>
        private void NavigateDetail(NewSeries.ClsGetWordsInSrt itemSelected)
        {
            FindMedia();
            _ItemSelectedLast = itemSelected;
            mp3 = itemSelected.conversation_a;
            IsAudioVideo1 = itemSelected.IsAudioVideo;

            if (itemSelected.IsAudioVideo == 1)
            {
                HeighOfWebview = 90;
            }
            else
            {
                HeighOfWebview = 250;
            }
            TxtSelected = Regex.Replace(itemSelected.Text, "<[^>]*>", "").Replace("/", " ").Replace("'", " ").Replace(".", ",");

            OnPropertyChanged("TextWebView");
            if (BeforeitemSelected != null)
            {
                // The previous row takes the new row's color before the new row turns green, which
                // returns it to the unhighlighted color.
                BeforeitemSelected.TxtBackColor = itemSelected.TxtBackColor;
                var index1 = ListPages.IndexOf(BeforeitemSelected);

                if (index1 >= 0)
                {
                    // Writing null and then the row back makes the ObservableCollection raise two
                    // Replace events, so the row redraws with its changed color.
                    ListPages[index1] = null;
                    ListPages[index1] = BeforeitemSelected;
                }
                OnPropertyChanged("ListPages");
            }
            // The clip window pads one second on each side: FromTime 12.5 and Totime 15 give 11.5
            // to 16, and FromTime 0.4 gives -0.6, which is clamped to 0.
            _PlayFrom = itemSelected.FromTime;
            _PlayFrom--;

            if (_PlayFrom < 0)
                _PlayFrom = 0;

            _PlayTo = itemSelected.Totime;
            _PlayTo++;
            // mymedi is null when Media1 is not on the current page, and the call is then skipped.
            mymedi?.PlayIt(_PlayFrom);
            var index = ListPages.IndexOf(itemSelected);
            itemSelected.TxtBackColor = Colors.Green;

            if (index >= 0)
            {
                ListPages[index] = null;
                OnPropertyChanged("ListPages");
                ListPages[index] = itemSelected;
                OnPropertyChanged("ListPages");
            }
            TxtSelected = TxtSelected + Environment.NewLine;
            OnPropertyChanged("TextWebView");
            BeforeitemSelected = itemSelected;

        }

        /// <summary>
        /// Looks up "Media1" on the current Shell page on every call, so the reference follows the
        /// page being shown; it is null when the name is not found.
        /// </summary>
        private void FindMedia()
        {
            var pmm = Shell.Current.CurrentPage;
            mymedi = pmm.FindByName<Component.MyMediElementMain>("Media1");
        }
        private string _Searchtext;
        public string Searchtext
        {
            get { return _Searchtext; }
            set
            {
                _Searchtext = value;
                // The filter runs on the thread pool without being awaited, so ListPages is
                // replaced after the setter returns; this notification fires before the filter
                // completes.
                _ = Task.Run(async () => await SearchList(_Searchtext));
                OnPropertyChanged("ListPages");
            }
        }
        private async Task SearchList(string searchtext)
        {

            if (searchtext is null)
                return;
            if (string.IsNullOrEmpty(searchtext))
            {
                ListPages = backuplist;
            }
            else
            {
                
                await Task.Run(() =>
                {
                    var cvm = new ObservableCollection<NewSeries.ClsGetWordsInSrt>(backuplist.Where((NewSeries.ClsGetWordsInSrt itm) =>
                    {
                        return itm.Text.ToLowerInvariant().Contains(searchtext.ToString().ToLower());
                    }).ToList());
                    ListPages = new ObservableCollection<NewSeries.ClsGetWordsInSrt>(cvm);
                    OnPropertyChanged("ListPages");
                });

            }
            OnPropertyChanged("ListPages");




        }

    }
  
}
