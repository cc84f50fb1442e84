/*
 * Backs the detail page of one business conversation lesson. The id constructor resolves ICss,
 * records the id and starts LoadThis, which fetches the lesson from "SkeslBccAuth/findthis/{id}".
 * LoadThis turns the lesson's dialogue into HTML with partner images, audio links and a player,
 * stores it in text, and keeps wait set while it works. Prev and Next step through Lessons with
 * wrap-around and reload the same way. LoadThis is not awaited, so the constructor returns before
 * any content arrives.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Mail;
using System.Security.AccessControl;
using System.Threading.Tasks;
using ZalvaZo.Portable.CommonClass;
using ZalvaZo.Portable.FetchBusiness;
using ZalvaZo.Portable.Utility;
using static System.Net.WebRequestMethods;
namespace ZalvaZo.Portable.Speaking.SkeslBusinessConversationCourse
{
    internal class VMBCDetail : UIModels.VmBaseClass
    {
        /// <summary>
        /// Replaced by the id of each loaded record, so Prev and Next move from the lesson actually
        /// shown.
        /// </summary>
        public int _CurrentId;
        public List<ClsSkeslBC> Lessons { get; set; } 
        private int _GridRowIdicatorSize = 1;
        public ICss Css1 { get; }
        private bool _wait;
        /// <summary>
        /// Setting wait to true grows the indicator row to 40, and false shrinks it to 1; both
        /// values raise change notices.
        /// </summary>
        public bool wait { get { return _wait; } set { _wait = value; if (_wait) { GridRowIdicatorSize = 40; } else { GridRowIdicatorSize = 1; } OnPropertyChanged("wait"); } }
        public int GridRowIdicatorSize { get { return _GridRowIdicatorSize; }
            set { _GridRowIdicatorSize = value; OnPropertyChanged("GridRowIdicatorSize"); } }

        private string _mp3Component;
        public string mp3Component { get { return _mp3Component; } set { _mp3Component = value; OnPropertyChanged("mp3Component"); } }
        private string _text = string.Empty;
        public string text { get { return _text; } set { _text = value; OnPropertyChanged("text"); } }
        private string _mp3;
        public string mp3 { get { return _mp3; } set { _mp3 = value; OnPropertyChanged("mp3"); } }
        private ClsSkeslBC _thiscontent;
        public ClsSkeslBC ThisContent
        { get { return _thiscontent; } set { _thiscontent = value; } }
        /// <summary>
        /// Assigns neither Css1 nor an id, while LoadThis reads Css1.
        /// </summary>
        public VMBCDetail() { }
        public VMBCDetail(int id)
        {
            Css1 = ServiceHelper.GetService<ICss>();
            _CurrentId = id;
            LoadThis(id);
        }
        /// <summary>
        /// Lessons must be assigned first. With 3 lessons and the current one at index 0, the index
        /// becomes -1 and wraps to 2. An id not in the list gives -1, then -2, which also selects
        /// the last item. An empty list gives index -1, and the indexer throws.
        /// </summary>
        public void Prev()
        {
            int i = _CurrentId;
            var itm = Lessons.Where(x => x.id == _CurrentId).FirstOrDefault();
            i = Lessons.IndexOf(itm);
            i-= 1;
            if (i <= -1)
            {
                i = (Lessons.Count - 1);
            }
            var newitem = Lessons[i];
            if (newitem != null) LoadThis(newitem.id);
        }
        /// <summary>
        /// With 3 lessons, index 2 goes to 3 and wraps to 0. An id not found gives -1 + 1 = 0, the
        /// first item. An empty list still reaches Lessons[0] and throws.
        /// </summary>
        public void Next()
        {
            int i = _CurrentId;
            var itm = Lessons.Where(x => x.id == _CurrentId).FirstOrDefault();
            i = Lessons.IndexOf(itm);
            i += 1;
            if (i >= Lessons.Count)
            {
                i = 0;
            }
            var newitem = Lessons[i];
            if (newitem != null) LoadThis(newitem.id);
        }
        /// <summary>
        /// NextPrev becomes the middle path segment of the request. Because the method is async
        /// void, its exceptions go to the synchronization context rather than to a caller.
        /// </summary>
        async void LoadThis(int id, string NextPrev = "findthis")
        {
            wait = true;
            var httpcall = new ClsHttpCallA<ClsSkeslBC>();
            // The call runs on the thread pool; ThisContent is set there, and the change notice is
            // raised after the await.
            await Task.Run(async () =>
            {
                ThisContent = await httpcall.CallHttp("SkeslBccAuth/" + NextPrev + "/" + id.ToString(), "", "", "");
            });
            OnPropertyChanged("ThisContent");
            // A null result only clears wait; text and _CurrentId still describe the previous
            // lesson.
            if (ThisContent == null) { wait = false; return; }
            _CurrentId = ThisContent.id;
            string css = Css1.GetAllBootStrap(true);
            var newDialog = EncDec.Decrypt2E(ThisContent.Dialogue);
            // Paths are built from the raw fields with "/" between base and name, not through
            // ClsSkeslBC.image.
            var img1 = ClsUtil.PathForPictures +"/"+ ThisContent.ChannelAll;
            var img2 = ClsUtil.PathForPictures+"/"+ ThisContent.First;
            var mp3a = ClsUtil.PathForPictures+"/"+ ThisContent.ChannelA;
            var img3 = ClsUtil.PathForPictures+"/"+ ThisContent.Second;
            var mp3b = ClsUtil.PathForPictures+"/"+ ThisContent.ChannelB;

            string mp31 = @"<div class=""container-fluid"">" +
@"		<div class=""row"">" +
@"			<div class=""col-12"">" +
@"				<a @onclick:preventDefault=""true"" @onclick:stopPropagation=""true"" class=""mx-auto d-block text-center"" style=""padding:10px; color:blue""" +
@"onclick=""JavaScript:playmyaudio2('{0}');return false;"" href=""#"">Listen to The Conversation </a>" +
@"				<br />" +
@"			</div>" +
@"		</div>" +
@"		<div class=""row"">" +
@"			<div class=""col-6"">" +
@"				<img src=""{1}"" onclick=""playmyaudio2('{2}')"" alt=""conversation partner A"" class=""img-fluid mx-auto d-block"" />" +
@"				<br />" +
@"				<a href="""" @onclick:preventDefault=""true"" @onclick:stopPropagation=""true"" class=""mx-auto d-block text-center"" style=""padding:10px; color:blue"" onclick=""JavaScript:playmyaudio2('{2}');return false;""> Speak to B </a>" +
@"			</div>" +
@"			<div class=""col-6"">" +
@"				<img src=""{3}"" onclick=""playmyaudio2('{4}')"" alt=""conversation partner B"" class=""img-fluid mx-auto d-block"" />" +
@"				<br />" +
@"				<a href="""" @onclick:preventDefault=""true"" @onclick:stopPropagation=""true"" class=""mx-auto d-block text-center"" style=""padding:10px;color:blue"" onclick=""JavaScript:playmyaudio2('{4}');return false;""> Speak to A </a>" +
@"			</div>" +
@"			<br />" +
@"		</div>" +
@"		</div>" +
@"	";
            var mp32=string.Format(mp31, img1, img2, mp3a, img3, mp3b);
            // Only the dialogue before the first "<input" is kept; a dialogue with none is kept
            // whole.
            int inputAt = newDialog.IndexOf("<input");
            // Every "28px" in the kept part becomes "45px", so "font-size:28px" turns into
            // "font-size:45px".
            text = css + mp32 +"<br>"+ newDialog.Substring(0, inputAt < 0 ? newDialog.Length : inputAt).Replace("28px", "45px");
            // The player for ChannelA goes after three breaks, and the whole page then passes
            // through SetFontSizeAndTheme.
            text = ClsUtil.SetFontSizeAndTheme(text + "<br><br><br>" + (ClsUtil.MakeMp3View(ThisContent.ChannelA, "")), false);
            mp3 = "";

            wait = false;
        }
    }
}
