/*
 * Internal lesson record for speaking practice, visible only inside its assembly. Setting Dialogue
 * runs the value through EncDec.Decrypt2E, keeps that in Dialogue and builds GContent from it with
 * MakeContent. MakeContent joins Bootstrap stylesheet text from ICss, a two-partner image and
 * audio grid, and the dialogue. The grid reads the image and channel properties at that moment, so
 * they need values before Dialogue is set.
 */
using System;

namespace ZalvaZo.Portable.Speaking.EnglishSpeakingPractice
{
    class ClsESPLesson : ZalvaZo.Portable.Utility.GeneralDetail
    {
        private int _id;
        public int id { get { return _id; } set { _id = value; GId = value; } }
        public string First { get; set; }
        public string Second { get; set; }
        public string ChannelAll { get; set; }
        public string ChannelA { get; set; }
        public string ChannelB { get; set; }
        public string Category { get; set; }
        public string SubCategory { get; set; }
        
        private string _Title; 
        public string Title { get { return _Title; } set { _Title = value; GTitle = value; } }
        private string _Dialogue;
        /// <summary>
        /// Each assignment rebuilds GContent, so assigning Dialogue again is how changes to First,
        /// Second or the channels reach it.
        /// </summary>
        public string Dialogue { get { return _Dialogue; } set { _Dialogue = CommonClass.EncDec.Decrypt2E(value); GContent = MakeContent(_Dialogue); } }

        private string _image;
        public string Image { get { return _image; } set { _image = value; GImageTitle = _image; } }

        private string MakeContent(string dialogue1)
        {
            string cssz = ServiceHelper.GetService<CommonClass.ICss>().GetAllBootStrap(true);
            // For example, "A: Hi\nB: Hello" becomes "A: Hi<br>B: Hello".
            string dialogue = dialogue1.Replace("\n", "<br>");
            string img1 = ChannelAll;
            string img2 = First;
            string mp3a = ChannelA;
            string img3 = Second;
            string mp3b = ChannelB;
            // The left image (First) plays ChannelA, and its link reads "Speak to B". The right
            // image (Second) plays ChannelB, and its link reads "Speak to A". {0} is ChannelAll.
            // Braces other than these placeholders must be doubled for string.Format.
            string textyz = @"<div class=""container-fluid"">" +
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
            var mp32 = string.Format(textyz, img1, img2, mp3a, img3, mp3b);
            // Three trailing breaks follow the dialogue.
            return cssz + mp32 + dialogue + "<br><br><br>";
        }
    }
}
