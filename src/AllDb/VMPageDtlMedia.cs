/*
 * Drives the lesson detail page. It shows one ClsAllDtl either as timed subtitle rows bound to
 * DetailItems or, when the lesson has no subtitle lines, as one styled HTML block in FixedText,
 * together with its media path and type. The constructor fetches the ICss service and loads the
 * given lesson. Next and Prev step through Lessons with wrap-around, fetch the neighbouring lesson
 * by id and rebuild the view the same way. Commands open a word search over the subtitles or a
 * test for the lesson, and wait drives a busy row whose height the view binds.
 */
using System.Collections.ObjectModel;
using System.Data;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using ZalvaZo.Portable.CommonClass;
using ZalvaZo.Portable.NewSeries;
using ZalvaZo.Portable.Type1;
using ZalvaZo.Portable.UIModels;
using ZalvaZo.Portable.Utility;

namespace ZalvaZo.Portable.AllDb
{
    public class VMPageDtlMedia : VmBaseClass
    {
        private string _FixedText = "";
        private int _GridRowIdicatorSize = 1;
        /// <summary>
        /// _DtlDTl1 is the one collection reused for every lesson; DetailItems points at it once a
        /// load has finished.
        /// </summary>
        private ObservableCollection<ClsAllDtlDtl> _DtlDTl1 = new ObservableCollection<ClsAllDtlDtl>();
        private ObservableCollection<ClsAllDtlDtl> _DtlDTl;
        /// <summary>
        /// The setter raises no change notice, so code that assigns it raises DetailItems itself.
        /// </summary>
        public ObservableCollection<ClsAllDtlDtl> DetailItems { get => _DtlDTl; set { _DtlDTl = value; } }


        public List<ClsListAllDtl> Lessons;
        private ClsAllDtl _thiscontent;
        private bool _wait = false;
     

        public string _Mp3Path = "";
        private int _IsAudioVideo = 1;
        /// <summary>
        /// IsAudioVideo and Mp3Path also notify nothing on set; LoadDataToDtlDtl raises their names
        /// explicitly.
        /// </summary>
        public int IsAudioVideo { get => _IsAudioVideo; set { _IsAudioVideo = value; } }

        private bool _IsFixedText = false;
     

        private bool _EnableTextArea = true;
        public bool EnableTextArea { get => _EnableTextArea; set { _EnableTextArea = value; } }

        public string Mp3Path { get => _Mp3Path; set { _Mp3Path = value; } }

        public ICss Css1 { get; }
        public ICommand OnWaitCommand { get; set; }

        public ICommand NextTapCommand { get; set; }
        public ICommand PrevTapCommand { get; set; }
        public ICommand SearchAndShowWordCommand { get; set; }

        public ICommand MaketestCommand { get; set; }

        public bool IsEnableSearchAndShow { get; set; }
        public VMPageDtlMedia()
        {
        }
        /// <summary>
        /// If ThisContent is null, nothing is loaded and the commands stay unset, since LoadThis is
        /// what creates them.
        /// </summary>
        public VMPageDtlMedia(ClsAllDtl _thiscontent, List<ClsListAllDtl> _Lessons)
        {
            Css1 = ServiceHelper.GetService<ICss>();
            Lessons = _Lessons;
            ThisContent = _thiscontent;
            if (_thiscontent != null)
                LoadThis(_thiscontent.Id);
        }

        void NextCommand()
        {
            Next();
        }
        void PrevCommand()
        {
            Prev();
        }


        async void OnWait(bool IsWaiting)
        {
            wait = IsWaiting;
        }
        async void SearchAndShowWord()
        {
            // Only a lesson with at least one subtitle line opens the search. HTML is stripped
            // from each line, and each entry keeps its from and to times and the lesson's media
            // fields.
            if (ThisContent.Subtitle.LstTimeTxt != null)
            {
                if (ThisContent.Subtitle.LstTimeTxt.Count == 0)
                    return;

                wait = true;
                await Task.Delay(10);

                PgSearchWordInSrt pgSearchWordInSrt = new PgSearchWordInSrt();

                ObservableCollection<ClsGetWordsInSrt> lstClsGetWordsInSrt = new ObservableCollection<ClsGetWordsInSrt>();
                foreach (ClsTimeText tmptext in ThisContent.Subtitle.LstTimeTxt)
                {
                    lstClsGetWordsInSrt.Add(new ClsGetWordsInSrt()
                    {
                        IsAudioVideo = ThisContent.IsAudioVideo.Value,
                        conversation_a = ThisContent.conversation_a,
                        Text = ClsUtil.HtmlToPlainText(tmptext.Txt),
                        FromTime = tmptext.FromTime,
                        Totime = tmptext.Totime
                    });
                }
                VmPgSearchWordInSrt vmPgSearchWordInSrt = new VmPgSearchWordInSrt(lstClsGetWordsInSrt, "");
                pgSearchWordInSrt.BindingContext = vmPgSearchWordInSrt;
                await Application.Current.MainPage.Navigation.PushAsync(pgSearchWordInSrt);
                await Task.Delay(10);
                wait = false;

            }
        }


        public void Prev()
        {

            // Finds the current lesson's position by id. If the id is not in Lessons, IndexOf
            // gives -1, so Prev lands on the last entry and Next on the first. With three lessons,
            // Prev from index 0 gives -1, which wraps to 2.
            long tmpid = this.ThisContent.Id;
            var ccc = Lessons.Where(x => x.Id == tmpid).FirstOrDefault();
            tmpid = Lessons.IndexOf(ccc);

            tmpid -= 1;
            if (tmpid <= -1)
            {
                tmpid = this.Lessons.Count - 1;
            }

            // The long index is turned into an int by way of its string form.
            ClsListAllDtl curr2 = this.Lessons[int.Parse(tmpid.ToString())];
            if (curr2 != null)
            {
                LoadThis2(curr2.Id);
            }
        }

        public void Next()
        {

            long tmpid = this.ThisContent.Id;
            var ccc = Lessons.Where(x => x.Id == tmpid).FirstOrDefault();
            tmpid = Lessons.IndexOf(ccc);

            // Next from index 2 of three lessons gives 3, which wraps to 0.
            tmpid += 1;
            if (tmpid >= Lessons.Count)
            {
                tmpid = 0;
            }

            ClsListAllDtl curr2 = this.Lessons[int.Parse(tmpid.ToString())];
            if (curr2 != null)
            {
                LoadThis2(curr2.Id);
            }
        }

        /// <summary>
        /// Loads the full lesson first because LoadDataToDtlDtl reads ThisContent; when no lesson
        /// comes back, the one shown stays.
        /// </summary>
        async void LoadThis2(long id)
        {
            wait = true;
            ThisContent = await new ClsAllDtl().GetAllDbDtl(id) ?? ThisContent;
            LoadThis(id);
            wait = false;
        }


        async void LoadThis(long id)
        {

            // Commands are created here rather than in the constructor, so every load assigns
            // fresh command objects.
            NextTapCommand = new Command(NextCommand);
            PrevTapCommand = new Command(PrevCommand);
            SearchAndShowWordCommand = new Command(SearchAndShowWord);
            MaketestCommand = new Command(MakeTest);
            OnWaitCommand = new Command<bool>(OnWait);

            wait = true;
            OnPropertyChanged("wait");
            // The short delay yields so the busy row can be drawn before the synchronous rebuild
            // below runs.
            await Task.Delay(1);

            LoadDataToDtlDtl();

            wait = false;
            OnPropertyChanged("wait");

        }


        async void MakeTest(object obj)
        {
            // While a load or another open is in progress, a second test page is not pushed.
            if (wait)
                return;

            ClsAllDtl ItemSelected1 = this.ThisContent;
            if (ItemSelected1 == null) return;
            wait = true;

            Component.MyTestPage xpg = new Component.MyTestPage(ItemSelected1);
            await Application.Current.MainPage.Navigation.PushAsync(xpg);
            wait = false;
        }
        public bool wait
        {
            get => _wait;
            set
            {
                _wait = value;
                // Busy shows a 35-unit indicator row; idle shrinks it to 1.
                if (_wait == true)
                { GridRowIdicatorSize = 35; }
                else
                { GridRowIdicatorSize = 1; }
                OnPropertyChanged("wait");
            }
        }

        public bool IsFixedText { get => _IsFixedText; set { _IsFixedText = value; OnPropertyChanged("IsFixedText"); } }

        public string FixedText { get => _FixedText; set { _FixedText = value; OnPropertyChanged("FixedText"); } }
        public int GridRowIdicatorSize { get => _GridRowIdicatorSize; set { _GridRowIdicatorSize = value; OnPropertyChanged("GridRowIdicatorSize"); } }

        public ClsAllDtl ThisContent { get => _thiscontent; set { _thiscontent = value; } }


        void LoadDataToDtlDtl()
        {
            Mp3Path = "";

            // After the first load DetailItems and _DtlDTl1 name the same collection, so clearing
            // one empties both. Setting DetailItems to null and raising the change makes the view
            // drop the old rows before the new ones are bound.
            if (DetailItems != null)
            {
                DetailItems.Clear();
            }

            DetailItems = null;
            _DtlDTl1.Clear();

            IsAudioVideo = 1;

            OnPropertyChanged("IsAudioVideo");
            OnPropertyChanged("DetailItems");
            OnPropertyChanged("Mp3Path");


            // Subtitle lines become numbered rows, with OrderDtlDtl starting at 1, HTML stripped
            // and times cast to decimal. A lesson without lines goes to the fixed-text branch,
            // which puts the Bootstrap styles from Css1 in front of the themed lesson HTML.
            if (ThisContent.Subtitle.LstTimeTxt.Count > 0)
            {
                IsFixedText = false;
                FixedText = "";
                for (int k = 0; k < ThisContent.Subtitle.LstTimeTxt.Count; k++)
                {
                    var tmptxt = ThisContent.Subtitle.LstTimeTxt[k];
                    _DtlDTl1.Add(new ClsAllDtlDtl()
                    {
                        OrderDtlDtl = k + 1,
                        IsAudioVideo = ThisContent.IsAudioVideo.Value,
                        conversation_a = ThisContent.conversation_a,
                        Txt = ClsUtil.HtmlToPlainText(tmptxt.Txt),
                        FromTime = (decimal)tmptxt.FromTime,
                        ToTime = (decimal)tmptxt.Totime
                    });
                }
            }
            else
            {
                IsFixedText = true;
                FixedText = Css1.GetAllBootStrap(false) + ClsUtil.SetFontSizeAndTheme(ThisContent.TxtHtml, false);
            }

            // The media path falls back to an empty string when the lesson has no conversation_a.
            Mp3Path = ThisContent?.conversation_a ?? "";
            IsAudioVideo = ThisContent.IsAudioVideo.Value;

            // Every bound property is announced at the end because several of the setters used
            // above raise nothing on their own.
            DetailItems = _DtlDTl1;
            OnPropertyChanged("ThisContent");
            OnPropertyChanged("DetailItems");
            OnPropertyChanged("Mp3Path");
            OnPropertyChanged("IsAudioVideo");
            OnPropertyChanged("IsFixedText");
            OnPropertyChanged("FixedText");
        }


    }
}
