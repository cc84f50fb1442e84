/*
 * Drives a detail page that shows one Practical English Usage lesson as HTML. It is built with a
 * starting id and the lesson list handed over by the list page. LoadThis fetches the lesson using
 * that list item's main value, puts the CSS service's stylesheet in front of the themed
 * description, and publishes the result as text. Next and Prev move around the same list in a loop
 * and reload. The wait flag resizes the busy-indicator row while a fetch is in progress.
 */
using System;
using Microsoft.Maui;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Layouts;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using ZalvaZo.Portable.CommonClass;
using ZalvaZo.Portable.FetchBusiness;
using ZalvaZo.Portable.GeneralDictionary;
using ZalvaZo.Portable.UIModels;
using ZalvaZo.Portable.Utility;

namespace ZalvaZo.Portable.Grammar.PracticalEnglishUsage
{
    class VmPracticalEnglishUsageDtl : VmBaseClass
    {
        
        /// <summary>
        /// Height of the busy-indicator row: 1 when idle and 40 while loading, as set by the wait
        /// setter.
        /// </summary>
        private int _GridRowIdicatorSize = 1;
        private string _text1 = string.Empty;
        public string ApiDetail;
        private PracticalEnglish _thiscontent;
        /// <summary>
        /// Id of the lesson on screen. It changes only after a fetch succeeds, so Next and Prev
        /// step from the last lesson that actually loaded.
        /// </summary>
        public int _CurrentId;
        public List<PracticalEnglishRelatedWord>? Lessons { get; set; }
        public bool AudioEnabled { get; set; } = true;
        public ICss Css1 { get; }
        public ICommand NextTapCommand { get; set; }
        public ICommand PrevTapCommand { get; set; }
        public ICommand DicClick1 { get; set; }
        private void DicClickCommand()
        {
            ClsUtil.ShowDic("", false);
        }
        private void NextCommand()
        {
            Next();
        }
        private void PrevCommand()
        {
            Prev();
        }
        private bool _wait;
        /// <summary>
        /// The setter resizes the indicator row before announcing wait, so bindings on
        /// GridRowIdicatorSize update in the same step.
        /// </summary>
        public bool wait
        {
            get { return _wait; }
            set { _wait = value;
                if (_wait)
                {
                    GridRowIdicatorSize = 40;
                }
                else
                {
                    GridRowIdicatorSize = 1;
                }
                OnPropertyChanged("wait");
            }
        }
        public int GridRowIdicatorSize
        {
            get { return _GridRowIdicatorSize; }
            set { _GridRowIdicatorSize = value;
                OnPropertyChanged("GridRowIdicatorSize");
            }
        }
        private string _mp3Component;

        public string mp3Component
        {
            get { return _mp3Component; }
            set
            {
                _mp3Component = value;
                OnPropertyChanged("mp3Component");
            }
        }
        public string text
        {
            get { return _text1; }
            set { _text1 = value;
                OnPropertyChanged("text");
            }
        }
        private string _mp3;

        public string mp3
        {
            get { return _mp3; }
            set { _mp3 = value;
                OnPropertyChanged("mp3");
            }
        }
        /// <summary>
        /// The setter raises no change notification; LoadThis raises "ThisContent" itself after
        /// each fetch.
        /// </summary>
        public PracticalEnglish ThisContent
        {
            get { return _thiscontent; }
            set { _thiscontent = value; }
        }
        public VmPracticalEnglishUsageDtl() 
        {
            
        }
        /// <summary>
        /// Css1 must be assigned before LoadThis, which uses it once the fetch returns. LoadThis is
        /// async void, so the constructor returns before the content arrives.
        /// </summary>
        public VmPracticalEnglishUsageDtl(int id, List<PracticalEnglishRelatedWord> _lesson )
        {
            this.Css1 = ServiceHelper.GetService<ICss>();
            Lessons = _lesson;
            _CurrentId = id;
            LoadThis(id, "findthis");
        }
        /// <summary>
        /// Finds the current lesson's position by id and steps back one, wrapping from the first to
        /// the last. For example, with 5 lessons at index 0 the index becomes -1 and wraps to 4. If
        /// the id is not in the list, IndexOf gives -1, the step gives -2, and that also wraps to
        /// the last lesson.
        /// </summary>
        public void Prev()
        {
            var UCurrentId = _CurrentId;
            var ListWord = Lessons.Where(x => x.id == _CurrentId).FirstOrDefault();
            UCurrentId = Lessons.IndexOf(ListWord);
            UCurrentId--;
            if (UCurrentId <= -1)
            {
                UCurrentId = Lessons.Count - 1;
            }
            var ListWord2 = Lessons[UCurrentId];
            if (ListWord2 != null)
            {
                LoadThis(ListWord2.id, "findthis");
            }

        }
        /// <summary>
        /// Mirrors Prev going forward: index 4 of 5 becomes 5 and wraps to 0. An id that is not in
        /// the list gives -1, which steps to 0, the first lesson.
        /// </summary>
        public void Next()
        {
            var UCurrentId = _CurrentId;
            var ListWord = Lessons.Where(x => x.id == _CurrentId).FirstOrDefault();
            UCurrentId = Lessons.IndexOf(ListWord);
            UCurrentId++;
            if (UCurrentId >= Lessons.Count)
            {
                UCurrentId = 0;
            }
            var ListWord2 = Lessons[UCurrentId];
            if (ListWord2 != null)
            {
                LoadThis(ListWord2.id, "findthis");
            }
        }
        private async void LoadThis(int id, string NextPrev = "findthis")
        {
            this.ApiDetail = "PracticalEnglishUsageAuth/findthis/";
            // The commands are assigned on each load rather than in the constructor, so they exist
            // only once the first load has started.
            NextTapCommand = new Command(NextCommand);
            PrevTapCommand = new Command(PrevCommand);
            DicClick1 = new Command(DicClickCommand);
            wait = true;
            var t1 = new ClsHttpCallA<PracticalEnglish>();
            // The request path uses the lesson's main value, not its id, appended after
            // "findthis/".
            var model = Lessons.Where(e => e.id == id).FirstOrDefault();
            await Task.Run(async () =>
            {
                ThisContent = await t1.CallHttp(ApiDetail + model.main, "");
            });
            OnPropertyChanged("ThisContent");
            // On a null reply, only the busy state is cleared. _CurrentId stays on the previous
            // lesson even though the null ThisContent has already been announced.
            if (ThisContent == null)
            {
                wait = false;
                return;
            }
            _CurrentId = id;
            var ccc = Css1.GetAllBootStrap(true);
            var ccc2= ClsUtil.SetFontSizeAndTheme(ThisContent.description, false);

            // The page HTML is the stylesheet string followed by the themed description. The
            // trailing breaks leave space below the content.
            text = ccc +ccc2+ "<br><br><br>";
            wait = false;
        }



    }



}
