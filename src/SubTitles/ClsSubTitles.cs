/*
 * Turns transcript markup, in which each sentence is a sen element whose bounds attribute holds
 * start and end seconds, into numbered subtitle cues, and turns SRT text into WEBVTT.
 * ConvertNonSubtitleToSrtSubtitle returns the cues as plain text, while the "non" branch of
 * ConverttoBase64 runs the same scan behind a WEBVTT header and encodes the result. The "srt"
 * branch hands the text to MakeSubtitleForSrt, which first collects ClsTimeText entries and then
 * writes them as cues. ConvertStrToWebVTT only adds a header and swaps commas before encoding.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using ZalvaZo.Portable.Utility;

namespace ZalvaZo.Portable.SubTitles
{
    public static class ClsSubTitles
    {

        /// <summary>
        /// Walks the markup left to right, one sen element per pass, and appends a cue numbered
        /// from 1 for each; input with no marker gives an empty string.
        /// </summary>
        public static string ConvertNonSubtitleToSrtSubtitle(this string thistxt)
        {


            string str = "";
            int cueNumber = 1;
            if (string.IsNullOrEmpty(thistxt)) return "";

            // Unescapes backslash-quote pairs, so markup that arrives escaped inside a quoted
            // string still shows the quoted bounds attribute the search needs.
            string res = thistxt.Replace("\\\"", "\"");
            int lastindex = 0;
            while (true)
            {
                var firstindex = res.IndexOf("sen bounds=\"", lastindex) + "sen bounds=\"".Length;

                // IndexOf gives -1 when no marker is left, and -1 plus the marker's 12 characters
                // is 11, so this ends the loop; a marker at index 0 gives 12 and is kept.
                if (firstindex <= 11) break;

                // The attribute runs to the next quote, so chunk is like "75.25,78.5"; f[0] is the
                // start and f[1] the end.
                var lastIndex = res.IndexOf("\"", firstindex);
                var chunk = res.Substring(firstindex, lastIndex - firstindex);

                string[] f = chunk.Split(new string[] { "," }, StringSplitOptions.None);

                // The bounds hold seconds with a period, read so whatever the phone's culture. For
                // example, 75.25 seconds becomes 00:01:15.250.
                var timefrom = TimeSpan.FromSeconds(Convert.ToDouble(f[0], CultureInfo.InvariantCulture));
                string timeStartforJson = string.Format("{0:D2}:{1:D2}:{2:D2}.{3:D3}", timefrom.Hours, timefrom.Minutes, timefrom.Seconds, timefrom.Milliseconds);

                var timeTo = TimeSpan.FromSeconds(Convert.ToDouble(f[1], CultureInfo.InvariantCulture));
                string timeEndforJson = string.Format("{0:D2}:{1:D2}:{2:D2}.{3:D3}", timeTo.Hours, timeTo.Minutes, timeTo.Seconds, timeTo.Milliseconds);


                // Steps back over the marker and one more character to the opening "<" of the sen
                // tag, so tx spans the whole element up to and including "</sen>". With no
                // "</sen>" after the marker, the length turns negative and Substring throws.
                var OB = firstindex - "sen bounds=\"".Length - 1;
                var tx = res.Substring(OB, res.IndexOf("</sen>", firstindex) + "</sen>".Length - OB);
                // Removes every tag and every entity such as &amp;, leaving only the spoken text.
                tx = Regex.Replace(tx, "<.*?>|&.*?;", string.Empty);


                // Each cue is a blank line, its number, the "start --> end" line, the text and
                // another blank line.
                str += Environment.NewLine + cueNumber.ToString() + Environment.NewLine
                     + timeStartforJson + " --> " + timeEndforJson + Environment.NewLine
                     + tx + Environment.NewLine + Environment.NewLine;

                // The next search starts at the closing quote of this bounds attribute, so
                // elements are taken in document order.
                lastindex = lastIndex;
                cueNumber++;

            }

            return str;



        }
        /// <summary>
        /// Puts the WEBVTT header and a blank line in front and swaps every comma for a period, so
        /// SRT times like 00:00:01,500 become 00:00:01.500. Commas in the cue text change too.
        /// </summary>
        public static string ConvertStrToWebVTT(this string thistxt)
        {



            // Null or empty input returns an empty string rather than an encoded header.
            if (string.IsNullOrEmpty(thistxt)) return "";


            string str = "WEBVTT" + Environment.NewLine + Environment.NewLine + thistxt.Replace(",", ".");


            // The result is the UTF-8 bytes in Base64, not the WEBVTT text itself.
            str = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(str));

            return str;

        }
        /// <summary>
        /// SubtitleType picks the parser: "non" (the default) scans sen markup, "srt" reads SRT
        /// blocks, and any other value leaves str empty, which encodes to an empty string. The
        /// "srt" branch has no null check of its own, so a null text reaches MakeSubtitleForSrt.
        /// </summary>
        public static string ConverttoBase64(this string thistxt, string SubtitleType = "non")
        {

            string str = "";
            int cueNumber = 1;
            switch (SubtitleType)
            {
                case "non":
                    if (string.IsNullOrEmpty(thistxt)) return "";

                    string res = thistxt.Replace("\\\"", "\"");
                    int lastindex = 0;
                    // One newline here plus the newline that opens every cue leaves the blank line
                    // WEBVTT needs after its header.
                    str = "WEBVTT" + Environment.NewLine;

                    while (true)
                    {
                        var firstindex = res.IndexOf("sen bounds=\"", lastindex) + "sen bounds=\"".Length;

                        if (firstindex <= 11) break;

                        var lastIndex = res.IndexOf("\"", firstindex);
                        var chunk = res.Substring(firstindex, lastIndex - firstindex);

                        string[] f = chunk.Split(new string[] { "," }, StringSplitOptions.None);

                        var timefrom = TimeSpan.FromSeconds(Convert.ToDouble(f[0], CultureInfo.InvariantCulture));
                        string timeStartforJson = string.Format("{0:D2}:{1:D2}:{2:D2}.{3:D3}", timefrom.Hours, timefrom.Minutes, timefrom.Seconds, timefrom.Milliseconds);

                        var timeTo = TimeSpan.FromSeconds(Convert.ToDouble(f[1], CultureInfo.InvariantCulture));
                        string timeEndforJson = string.Format("{0:D2}:{1:D2}:{2:D2}.{3:D3}", timeTo.Hours, timeTo.Minutes, timeTo.Seconds, timeTo.Milliseconds);


                        var OB = firstindex - "sen bounds=\"".Length - 1;
                        var tx = res.Substring(OB, res.IndexOf("</sen>", firstindex) + "</sen>".Length - OB);
                        tx = Regex.Replace(tx, "<.*?>|&.*?;", string.Empty);


                        str += Environment.NewLine + cueNumber.ToString() + Environment.NewLine
                             + timeStartforJson + " --> " + timeEndforJson + Environment.NewLine
                             + tx + Environment.NewLine + Environment.NewLine;

                        lastindex = lastIndex;
                        cueNumber++;

                    }
                    break; // End Of Scope

                case "srt":
                    {
                        str = MakeSubtitleForSrt(thistxt);
                        break;  // End Of Scope
                    }
                default:
                    break;
            }

            return System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(str));


        }
        /// <summary>
        /// Parses SRT blocks into timed text, then writes WEBVTT cues; lines may end in "\r\n" or
        /// "\n".
        /// </summary>
        static string MakeSubtitleForSrt(string from)
        {
            string vtt = "";



            List<ClsTimeText> lstTimeTxt = new List<ClsTimeText>();
            // Empty entries are kept because a blank line is what ends a cue's text.
            string[] lines = from.Split(new[] { "\r\n", "\n" }, StringSplitOptions.None);
            int cueNumber = 0;
            int i = 0;
            // The do-while runs the body once before testing; an empty string still splits into
            // one empty line, so lines[0] exists.
            do
            {
                // Any line with "-->" is read as a timing line; index lines and stray text fall to
                // the else branch and are passed over.
                if (lines[i].Contains("-->"))
                {
                    // Commas become periods so "00:00:01,500 --> 00:00:04,000" parses as 1.5 and 4
                    // seconds; the spaces around the arrow stay on each half and TimeSpan.Parse
                    // accepts them.
                    string[] vs = lines[i].Replace(",", ".").Split(new string[] { "-->" }, StringSplitOptions.RemoveEmptyEntries);
                    double currenttime = TimeSpan.Parse(vs[0]).TotalSeconds;
                    double totime = TimeSpan.Parse(vs[1]).TotalSeconds;
                    i++;
                    string txt = "";

                    // Cues are numbered by counting timing lines, not taken from the SRT's own
                    // index lines.
                    cueNumber++;
                    // Text lines are joined until a blank line or the end, each followed by a
                    // space, so "Hello" and "world" become "Hello world ".
                    while (i < lines.Length && !string.IsNullOrEmpty(lines[i]))
                    {
                        txt += lines[i] + " ";
                        i++;
                    }


                    ClsTimeText cTime = new ClsTimeText();
                    cTime.IdLink = cueNumber;
                    cTime.FromTime = currenttime;
                    cTime.Totime = totime;
                    // A negative start is clamped to zero.
                    if (cTime.FromTime < 0) cTime.FromTime = 0;

                    cTime.Txt = txt;
                    lstTimeTxt.Add(cTime);




                }
                else
                {
                    i++;
                }


            } while (i < lines.Length); ;

            cueNumber = 1;
            vtt = "WEBVTT" + Environment.NewLine;
            foreach (var v in lstTimeTxt)
            {
                cueNumber = v.IdLink;
                // Cues whose text is only whitespace are left out, but they keep their number, so
                // the output can go 1, 3.
                if (!string.IsNullOrEmpty(v.Txt.Trim()))
                {
                    var ts1 = TimeSpan.FromSeconds(Convert.ToDouble(v.FromTime)); string ss1 = string.Format("{0:D2}:{1:D2}:{2:D2}.{3:D3}", ts1.Hours, ts1.Minutes, ts1.Seconds, ts1.Milliseconds);
                    ts1 = TimeSpan.FromSeconds(Convert.ToDouble(v.Totime)); string ss2 = string.Format("{0:D2}:{1:D2}:{2:D2}.{3:D3}", ts1.Hours, ts1.Minutes, ts1.Seconds, ts1.Milliseconds);

                    vtt += Environment.NewLine
                         + cueNumber.ToString().Trim() + Environment.NewLine
                         + ss1 + " --> " + ss2 + Environment.NewLine
                         + v.Txt + Environment.NewLine + Environment.NewLine;

                    cueNumber++;
                }
            }


            return vtt;
        }



    }
}
