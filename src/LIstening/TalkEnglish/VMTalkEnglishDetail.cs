/*
 * Drives a detail page that shows one item as HTML. Building it with an id fetches that item over
 * HTTP and rewrites its decoded content into text. Prev and Next step through ListPages, wrapping
 * at either end, and reload the neighbouring item. _CurrentId links the two: every successful load
 * sets it, and stepping uses it to find the current position in ListPages.
 */
using Newtonsoft.Json;

using System;
using System.Collections.Generic;
using System.Linq;

using ZalvaZo.Portable.Utility;
using ZalvaZo.Portable.FetchBusiness;
using ZalvaZo.Portable.CommonClass;
using ZalvaZo.Portable.UIModels;

namespace ZalvaZo.Portable.Listening.TalkEnglish
{
    class VMTalkEnglishDetail : VmBaseClass
    {

        private int _GridRowIdicatorSize = 1;
        private ClsTalkEnglishDetailDtl _thiscontent;
        private string _mp3Component = "";
        public List<ClsTalkEnglishDetail> ListPages { get; set; }
        /// <summary>
        /// Taken from the fetched item rather than the requested id, and left unchanged when a
        /// fetch returns null.
        /// </summary>
        public int  _CurrentId ;
        public ICss Css1 { get; }

        string _text = string.Empty;
        bool _wait;
        /// <summary>
        /// Also resizes GridRowIdicatorSize to 40 while loading and to 1 otherwise.
        /// </summary>
        public bool wait
        {
            get { return _wait; }
            set
            {
                _wait = value;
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
            set
            {
                _GridRowIdicatorSize = value;
                OnPropertyChanged("GridRowIdicatorSize");
            }
        }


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
            get { return _text; }
            set
            {
                _text = value;
                OnPropertyChanged("text");
            }
        }
        string _mp3 = "";
        public string mp3
        {
            get { return _mp3; }
            set
            {
                _mp3 = value;
                OnPropertyChanged("mp3");
            }
        }


        public ClsTalkEnglishDetailDtl ThisContent
        {
            set
            {
                _thiscontent = value;
            }
            get
            {
                return _thiscontent;
            }
        }
        public VMTalkEnglishDetail()
        {

        }


        public VMTalkEnglishDetail(int id)
        {
            Css1= ServiceHelper.GetService<ICss>();
            _CurrentId = id;
            LoadThis(id);
        }

        /// <summary>
        /// The caller must assign ListPages first. An id that is not in the list gives IndexOf -1,
        /// which becomes -2 and wraps to the last item; index 0 also wraps to the last item.
        /// </summary>
        public void Prev()
        {
            int i = _CurrentId;
            ClsTalkEnglishDetail itm = ListPages.Where(x => x.Id == _CurrentId).FirstOrDefault();
            i = ListPages.IndexOf(itm);
            i--;
            if (i <= -1)
            {
                i = ListPages.Count - 1;
            }
            ClsTalkEnglishDetail NextItem = ListPages[i];
            if (NextItem != null)
            {
                LoadThis(NextItem.Id);
            }
        }

        /// <summary>
        /// Index Count-1 wraps to 0; an id that is not in the list gives -1 + 1 = 0, so the first
        /// item loads.
        /// </summary>
        public void Next()
        {
            int i = _CurrentId;
            ClsTalkEnglishDetail itm = ListPages.Where(x => x.Id == _CurrentId).FirstOrDefault();
            i = ListPages.IndexOf(itm);

            i++;
            if (i >= ListPages.Count)
            {
                i = 0;
            }

            ClsTalkEnglishDetail NextItem = ListPages[i];
              
            if (NextItem != null)
            {
                LoadThis(NextItem.Id);
            }
        }

        /// <summary>
        /// Because this is async void, callers do not wait for it. With the default NextPrev, id 12
        /// requests TalkEnglishMainAuth/findthis/12.
        /// </summary>
        private async void LoadThis(int id,string NextPrev="findthis")
        {
            wait = true;
            var fhc = new ClsHttpCallA<ClsTalkEnglishDetailDtl>();
            await System.Threading.Tasks.Task.Run(async () =>
            {


                ThisContent = await fhc.CallHttp("TalkEnglishMainAuth/" + NextPrev+"/" + id.ToString(), "", "", "");



            });
            // The ThisContent setter raises no notification, so the change is announced here.
            OnPropertyChanged("ThisContent");
            if (ThisContent == null) { wait = false; return; }
                                                                             
            _CurrentId = ThisContent.Id;

            var bootstrap = Css1.GetAllBootStrap(true);
            var source = ClsUtil.SetFontSizeAndTheme(EncDec.Decrypt2E(ThisContent.MyContent), false);

            source = bootstrap + source.Replace("href=\"#\"","href=\"\"");
            // The replacements are case-sensitive and only match uppercase <A. Both this line and
            // the colour line below insert directly after <A, so the style attribute ends up first
            // in each tag.
            source = source.Replace("<A", "<A @onclick:preventDefault=\"true\"@onclick:stopPropagation=\"true\"");
            // Removes a stray quote directly before <A or directly after </A>.
            source = source.Replace("\"<A", "<A").Replace("</A>\"", "</A>");
            source = source.Replace("<A", "<A style=\"color:blue\"");
            // Matches both <H1> and </H1>, so every H1 becomes an H3.
            source = source.Replace("H1>", "H3>");

            // Turns each JavaScript:SetURL(' call into a playmyaudio2 call and puts a fixed audio
            // address in front of its original argument.
            text = source.Replace("JavaScript:SetURL('", "JavaScript:playmyaudio2('https://www.talkenglish.com/audio871/audiote1");
            text = text + "<br><br><br>" + ClsUtil.MakeMp3View("", "");
            mp3 = "";
            wait = false;

        }

    }  
}
