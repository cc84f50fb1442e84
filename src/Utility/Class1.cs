/*
 * Turns subtitle text into an HTML fragment that plays an audio or video file and highlights the
 * subtitle line that matches the current playback position. ClsSub2 handles audio and takes three
 * input styles chosen by a string key: SRT, bracketed-timestamp text that is first rewritten as
 * SRT, or markup with sen bounds elements. ClsSubVideoSrt handles video from SRT only. Each parser
 * clears and refills a list of ClsTimeText cues, builds clickable spans, and stores JavaScript
 * if-blocks in IfJump. The page builder splices IfJump into a polling script, so the parser must
 * run first.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace ZalvaZo.Portable.Utility
{
    class SubtitleUtilities
    {
    }

    public class ClsSub2
    {
        public string AudioName { get; set; }
        public string AudioStr { get; set; }
        /// <summary>
        /// Cue list shared by the parse methods below; each of them clears it before refilling, so
        /// it only ever holds the cues from the most recent parse.
        /// </summary>
        public List<ClsTimeText> LstTimeTxt { get; set; }


        public string MyAudioController { get; set; }
        public string MyAudioId { get; set; }
        /// <summary>
        /// JavaScript if-blocks, one per cue, written by the parse methods and read by MakeAll when
        /// it assembles the polling script.
        /// </summary>
        public string IfJump { get; set; }
        public string Forjavatxt { get; set; }
        public string TxtHtml { get; set; }

        /// <summary>
        /// The player id is written into the audio tag and into both script lookups, so all three
        /// must agree; it defaults to "myVideo".
        /// </summary>
        public ClsSub2(string _AudioName, string _AudioStr,string _MyAudioId="myVideo")
        {
            this.AudioName = _AudioName;
            this.AudioStr = _AudioStr;
            this.MyAudioId =_MyAudioId;
            LstTimeTxt = new List<ClsTimeText>();
        }

        public ClsSub2()
        {
            LstTimeTxt = new List<ClsTimeText>();
        }
        /// <summary>
        /// SkippedLine sets how many lines above the highlighted one are scrolled into view. Keys
        /// other than "non", "srt" and "left" yield an empty text body, and IfJump keeps whatever
        /// the previous parse left in it.
        /// </summary>
        public string MakeAll(string SubtitleType = "non",int SkippedLine=1)
        {
            



             this.MyAudioController = @"<audio  class=""fixed-bottom"" style=""margin:auto;display:block;width:98%""  class=""myaudioclass"" controls="""" id=""" + this.MyAudioId + @""" controlsList=""nodownload"" autoplay>"
                            + Environment.NewLine +
                          @"<source src=""" + this.AudioName + @""" type=""audio/mpeg"">" + Environment.NewLine +
                        @"</audio>"
                        ;


            // This must run before TxtHtml is built, because the parser fills IfJump, which the
            // script below embeds; moving it later would splice in an empty or stale IfJump.
            Forjavatxt = ConverrtForJava(AudioStr, SubtitleType,SkippedLine);

            // playfrom(seconds) seeks the player and resumes it, and each subtitle span calls it
            // on click. MyFunction first runs after 600 ms. While the player is paused it only
            // reschedules itself every 1000 ms and highlights nothing.
            TxtHtml = "<script type=\"text/javascript\">" + Environment.NewLine +
                "function playfrom(thislocation)" + Environment.NewLine +
                "{\r\n                        " +
                        @"var vid = document.getElementById(""" + this.MyAudioId + @""");" + Environment.NewLine +
                        "vid.currentTime = thislocation;" + Environment.NewLine +
                        "vid.play();" + Environment.NewLine +
                "}"+Environment.NewLine 

                +"var MyInterval=setTimeout(MyFunction,600);function MyFunction(){\r\n                "+
                @"var vid = document.getElementById(""" + this.MyAudioId + @""");//var vid = document.getElementById(""myVideo"");" +
                "\r\n                if (vid.paused)\r\n                   {\r\n\t\t\t\t    " +

                            "MyInterval=setTimeout(MyFunction,1000);" +@"
                    return;
                   }


                ";
                // While the player is playing, every MyClass span is reset to normal weight and
                // then each IfJump block is tested. Because the blocks are independent ifs,
                // overlapping cues are all bolded, and the last matching block decides the scroll
                // target. The poll then repeats every 600 ms.
                TxtHtml = TxtHtml +@"var aColl = document.getElementsByClassName('MyClass');
                for (var i = 0, len = aColl.length; i < len; i++)
                {
                    aColl[i].style[""font-weight""] = ""normal"";}" 
                    + Environment.NewLine 
                    + IfJump + Environment.NewLine
            + "MyInterval=setTimeout(MyFunction,600);"+Environment.NewLine+"}"+ Environment.NewLine+@"</script>" + Environment.NewLine;

            // The body holds the player first, then the subtitle spans produced by the parser.
            TxtHtml = TxtHtml + Environment.NewLine + @"<body>" + Environment.NewLine +
                this.MyAudioController + Environment.NewLine +
                this.Forjavatxt + Environment.NewLine +
                "</body>";

            return TxtHtml;
        }
        /// <summary>
        /// "left" is a two-stage path: the bracketed text is rewritten as SRT, then parsed as SRT
        /// with SkippedLine forced to 0, so each line scrolls itself into view.
        /// </summary>
        private string ConverrtForJava(string from, string SubtitleType,int SkippedLine)
        {
            var forhmtl = "";

            switch (SubtitleType)
            {
                case "non":
                    forhmtl = MakeSubtitleForNon(from,SkippedLine);
                    break;

                case "srt":
                    forhmtl = MakeSubtitleForSrt(from,SkippedLine);
                    break;
                case "left":
                    forhmtl = MakeSubtitleLeftForSrt(from,SkippedLine);
                    forhmtl = MakeSubtitleForSrt(forhmtl,0);
                    break;
                default:
                    break;
            }

            return forhmtl;
        }

        /// <summary>
        /// Splits the text on "[" so that each piece reads "time]text". Each piece with non-empty
        /// text becomes one SRT cue, numbered by its piece position, so skipped pieces leave gaps
        /// in the numbering. Example: "[01:02.50]Hi[01:05.00]Yo" gives a first cue timed
        /// "00:01:02.50,005 --&gt; 00:01:05.00,000" with text "Hi".
        /// </summary>
        String MakeSubtitleLeftForSrt(String from, int skippedLine)
        {
            StringBuilder sb_new_srt = new StringBuilder();
            String[] should_differ = from.Split(new string[] { "[" }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < should_differ.Length; i++)
            {
                int indx = should_differ[i].IndexOf("]");
                if (indx >= 0 && should_differ[i].Substring(indx + 1).Trim() != "")
                {
                    sb_new_srt.Append((i + 1).ToString().Trim() + Environment.NewLine);
                    sb_new_srt.Append("00:" + should_differ[i].Substring(0, indx) + ",005");
                    if (i + 1 < should_differ.Length)
                    {
                        // The end time is cut from the following piece at this piece's bracket
                        // offset.
                        sb_new_srt.Append(" --> " + "00:" + should_differ[i + 1].Substring(0, indx) + ",000" + Environment.NewLine);
                    }
                    else
                        sb_new_srt.Append(" --> " + "23:00:00" + ",000" + Environment.NewLine);
                    sb_new_srt.Append(should_differ[i].Substring(indx + 1).Trim() + Environment.NewLine);
                    sb_new_srt.Append(Environment.NewLine);
                }
            }
            // Strips only these four tags; any other markup passes through to the SRT text.
            return sb_new_srt.ToString().Replace("<strong>", "").Replace("</strong>", "").Replace("<p>", "").Replace("</p>", "");

        }
        /// <summary>
        /// Builds the cue list only, with no HTML. Each window is widened by 0.7 s before and 0.9 s
        /// after. Example: "00:00:00,500 --&gt; 00:00:02,000" gives FromTime -0.2, clamped to 0,
        /// and Totime 2.9.
        /// </summary>
        public List<ClsTimeText> MakeLstTimeForSrt(string from)
        {
            this.LstTimeTxt.Clear();
            string[] txtsLine = from.Split(new[] { "\r\n", "\n" }, StringSplitOptions.None);
            var id = 0; var j = 0;
            string txt1 = "";
            do {
                try
                {
                    if (txtsLine[j].Contains("-->"))
                    {
                        // The comma is swapped for a dot so that TimeSpan.Parse reads the
                        // milliseconds as a fraction of a second; the split yields the start and
                        // end parts.
                        string[] TimeArray = txtsLine[j].Replace(",", ".").Split(new[] { "-->" }, StringSplitOptions.RemoveEmptyEntries);
                        
                        var fromtime = TimeSpan.Parse(TimeArray[0]).TotalSeconds;
                        var totime = TimeSpan.Parse(TimeArray[1]).TotalSeconds;

                        j++;
                        txt1 = "";
                        id++;
                        // Text lines are joined with spaces until the next blank line or the end
                        // of input, so a multi-line cue becomes one string.
                        while (j < txtsLine.Length && !string.IsNullOrEmpty(txtsLine[j]))
                        {
                            txt1 = txt1 + txtsLine[j] + " ";
                            j++;
                        }

                        var nextClsTimeText = new ClsTimeText();

                        nextClsTimeText.IdLink = id;
                        nextClsTimeText.FromTime = fromtime-0.7;
                        nextClsTimeText.Totime = totime+0.9;

                        if (nextClsTimeText.FromTime < 0)
                            nextClsTimeText.FromTime = 0;
                        

                        nextClsTimeText.Txt = txt1;
                        LstTimeTxt.Add(nextClsTimeText);
                    }
                    else
                        j++;
                    if (j >= txtsLine.Length)
                        break;

                }
                catch (Exception e)
                {

                    break;
                }


            }
            while (true);

            return LstTimeTxt;


        }

        /// <summary>
        /// Parses SRT into cues and, in one pass, builds the span HTML and the IfJump blocks. Span
        /// ids carry the running cue number, so block N bolds span N. The method also serves as the
        /// second stage of the "left" path.
        /// </summary>
        public string MakeSubtitleForSrt(string from, int SkippedLine)
        {

            var returnOutput = "";

            this.LstTimeTxt.Clear();
            
            //Parsing the SRT file sentences and times:
            string[] txtsLine = from.Split(new[] { "\r\n", "\n" }, StringSplitOptions.None);
            var id = 0; var j = 0;
            IfJump = "";
            StringBuilder forReturnOutput = new StringBuilder();
            StringBuilder forifJump = new StringBuilder();
            string txt1 = "";

            do
            {
                try
                {
                    if (txtsLine[j].Contains("-->"))
                    {
                        string[] TimeArray = txtsLine[j].Replace(",", ".").Split(new[] { "-->" }, StringSplitOptions.RemoveEmptyEntries);

                        var fromtime = TimeSpan.Parse(TimeArray[0]).TotalSeconds;
                        var totime = TimeSpan.Parse(TimeArray[1]).TotalSeconds;

                        j++;
                        txt1 = "";
                        id++;
                        // There is no bounds check before the first text line is read. If a timing
                        // line is the last input line, the lookup throws, the catch ends parsing,
                        // and that cue is not added.
                        while (!string.IsNullOrEmpty(txtsLine[j]) && txtsLine[j] != "\r" && txtsLine[j] != "\n\r")
                        {
                            txt1 = txt1 + txtsLine[j] +" " ;                            
                            j++;
                            if (j >= txtsLine.Length)
                                break;
                        }

                        var nextClsTimeText = new ClsTimeText();

                        nextClsTimeText.IdLink = id;
                        nextClsTimeText.FromTime = fromtime;
                        nextClsTimeText.Totime = totime;

                        if (nextClsTimeText.FromTime < 0)
                            nextClsTimeText.FromTime = 0;
                       
                        nextClsTimeText.Txt = txt1;
                        LstTimeTxt.Add(nextClsTimeText);

                        // The scroll target lies SkippedLine spans above the current one, which
                        // keeps some earlier text visible. Example: SkippedLine 1 with id 5
                        // scrolls to span 4; with id 1 the result is 0, which falls back to span
                        // 1.
                        var id_to_this = id - SkippedLine;
                        if (id_to_this < 1)
                            id_to_this = id;
                        //Making Output:
                        forReturnOutput.Append("<span id='jump_to_this_location" + id.ToString().Trim() + "' style=\"font-weight: normal;\" class='MyClass' onclick=\"playfrom(" + nextClsTimeText.FromTime.ToString(CultureInfo.InvariantCulture).Trim() + "); \" >");
                        forReturnOutput.Append(nextClsTimeText.Txt);
                        forReturnOutput.Append("</span><br/><br/>");
                       forifJump.Append(Environment.NewLine + 
                            " if (vid.currentTime >=" + nextClsTimeText.FromTime.ToString(CultureInfo.InvariantCulture).Trim() + " && vid.currentTime <= " + nextClsTimeText.Totime.ToString(CultureInfo.InvariantCulture).Trim() + " )"
                            );
                            forifJump.Append(IfJump+
                            Environment.NewLine +
                            "{" +
                            "document.getElementById('jump_to_this_location" + id.ToString().Trim() + "').style.fontWeight = \"bold\";" +
                            Environment.NewLine +
                            "document.getElementById('jump_to_this_location" + id_to_this.ToString().Trim() + "').scrollIntoView();" +
                            "}"
                            );
                    }
                    else
                        j++;
                    if (j >= txtsLine.Length)
                        break;

                }
                catch (Exception b)
                {

                    break;
                }


            }
            while (true);


            // IfJump is replaced only here, after the loop, so MakeAll sees the complete set of
            // blocks.
            IfJump = forifJump.ToString();
            // The trailing breaks add blank space below the last line so that it can still scroll
            // into view above the fixed-bottom player.
            returnOutput = forReturnOutput.ToString()+ "</br></br></br></br></br></br></br></br>";
            return returnOutput;
        }

        /// <summary>
        /// Scans for sen bounds elements whose attribute holds "start,end" in seconds. Each element
        /// becomes one cue, one span and one IfJump block. Example: &lt;sen bounds="1.5,3.2"&gt;Hi
        /// &lt;b&gt;you&lt;/b&gt;&lt;/sen&gt; gives FromTime 1.5, Totime 3.2 and the text "Hi you".
        /// </summary>
        public string MakeSubtitleForNon(string from, int SkippedLine)
        {
            string txt = "";
            int a, b, c, e = 0;
            string strx = "";

            int curPos = 0;
            int id = 1;

            this.LstTimeTxt.Clear();
            IfJump = "";

            while (true)
            {
                a = from.IndexOf("sen bounds=\"", curPos) + "sen bounds=\"".Length;

                // IndexOf returns -1 when there is no further match, and adding the 12-character
                // marker length then gives 11. Any result above 11 therefore means a match was
                // found, and 11 ends the loop.
                if (a > 11)
                {
                    b = from.IndexOf("\"", a);
                    string[] components = from.Substring(a, b - a).Split(new[] { "," }, StringSplitOptions.None);
                    var fromtime = TimeSpan.FromSeconds(Convert.ToDouble(components[0], CultureInfo.InvariantCulture)).TotalSeconds;
                    var totime = TimeSpan.FromSeconds(Convert.ToDouble(components[1], CultureInfo.InvariantCulture)).TotalSeconds;

                    // Steps back over the marker and one more character, to the "<" that opens the
                    // element, so the whole element through "</sen>" is captured.
                    c = (a - "sen bounds=\"".Length) - 1;
                    e = from.IndexOf("</sen>", a) + "</sen>".Length;
                    strx = from.Substring(c, e - c);

                    // Drops every tag and every entity such as &amp; entirely, leaving only plain
                    // text.
                    string cleanedsen_bounds = Regex.Replace(strx, "<.*?>|&.*?;", string.Empty);

                    var id_to_this = id - SkippedLine;
                    if (id_to_this < 1)
                        id_to_this = id;
                    txt = txt +
                        this.MakeJumpButt(fromtime.ToString().Trim()) +
                        "<span id='jump_to_this_location" + id.ToString().Trim() + "' style=\"font-weight: normal;\" class='MyClass' onclick=\"playfrom(" + fromtime.ToString(CultureInfo.InvariantCulture).Trim() + "); \" >" +
                        cleanedsen_bounds +
                        "</span><br/><br/>"
                        ;
                    this.LstTimeTxt.Add(new ClsTimeText { FromTime = fromtime, Totime = totime, IdLink = id, Txt = cleanedsen_bounds });

                    IfJump = IfJump + Environment.NewLine +
                            " if (vid.currentTime >=" + fromtime.ToString(CultureInfo.InvariantCulture).Trim() + " && vid.currentTime <= " + totime.ToString(CultureInfo.InvariantCulture).Trim() + " )"
                            ;
                    IfJump = IfJump + Environment.NewLine +
                        "{" +
                        "document.getElementById('jump_to_this_location" + id.ToString().Trim() + "').style.fontWeight = \"bold\";" +
                        Environment.NewLine+ "document.getElementById('jump_to_this_location" + id_to_this.ToString().Trim() + "').scrollIntoView();" +
                        "}"
                        ;
                    // The next search starts at the closing quote of this bounds attribute, so
                    // each element is visited once and in document order.
                    curPos = b;
                    id++;

                }
                else
                    break;

            }//end of While

            return txt;

        }

        private string MakeJumpButt(string TothisTime)
        {
            return "";
        }

    }

    /// <summary>
    /// Video counterpart of ClsSub2 for SRT input. It has no constructor arguments, so VideoSrt,
    /// VideoName and MyVideoId must be assigned before MakeAllVideo is called.
    /// </summary>
    public class ClsSubVideoSrt
    {
        public string VideoName { get; set; }
        public string VideoSrt { get; set; }
        public List<ClsTimeText> LstTimeTxt { get; set; }


        public string MyVideoController { get; set; }
        public string MyVideoId { get; set; }
        public string IfJump { get; set; }
        public string Forjavatxt { get; set; }
        public string TxtHtml { get; set; }

        public ClsSubVideoSrt()
        {
            LstTimeTxt = new List<ClsTimeText>();
        }

        /// <summary>
        /// The steps run in a fixed order: parse the SRT into LstTimeTxt, then build the spans and
        /// IfJump from that list, then build the script that embeds IfJump.
        /// </summary>
        public string MakeAllVideo()
        {
            this.ConvertThisSrtSubtitleForMe(this.VideoSrt);

            Forjavatxt = MakeIfStatement();

            MyVideoController = @"<video  class=""fixed-bottom"" style=""margin:auto;display:block;width:98%;height:50%""  class=""myaudioclass"" controls="""" id=""" + this.MyVideoId + @""" controlsList=""nodownload"" autoplay>"
                            + Environment.NewLine +
                          @"<source src=""" + this.VideoName + @""" type=""video/mp4"">" + Environment.NewLine +
                        @"</video>"
                        ;


            // Unlike the audio page, playfrom pauses before seeking, and the poll runs every 1000
            // ms.
            TxtHtml = "<script type=\"text/javascript\">" + Environment.NewLine +
                "function playfrom(thislocation)" + Environment.NewLine +
                "{\r\n                        " +
                        @"var vid = document.getElementById(""" + this.MyVideoId + @""");vid.pause();" + Environment.NewLine +
                        "vid.currentTime = thislocation;" + Environment.NewLine +
                        "vid.play();" + Environment.NewLine +
                "}" + Environment.NewLine

                + "var MyInterval=setTimeout(MyFunction,1000);" + "function MyFunction(){\r\n                " +
                @"var vid = document.getElementById(""" + this.MyVideoId + @""");//var vid = document.getElementById(""myVideo"");" +
                "\r\n                if (vid.paused)\r\n                   {\r\n\t\t\t\t    " +

                            "MyInterval=setTimeout(MyFunction,1000);" + @"
                    return;
                   }


                ";
                TxtHtml = TxtHtml +@"var aColl = document.getElementsByClassName('MyClass');
                for (var i = 0, len = aColl.length; i < len; i++)
                {
                    aColl[i].style[""font-weight""] = ""normal"";}"
                    + Environment.NewLine
                    + IfJump + Environment.NewLine
            + "MyInterval=setTimeout(MyFunction,1000);" + Environment.NewLine + "}" + Environment.NewLine + @"</script>" + Environment.NewLine;

            TxtHtml = TxtHtml + Environment.NewLine + @"<body>" + Environment.NewLine +
                this.MyVideoController + Environment.NewLine +
                this.Forjavatxt + Environment.NewLine +
                "</body>";

            // The working fields are cleared after the page is built. A second call needs VideoSrt
            // assigned again; otherwise the empty input yields no cues and a page with no subtitle
            // text.
            Forjavatxt = "";
            VideoSrt = "";
            IfJump = "";
            MyVideoController = "";

            return TxtHtml;
        }


        /// <summary>
        /// Always scrolls to the span one above the current one. Cues whose text is blank produce
        /// neither a span nor an IfJump block.
        /// </summary>
        private string MakeIfStatement()
        {
            var returnThis = "";
            IfJump = "";

            int id = 0;

            foreach (ClsTimeText nextitem in this.LstTimeTxt)
            {
                id = nextitem.IdLink;
                var id_to_this = id - 1;
                if (id_to_this < 1)
                    id_to_this = id;
                if (!string.IsNullOrEmpty(nextitem.Txt.Trim()))
                {

                    returnThis = returnThis +
                        this.MakeJumpButt(nextitem.FromTime.ToString().Trim()) +
                        "<span id='jump_to_this_location" + id.ToString().Trim() + "' style=\"font-weight: normal;\" class='MyClass' onclick=\"playfrom(" + nextitem.FromTime.ToString(CultureInfo.InvariantCulture).Trim() + "); \" >" +
                        nextitem.Txt +
                        "</span><br/><br/>"
                        ;
                    IfJump = IfJump + Environment.NewLine +
                            " if (vid.currentTime >=" + nextitem.FromTime.ToString(CultureInfo.InvariantCulture).Trim() + " && vid.currentTime <= " + nextitem.Totime.ToString(CultureInfo.InvariantCulture).Trim() + " )"
                            ;
                    IfJump = IfJump + Environment.NewLine +
                        "{" +
                        "document.getElementById('jump_to_this_location" + id.ToString().Trim() + "').style.fontWeight = \"bold\";" +
                        Environment.NewLine + "document.getElementById('jump_to_this_location" + id_to_this.ToString().Trim() + "').scrollIntoView();" +
                        "}"
                        ;
                    id++;
                }

            }

            return returnThis + "</br></br></br></br></br></br></br></br>";
        }
        private string MakeJumpButt(string TothisTime)
        {
            return "";
        }
        /// <summary>
        /// Same SRT parsing rules as MakeSubtitleForSrt, without any time offsets. There is no
        /// try/catch, so a malformed timing line throws out to MakeAllVideo's caller. Split always
        /// returns at least one element, so reading the first line is in range even for empty
        /// input.
        /// </summary>
        private string ConvertThisSrtSubtitleForMe(string from1)
        {
            var txt = "";

            this.LstTimeTxt.Clear();

            //Parsing the SRT file sentences and times:
            string[] txtsLine = from1.Split(new[] { "\r\n", "\n" }, StringSplitOptions.None);

            var id = 0; var j = 0;

            do {
                if (txtsLine[j].Contains("-->"))
                {
                    string[] TimeArray = txtsLine[j].Replace(",", ".").Split(new[] { "-->" }, StringSplitOptions.RemoveEmptyEntries);

                    var fromtime = TimeSpan.Parse(TimeArray[0]).TotalSeconds;
                    var totime = TimeSpan.Parse(TimeArray[1]).TotalSeconds;

                    j++;
                    string txt1 = "";
                    id++;
                    while (j < txtsLine.Length && !string.IsNullOrEmpty(txtsLine[j]) && txtsLine[j] != "\r" && txtsLine[j] != "\n\r")
                    {
                        txt1 = txt1 + txtsLine[j] + " ";
                        j++;
                    }

                    var nextClsTimeText = new ClsTimeText();

                    nextClsTimeText.IdLink = id;
                    nextClsTimeText.FromTime = fromtime;
                    nextClsTimeText.Totime = totime;

                    if (nextClsTimeText.FromTime < 0)
                        nextClsTimeText.FromTime = 0;

                    nextClsTimeText.Txt = txt1;
                    LstTimeTxt.Add(nextClsTimeText);
                }
                else
                    j++;
            }
            while (j < txtsLine.Length);

            return txt;
        }
    }

    /// <summary>
    /// One subtitle cue. FromTime and Totime are in seconds, and IdLink is the number appended to
    /// "jump_to_this_location" to form its span's element id.
    /// </summary>
    public class ClsTimeText
    {
        public int IdLink { get; set; }
        public double FromTime { get; set; }
        public double Totime { get; set; }
        public string Txt { get; set; }

        public ClsTimeText()
        {
        }

    }
}
