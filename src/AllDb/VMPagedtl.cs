/*
 * Drives a text-only lesson page. It renders one ClsAllDtl as a single HTML string in text, built
 * from the Bootstrap styles supplied by ICss and the themed lesson HTML. Next and Prev walk the
 * Lessons list with wrap-around, fetch the neighbouring lesson by id and rebuild text. The search
 * command opens a word search over the lesson's timed subtitles, and wait resizes the busy row the
 * view binds.
 */
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using ZalvaZo.Portable.CommonClass;
using ZalvaZo.Portable.NewSeries;
using ZalvaZo.Portable.Type1;
using ZalvaZo.Portable.UIModels;
using ZalvaZo.Portable.Utility;

namespace ZalvaZo.Portable.AllDb
{
    public class VMPagedtl : VmBaseClass
    {
        private int _GridRowIdicatorSize = 1;
        private string _text = string.Empty;
        public ICss Css1 { get; }
        public List<ClsListAllDtl> Lessons;
        private ClsAllDtl _thiscontent;
        private bool _wait = false;

        public ICommand NextTapCommand { get;  set; }
        public ICommand PrevTapCommand { get;  set; }
        public ICommand SearchAndShowWordCommand { get;  set; }

        public bool IsEnableSearchAndShow { get; set; }
        public VMPagedtl()
        {
        }
        /// <summary>
        /// With a null lesson nothing is loaded, and the three commands stay null because LoadThis
        /// creates them.
        /// </summary>
        public VMPagedtl(ClsAllDtl _thiscontent, List<ClsListAllDtl> _Lessons)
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


        async void SearchAndShowWord()
        {
            // Subtitle text is passed to the search as stored, HTML included; a lesson with no
            // lines returns without opening anything.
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
                        Text = tmptext.Txt,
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
           
            // Position is found by id; an id missing from Lessons gives -1, which Prev turns into
            // the last index and Next into 0. Prev from index 0 of four lessons gives -1, which
            // wraps to 3.
            long tmpid = this.ThisContent.Id;
            var ccc = Lessons.Where(x => x.Id == tmpid).FirstOrDefault();
            tmpid = Lessons.IndexOf(ccc);

            tmpid -= 1;
            if (tmpid <= -1)
            {
                tmpid = this.Lessons.Count - 1;
            }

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

            tmpid += 1;
            if (tmpid >= Lessons.Count)
            {
                tmpid = 0;
            }

            // Next from the last index reaches Count and wraps to the first lesson.
            ClsListAllDtl curr2 = this.Lessons[int.Parse(tmpid.ToString())];
            if (curr2 != null)
            {
                LoadThis2(curr2.Id);
            }
        }

        async void LoadThis2(long id)
        {
            wait = true;
            // The fetched lesson is assigned exactly as returned, and LoadThis reads it to build
            // text.
            ThisContent = await new ClsAllDtl().GetAllDbDtl(id);
            LoadThis(id);
            // LoadThis is async void and not awaited, so this line runs once LoadThis reaches its
            // first await, before text is rebuilt.
            wait = false;
        }


        async void LoadThis(long id)
        {

            NextTapCommand = new Command(NextCommand);
            PrevTapCommand = new Command(PrevCommand);
            SearchAndShowWordCommand = new Command(SearchAndShowWord);

            wait = true;
            OnPropertyChanged("wait");
            // The one-tick delay lets the busy row show before the HTML is composed.
            await Task.Delay(1);
            text = Css1.GetAllBootStrap(false) + ClsUtil.SetFontSizeAndTheme(ThisContent.TxtHtml, false);
            OnPropertyChanged("text");

            wait = false;

        }


        public bool wait
        {
            get => _wait;
            set
            {
                _wait = value;
                // Busy uses a 40-unit indicator row, idle uses 1.
                if (_wait == true)
                { GridRowIdicatorSize = 40; }
                else
                { GridRowIdicatorSize = 1; }
                OnPropertyChanged("wait");
            }
        }


        public int GridRowIdicatorSize { get => _GridRowIdicatorSize; set { _GridRowIdicatorSize = value; OnPropertyChanged("GridRowIdicatorSize"); } }

        /// <summary>
        /// This setter notifies on its own, so assigning text updates the view; the extra notice in
        /// LoadThis repeats it.
        /// </summary>
        public string text { get => _text; set { _text = value; OnPropertyChanged("text"); } }

        public ClsAllDtl ThisContent { get => _thiscontent; set { _thiscontent = value; } }

    }
}
