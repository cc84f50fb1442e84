/*
 * Static helpers shared across the app: builders that wrap HTML fragments with theme styling and
 * media players, navigation and alert shortcuts, a translation request, and the login and
 * word-search requests sent through the app's HTTP wrappers. Theme state lives in static fields
 * (MyDarkMode, MyThemeId, MyFontSize, LineHeight). ChangeTheme sets the first two, and the
 * SetFontSizeAndTheme family reads MyDarkMode, so the theme chosen earlier decides how later HTML
 * is styled. Login state is kept in LogIn.ClsLoginedUser: LoginMe writes it, and GetToken and
 * IsLogined read it. LoginMe also saves credentials and device identifiers to SecureStorage.
 * Several UI helpers go through Application.Current.MainPage or Shell.Current and catch and
 * discard exceptions.
 */
using System;
using System.Linq;

using System.Threading.Tasks;
using Newtonsoft.Json;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Net.Http;

using System.Net.Security;

using Microsoft.Maui.Storage;
using Microsoft.Maui;
using Microsoft.Maui.Devices;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Networking;

using ZalvaZo.Portable.GeneralDictionary;

using System.Diagnostics;

using System.Web;
using Microsoft.Maui.Devices.Sensors;

namespace ZalvaZo.Portable.Utility
{
    public static class ClsUtil
    {

        /// <summary>
        /// HTML fragment with a leading line break, shown to users who are not logged in;
        /// ShoulLoggingMessage below is the shorter variant, with two breaks.
        /// </summary>
        public static string NotLoginnedMEssage = "<br/>You Should Register And Login For Watching This Content";
        /// <summary>
        /// Key for EncryptMessage and DecryptMessage. A new GUID is made when the class is first
        /// initialised, so text encrypted in one process run can't be decrypted with this key after
        /// a restart.
        /// </summary>
        public static string msgkey = Guid.NewGuid().ToString();

        public static string ShoulLoggingMessage = " <br/><br/> You Should Login For Using This Section";

        public static String PathForPictures = "http://braredor.example//";

        public static string VersionMobile = "3.31";

        /// <summary>
        /// Base address that Translate puts in front of its query path, so it has to end with a
        /// slash.
        /// </summary>
        public static string TranslateAddress = "https://translate.googleapis.com/";

        /// <summary>
        /// EncryptMessage and DecryptMessage both hand msgkey to EncDec, so they round-trip only
        /// within one process lifetime.
        /// </summary>
        public static String EncryptMessage(string ThisMessage)
        {
            return CommonClass.EncDec.Encrypt2(msgkey, ThisMessage);
        }


        public static String DecryptMessage(string ThisMessage)
        {
            return CommonClass.EncDec.Decrypt2(msgkey, ThisMessage);
        }


        /// <summary>
        /// Returns the text between the first occurrence of _1 and the next _2 after it. For
        /// betw("a[b]c", "[", "]"): _1pos = 1, and _2pos = IndexOf("]", 2) = 3, so the result is
        /// Substring(2, 3 - 1 - 1 = 1) = "b".
        /// </summary>
        public static string betw(string thisstring, string _1, string _2)
        {
            string strReturn = "";
            int _1pos = thisstring.IndexOf(_1);
            // The end marker is searched only after the start marker, so an end marker that comes
            // earlier in the text is ignored.
            int _2pos = _1pos < 0 ? -1 : thisstring.IndexOf(_2, _1pos + _1.Length);
            // When the start marker is missing or no end marker follows it, _2pos is -1, the test
            // fails and the empty string is returned.
            if (_1pos >= 0 && _2pos > 0)
            {
                strReturn = thisstring.Substring(_1pos + _1.Length, _2pos - _1pos - _1.Length);
            }
            return (strReturn);

        }



        /// <summary>
        /// Null becomes empty. The property names font-size:, background: and color: are cut out,
        /// which leaves their values behind as invalid declarations, so inline styles stop
        /// overriding the body style that SetFontSizeAndTheme adds. &lt;?xml turns into an unknown
        /// &lt;nooo tag.
        /// </summary>
        public static String RemoveTags(string ThisHtml)
        {

            if (String.IsNullOrEmpty(ThisHtml))
            {
                ThisHtml = "";
            }

            ThisHtml = ThisHtml.Replace("font-size:", "");
            ThisHtml = ThisHtml.Replace("background:", "");
            ThisHtml = ThisHtml.Replace("color:", "");
            ThisHtml = ThisHtml.Replace("?xml", "nooo");
            ThisHtml = ThisHtml.Replace("color=\"black\"", "");

            return ThisHtml;

        }

        /// <summary>
        /// Cleans the HTML with RemoveTags and then gives it a body style built from MyFontSize,
        /// LineHeight, the colour pair and side margins. The result always ends with trailing
        /// padding.
        /// </summary>
        public static String SetFontSizeAndTheme(string ThisHtml, bool DarkMode = false)
        {

            ThisHtml = RemoveTags(ThisHtml);
            var Forecolor = "background-color:white;color:black;";
            // The single | evaluates both operands, and either the global MyDarkMode or the
            // DarkMode argument switches to white text on black; the other builders below test
            // dark mode the same way.
            if (ClsUtil.MyDarkMode | DarkMode)
            {
                Forecolor = "background-color:black;color:white; ";
            }

            // With the defaults in light mode this yields
            // 19;background-color:white;color:black;line-height:150%;margin-left:
            // 10px;margin-right: 10px;  "> which closes the style attribute and the tag after the
            // font-size: prefix added below. MyFontSize goes in as a bare number.
            var MyThemeColor = ClsUtil.MyFontSize + ";" + Forecolor + "line-height:" + ClsUtil.LineHeight + ";" + "margin-left: 10px;margin-right: 10px;  \">";

            // Only a bare <body> tag matches. Input with no body tag, or with a body tag that
            // already has attributes, is wrapped whole in a new styled body.
            if (ThisHtml.IndexOf("<body>") < 0)
            {

                ThisHtml = "<body style= \"font-size:" + MyThemeColor + ThisHtml + "</body>";

            }
            else
            {
                ThisHtml = ThisHtml.Replace("<body>", "<body style= \"font-size:" + MyThemeColor);
            }
            // Four trailing line breaks leave space under the content; every SetFontSizeAndTheme
            // variant appends this same padding.
            return ThisHtml + "</br> </br> </br> </br>";

        }

        /// <summary>
        /// In dark mode, the listed named text colours are rewritten to white (darkslateblue to
        /// blue) and the content is wrapped in a black body. In light mode only the padding is
        /// added. No font size or line height is applied here.
        /// </summary>
        public static String SetFontSizeAndThemeForOxford(string ThisHtml, bool DarkMode = false)
        {

            if (ClsUtil.MyDarkMode | DarkMode)
            {

                ThisHtml = ThisHtml.Replace("color:darkgray", "color:white");
                ThisHtml = ThisHtml.Replace("color:lightgray", "color:white");
                ThisHtml = ThisHtml.Replace("color:darkslategray", "color:white");
                ThisHtml = ThisHtml.Replace("color:darkslateblue", "color:blue");
                ThisHtml = ThisHtml.Replace("color:dimgray", "color:white");


                ThisHtml = "<body style= \"background-color:black;color:white;\">" + ThisHtml + "</body>";
            }

            return ThisHtml + "</br> </br> </br> </br>";

        }


        /// <summary>
        /// Dark mode swaps only the exact declarations background:#fff; and color:#333333;, so the
        /// same colours written any other way are left alone.
        /// </summary>
        public static String SetFontSizeAndThemeForLongman(string ThisHtml, bool DarkMode = false)
        {

            if (ClsUtil.MyDarkMode | DarkMode)
            {

                ThisHtml = ThisHtml.Replace("background:#fff;", "background:black;");
                ThisHtml = ThisHtml.Replace("color:#333333;", "color:#fff;");
            }

            return ThisHtml + "</br> </br> </br> </br>";

        }



        /// <summary>
        /// Dark mode wraps the content in a body with a black background but leaves the text colour
        /// unchanged.
        /// </summary>
        public static String SetFontSizeAndThemeForBootStrap(string ThisHtml, bool DarkMode = false)
        {


            if (ClsUtil.MyDarkMode | DarkMode)
            {
                ThisHtml = "<body style=\"background-color:black;\"> " + ThisHtml + "</body>";
            }
            return ThisHtml + "</br> </br> </br> </br>";

        }



        /// <summary>
        /// Dark mode wraps the content in a black body with white text; light mode adds only the
        /// padding.
        /// </summary>
        public static String SetFontSizeAndThemeFor4000Reading(string ThisHtml, bool DarkMode = false)
        {


            if (ClsUtil.MyDarkMode | DarkMode)
            {
                ThisHtml = "<body style=\"background-color:black;color:white;\"> " + ThisHtml + "</body>";
            }
            return ThisHtml + "</br> </br> </br> </br>";

        }


        /// <summary>
        /// Builds a viewport meta tag that allows pinch zoom from scale 1 up to 5, with MinScale as
        /// the starting scale; for example, MinScale 2 gives initial-scale=2. With withhead set,
        /// the tag is surrounded by head and style tags.
        /// </summary>
        public static String ZoomHtml(double MinScale = 1D, Boolean withhead = false)
        {
            string o = "";

            if (withhead)
            {
                o += "<head> <style>";
            }
            o += "<meta name='viewport' content='width=device-width, initial-scale=" + MinScale + ", maximum-scale=5.0, minimum-scale=1.0, user-scalable=yes'>";
            if (withhead)
            {
                o += "</head> </style>";
            }
            return o;
        }



        /// <summary>
        /// Returns a CSS body rule for white text on black, followed by thistext. Without withhead
        /// the rule comes back as bare text in front of thistext.
        /// </summary>
        public static String DarkMode(string thistext = " ", Boolean withhead = false)
        {
            string o = "";

            if (withhead)
            {
                o += "<head> <style>";
            }
            o += "body{background-color: black;color: white;}";
            if (withhead)
            {
                o += "</head> </style>";
            }

            o += thistext;



            return o;
        }








        /// <summary>
        /// Builds an audio player fixed to the bottom at 98% width, with download left out of its
        /// control list. A null or empty file gives an empty src.
        /// </summary>
        public static String MakeMp3View(string ThisMp3, string Tcaption = "")
        {

            if (String.IsNullOrEmpty(ThisMp3))
            {
                ThisMp3 = "";
            }
            string s = "";
            s = $"<audio src=\"{ThisMp3}\"  class=\"fixed-bottom\" style=\"margin:auto;display:block;width:98%\" controls=\"controls\" class=\"myaudioclass\" id=\"myAudio2\" controlsList=\"nodownload\"  preload=\"auto\">";
            // Tcaption has to be base64 text already, since it goes as-is into a data: URI for an
            // English subtitle track.
            if (!String.IsNullOrEmpty(Tcaption))
            {
                s += "<track id=\"myAudio2Track\" default kind=\"subtitles\" srclang=\"en\" src=\"data:text/txt;base64," + Tcaption + "\">";
            }
            s += "</audio>";


            return s;

        }





        /// <summary>
        /// Same shape as MakeMp3View but builds a video element at 85% height that autoplays with
        /// preload none. It keeps the myAudio2 id, so script that looks up that id finds either
        /// player.
        /// </summary>
        public static String MakeVideoViewCaption(string ThisMp3, string Tcaption = "")
        {
            if (String.IsNullOrEmpty(ThisMp3))
            {
                ThisMp3 = "";
            }
            string s = "";
            s = $"<video src=\"{ThisMp3}\"  class=\"fixed-bottom\" style=\"margin:auto;display:block;width:98%;height:85%\" "
                + " controls=\"controls\" class=\"myaudioclass\" id=\"myAudio2\" controlsList=\"nodownload\"  autoplay preload=\"none\">";
            if (!String.IsNullOrEmpty(Tcaption))
            {
                s += "<track id=\"myAudio2Track\" default kind=\"subtitles\" srclang=\"en\" src=\"data:text/txt;base64," + Tcaption + "\">";
            }
            s += "</video>";





            return s;

        }


        /// <summary>
        /// Returns a whole HTML page whose script plays only the stretch from FromTime to ToTime,
        /// in seconds. On load it seeks to FromTime and plays, and any timeupdate at or past ToTime
        /// jumps back to FromTime, so the clip loops. With 10 and 25, seconds 10 to 25 repeat.
        /// </summary>
        public static String MakeVideoViewFromTo(string ThisMp3, double FromTime, double ToTime)
        {
            if (String.IsNullOrEmpty(ThisMp3))
            {
                ThisMp3 = "";
            }
            // The script's braces are doubled because the string is interpolated; a single brace
            // there would be read as a placeholder.
            string s = $"<html>\r\n<body onload=\"myFunction()\">" +
                $"\r\n<h1> aaa</h1>\r\n<video src=\"{ThisMp3}\"  class=\"fixed-bottom\" style=\"margin:auto;display:block;width:98%;height:85%\" controls=\"controls\" class=\"myaudioclass\" id=\"mvid3\" controlsList=\"nodownload\"  >" +
                $"</video>\r\n\r\n\r\n" +
                $"<script>\r\nvar video = document.getElementById(\"mvid3\");\r\nvar startTime = {FromTime};\r\nvar endTime = {ToTime};\r\nvideo.addEventListener(\"timeupdate\", function() {{\r\nif (video.currentTime >= endTime) {{\r\nvideo.currentTime = startTime; \r\n}}\r\n}});\r\n\r\nfunction myFunction() {{\r\nvideo.currentTime = startTime; // start from 10 seconds\r\nvideo.play();" +
                $"\r\n\r\n}}" +
                $" \r\n</script>" +
                $"\r\n\r\n</body>\r\n</html>";



            return s;

        }






        /// <summary>
        /// Only spaces are percent-encoded in the source URL. This builder has no null guard, so
        /// ThisVideo must not be null.
        /// </summary>
        public static String MakeVideoView(string ThisVideo)
        {

            string s = @"<video  style=""margin:auto;display:block;width:99%;height:91%"" controls controlsList=""nodownload"" autoplay  >"

                        + @"<source src=""" + ThisVideo.Replace(" ", "%20") + @""" type=""video/mp4"" /></video>";
            return s;
        }




        /// <summary>
        /// Returns true only for NetworkAccess.Internet; any other access level, or an exception,
        /// gives false.
        /// </summary>
        public static bool MakeInternetConnection()
        {
            try
            {
                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {

                    if (Shell.Current != null)
                    {
                        // The alert isn't awaited, so false is returned at once, while the dialog
                        // may still be open.
                        Shell.Current.DisplayAlert("No Internet", "Your Internet Connection Faild!", "OK");
                    }
                    return false;
                }
                else
                {
                    return true;
                }
            }
            catch (Exception ex)
            {

                return false;
            }
        }









        /// <summary>
        /// Follows a dotted path of public property names by reflection; for example,
        /// "Address.City" reads obj.Address and then .City. It returns null as soon as an object
        /// along the path is null or a name isn't found.
        /// </summary>
        public static object GetPropValue(this object obj, string name)
        {
            foreach (string part in name.Split('.'))
            {
                if (obj == null) { return null; }

                PropertyInfo info = obj.GetType().GetProperty(part);
                if (info == null) { return null; }

                obj = info.GetValue(obj, null);
            }
            return obj;
        }

        public static T GetPropValue<T>(this object obj, string name)
        {
            // A path that can't be resolved and a property whose value is null both come back as
            // default(T), so for value types a missing property looks the same as 0 or false.
            object retval = GetPropValue(obj, name);
            if (retval == null) { return default(T); }


            // throws InvalidCastException if types are incompatible
            return (T)retval;
        }










        /// <summary>
        /// Empty or null input counts as valid, so an optional number field passes.
        /// </summary>
        public static bool ChkMobileNumber(this string ThisMobileNumbar)
        {

            if (String.IsNullOrEmpty(ThisMobileNumbar))
            {
                return true;
            }

            // Allows one of the listed country or trunk prefixes, or none, then requires 9
            // followed by exactly nine digits. A number with a leading 0 is therefore 11
            // characters; spaces or dashes make it fail.
            var regex = new Regex("^(?:0|98|\\+98|\\+980|0098|098|00980)?(9\\d{9})$");

            return regex.IsMatch(ThisMobileNumbar);

        }



        /// <summary>
        /// Posts the alert to the main thread and returns without waiting, so it can be called from
        /// any thread, but the caller can't tell when the dialog closes.
        /// </summary>
        public static void ShowMessageMe(String ThisText)

        {
            MainThread.BeginInvokeOnMainThread(async () =>
                {
                    await Application.Current.MainPage.DisplayAlert
            ("", ThisText, "ok");//
                });


        }


        /// <summary>
        /// Never returns null: a missing or empty token comes back as the empty string.
        /// </summary>
        public static string GetToken()
        {
            string rtn = "";
            if (!String.IsNullOrEmpty(LogIn.ClsLoginedUser.UserToken))
            {
                rtn = LogIn.ClsLoginedUser.UserToken;
            }
            return rtn;
        }
        /// <summary>
        /// Counts as logged in only when both the token and the user name are non-empty.
        /// </summary>
        public static bool IsLogined()
        {
            if (String.IsNullOrEmpty(GetToken()) || String.IsNullOrEmpty(LogIn.ClsLoginedUser.UserName))
            {
                return false;
            }
            else
            {
                return true;
            }
        }



        /// <summary>
        /// MyDarkMode is read by the SetFontSizeAndTheme builders; ChangeTheme writes MyDarkMode
        /// and MyThemeId.
        /// </summary>
        public static bool MyDarkMode = false;
        public static string MyThemeId = "1";
        public static double MyFontSize = 19;
        public static string LineHeight = "150%";

        /// <summary>
        /// Any id other than "1" or "2" is treated as "1". Because the method is async void,
        /// callers can't await it, and the write to storage may still be pending when it returns.
        /// If MergedDictionaries is null, nothing changes, not even the flags.
        /// </summary>
        public static async void ChangeTheme(String ThisTheme, Boolean PopToRoot = true)
        {

            if (ThisTheme != "1" && ThisTheme != "2")
            {
                ThisTheme = "1";
            }

            var mergedDictionaries = Application.Current.Resources.MergedDictionaries;
            if (mergedDictionaries != null)
            {

                // Clearing removes every merged dictionary, not only the previous theme, before
                // the chosen one is added.
                mergedDictionaries.Clear();

                if (ThisTheme == "1")
                {
                    MyDarkMode = false;
                    MyThemeId = "1";
                    mergedDictionaries.Add(new Themes.DefaultTheme());
                }
                else
                {
                    MyThemeId = "2";
                    mergedDictionaries.Add(new Themes.dark());
                    MyDarkMode = true;
                }

                // The chosen id is saved under the SecureStorage key theme.
                await SecureStorage.SetAsync("theme", ThisTheme.Trim());

            }
        }

        /// <summary>
        /// Sends English text to the translation endpoint with Persian as the target and parses the
        /// JSON-array reply by hand, without deserialising it. It returns an empty string on any
        /// failure.
        /// </summary>
        public static async Task<String> Translate(string sourceText)
        {
            // Line breaks and tabs are dropped, and straight and curly double quotes become
            // hyphens. The parsing below cuts on quote characters, and this keeps quotes from the
            // source text out of the reply.
            sourceText = sourceText.Replace("\n", "").Replace("\r", "").Replace("\t", "");
            sourceText = sourceText.Replace("\"", "-").Replace("“", "-");

            string translation = String.Empty;
            string result = "";
            try
            {
                var fromLanguage = "en";
                // sl=en and tl=fa set the language pair, dt=t asks for translated text, and the
                // source is URL-encoded into q.
                var url = String.Format(TranslateAddress + "translate_a/single?client=gtx&sl={0}&tl={1}&dt=t&q={2}", fromLanguage, "fa", HttpUtility.UrlEncode(sourceText));
                try
                {

                    using (var client = new HttpClient())
                    {
                        try
                        {
                            client.DefaultRequestHeaders.UserAgent.ParseAdd("Mozilla/5.0 (Windows NT 6.1) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/41.0.2228.0 Safari/537.36");

                            // Six-second limit. A timeout arrives as TaskCanceledException and
                            // leaves the result empty.
                            client.Timeout = TimeSpan.FromSeconds(6);
                           var response =await  client.GetAsync(url);
                            response.EnsureSuccessStatusCode();
                            result = await response.Content.ReadAsStringAsync();
                        }
                        catch (TaskCanceledException ex)
                        {
                            result = "";
                        }
                        catch (HttpRequestException httpEx)
                        {
                                result = "HTTP Error: " + httpEx.Message;
                            
                            result = "";

                        }
                      catch (Exception ex)
                        {
                            // Any other exception is rethrown to the outer catch, which also
                            // clears the result, so every request failure ends as an empty string.
                            throw;

                        }

                    }
                }
                catch (Exception ex)
                {

                    result = "";
                }
                if (!String.IsNullOrEmpty(result))
                {

                    // For a reply like [[["A","B",null]]], each piece split on ]]] gives the text
                    // between its first two quotes, here A, and the pieces are joined with nothing
                    // in between.
                    if (result.Contains("]]]"))
                    {
                        foreach (var item in result.Split(new string[] { "]]]" }, StringSplitOptions.None))
                        {
                            var index = item.IndexOf('"');
                            if (index != -1)
                            {
                                var value = item.IndexOf('"', index + 1);
                                if (value != -1)
                                {
                                    translation += item.Substring(index + 1, value - index - 1);
                                }
                            }

                        }

                    }
                    else
                    {
                        var aux = result;
                        // Otherwise the reply is cut before ,,"en" and its brackets are removed.
                        // For [[["A","B"]],,"en"] this leaves "A","B"; merging "," into one quote
                        // and splitting gives A and B, and every other token is taken, so the
                        // result is A.
                        var stopIndex = aux.IndexOf(String.Format(",,\"{0}\"", "en"));
                        if (stopIndex == -1)
                        {
                            var index = aux.IndexOf('"');
                            if (index != -1)
                            {
                                var value = aux.IndexOf('"', index + 1);
                                if (value != -1)
                                {
                                    translation = aux.Substring(index + 1, value - index - 1);
                                }
                            }
                        }
                        else
                        {
                            aux = aux.Substring(0, stopIndex);
                            aux = aux.Replace("],[", ",");
                            aux = aux.Replace("]", string.Empty);
                            aux = aux.Replace("[", string.Empty);
                            aux = aux.Replace("\",\"", "\"");

                            var split = aux.Split(new char[] { '"' }, StringSplitOptions.RemoveEmptyEntries);

                            for (var i = 0; i < split.Count(); i += 2)
                            {
                                var value = split[i];
                                if (value.StartsWith(",,"))
                                {
                                    // A token starting with ,, isn't a translated segment.
                                    // Stepping back one before the loop's += 2 moves to the very
                                    // next token, which realigns the stride.
                                    i--;
                                    continue;
                                }
                                translation = translation + value + "  ";
                            }
                        }
                    }

                    translation = translation.Trim();
                    translation = translation.Replace(" ?", "?");
                    translation = translation.Replace(" !", "!");
                    translation = translation.Replace(" ,", ",");
                    translation = translation.Replace(" .", ".");
                    translation = translation.Replace(" ;", ";");
                    translation = translation.Replace("\\u200c", " ");
                    translation = translation.Replace("en", "");
                }
            }
            catch (Exception ex)
            {

                translation = "";
            }
            return translation;
        }


        /// <summary>
        /// Opens the dictionary page, with thisword as its starting word if one is given, inside a
        /// NavigationPage pushed modally. IsModal is reset to true, and both branches push modally.
        /// Exceptions are swallowed.
        /// </summary>
        public static async Task ShowDic(String thisword = "", Boolean IsModal = true)
        {
            try
            {


                DicAll page = null;
                IsModal = true;
                if (thisword != "")
                {

                    page = new DicAll(thisword);
                }
                else
                {
                    page = new DicAll();
                }
                page.IsItModal = IsModal;

                NavigationPage nv = new NavigationPage(page);
                if (IsModal)
                {
                    await Application.Current.MainPage.Navigation.PushModalAsync(nv);
                }
                else
                {
                    await Application.Current.MainPage.Navigation.PushModalAsync(nv);

                }


                return;


            }
            catch (Exception ex)
            {

            }




        }

        /// <summary>
        /// Converts a date to Persian-calendar year/month/day text. Null gives "", and so does a
        /// date that PersianCalendar rejects, because the exception is caught.
        /// </summary>
        public static String DateToPersian(DateTime? date)
        {
            var shamsi = "";

            if (!date.HasValue)
            {
                return "";
            }
            System.Globalization.PersianCalendar sh = new System.Globalization.PersianCalendar();

            try
            {
                // Month and day aren't zero-padded; for example, the fifth day of the first month
                // prints as year/1/5.
                shamsi = sh.GetYear(date.Value) + "/" + sh.GetMonth(date.Value) + "/" + sh.GetDayOfMonth(date.Value);
            }
            catch (Exception ex)
            {
            }
            return shamsi;
        }

        /// <summary>
        /// First pops the main page's stack to its root, then picks a Shell tab by key; unknown
        /// keys change nothing. As an async void method, it returns to callers before navigation
        /// finishes.
        /// </summary>
        public static async void GoToMenu(String str, Boolean PopToRoot = true)
        {

            if (Application.Current.MainPage != null)
            {
                try
                {
                    await Application.Current.MainPage.Navigation.PopToRootAsync();
                }
                catch (Exception ex)
                {


                }

            }


            var sh = Shell.Current;

            if (sh == null)
            {
                return;
            }

            switch (str)
            {
                case "mainmenu":
                    // Tabs are reached by position in the Shell hierarchy, so reordering the Shell
                    // items changes which page each key opens, and a missing index throws inside
                    // this async void method.
                    sh.CurrentItem = sh.Items[0].Items[0];

                    break;
                case "login":
                    try
                    {
                        await Shell.Current.Navigation.PopToRootAsync();
                    }
                    catch (Exception ex)
                    {
                    }
                    sh.CurrentItem = sh.Items[0].Items[2].Items[0];
                    break;
                case "pay":
                    sh.CurrentItem = sh.Items[0].Items[5].Items[0];
                    break;


                case "NewVersion":

                    // NewVersion is the only key that pushes a modal page instead of switching
                    // tabs.
                    var page = new DownloadNewVersion.NewVersionDownload();

                    await Application.Current.MainPage.Navigation.PushModalAsync(page);

                    break;
                case "Leitner":
                    sh.CurrentItem = sh.Items[0].Items[3];
                    break;
                default:


                    break;

            }

        }






        /// <summary>
        /// Gathers device details from DeviceInfo along with the push-notification token and device
        /// id from the platform IDevice service, for LoginMe to save and send.
        /// </summary>
        public static async Task<LogIn.ClsLoginedUserDevice> GetUserDeviceInformation()
        {
            var rtn = new LogIn.ClsLoginedUserDevice()
            {
                Model = DeviceInfo.Model,
                Manufacturer = DeviceInfo.Manufacturer.ToString(),
                DeviceName = DeviceInfo.Name.ToString(),
                VersionString = DeviceInfo.VersionString.ToString(),
                Platform = DeviceInfo.Platform.ToString(),
                Idiom = DeviceInfo.Idiom.ToString(),
                DeviceType = DeviceInfo.DeviceType.ToString(),
                FCMToken = await ServiceHelper.GetService<IDevice>().GetPushNotificationToken(),
                AndroidId = ServiceHelper.GetService<IDevice>().GetDeviceID()
            };





            return rtn;


        }



        /// <summary>
        /// Sends the encrypted credentials; a non-empty token in the reply means success. On
        /// success it fills LogIn.ClsLoginedUser, saves credentials and device ids, posts the
        /// device info, shows any server notice, and then goes to the main menu. On failure it
        /// shows a message chosen by the error code.
        /// </summary>
        public static async Task<ClsGeneralReturn<LogIn.ClsUserToken>> LoginMe(String UserName, String Pass)
        {


            var _rtn = new ClsGeneralReturn<LogIn.ClsUserToken>();
            // When offline, the empty result is returned without calling the server;
            // MakeInternetConnection has already shown its alert.
            if (!ClsUtil.MakeInternetConnection())
            {
                return _rtn;
            }

            await Task.Delay(1);
            // The user name is trimmed and lower-cased and the password only trimmed; each is then
            // encrypted and placed in the URL path.
            var e2mail = CommonClass.EncDec.Encrypt5E(UserName.Trim().ToLower(), CommonClass.EncDec.KeyForEncryptClassess2);
            var epass = CommonClass.EncDec.Encrypt5E(Pass.Trim(), CommonClass.EncDec.KeyForEncryptClassess2);
            var cl = new FetchBusiness.ClsHttpCallA<string>();

            var httpres = await cl.CallHttp($@"users/LoginUser2/{e2mail}/{epass}", "", "", "");

            _rtn = _rtn.MakeClass(httpres);

            if (!String.IsNullOrEmpty(_rtn.ThisReturnObject.Token.Token))
            {
                var cls1 = await GetUserDeviceInformation();

                cls1.Id = _rtn.ThisReturnObject.Id;
                cls1.UserEmail = _rtn.ThisReturnObject.UserEmail.Trim().ToLower();
                cls1.UserToken = _rtn.ThisReturnObject.Token.Token;
                // These static fields are what GetToken and IsLogined read from now on.
                LogIn.ClsLoginedUser.Id = _rtn.ThisReturnObject.Id;
                LogIn.ClsLoginedUser.UserName = UserName.Trim().ToLower();
                LogIn.ClsLoginedUser.UserToken = _rtn.ThisReturnObject.Token.Token;
                LogIn.ClsLoginedUser.UserPass = Pass.Trim();
                LogIn.ClsLoginedUser.LastPublishedMobileVersion = _rtn.ThisReturnObject.LastPublishedMobileVersion.Trim();
                LogIn.ClsLoginedUser.LastPublishedVersionApkPath = _rtn.ThisReturnObject.LastPublishedVersionApkPath.Trim();

                // Stored under the keys UserName, UserPassWord, FCMToken and AndroidId.
                await SecureStorage.SetAsync("UserName", UserName.Trim());
                await SecureStorage.SetAsync("UserPassWord", Pass.Trim());

                await SecureStorage.SetAsync("FCMToken", cls1.FCMToken.Trim()  );
                await SecureStorage.SetAsync("AndroidId", cls1.AndroidId.Trim() );



                // The device info is serialised to JSON, encrypted with the same key, and posted
                // inside a ClsGeneralReturn wrapper.
                var SendStr = JsonConvert.SerializeObject(cls1);
                SendStr = CommonClass.EncDec.Encrypt5E(SendStr, CommonClass.EncDec.KeyForEncryptClassess2);

                var sr = new ClsGeneralReturn<string>();
                var cl2 = new FetchBusiness.ClsHttpPost<ResponseStatus, ClsGeneralReturn<string>>();

                sr.ThisReturnObject = SendStr;
                await cl2.CallHttp($"users/SaveDeviceInfo", sr);


                // A non-zero ErrorCode is shown even when a token came back: 200 gives the
                // not-activated warning, and any other code shows its description.
                if (_rtn.ErrorCode != 0)
                {
                    if (_rtn.ErrorCode == 200)
                    {
                        await Application.Current.MainPage.DisplayAlert
                        ("Attention", "Your Account Is not activated and will be disabled very soon you should go to braredor.example /user actions/resend activation and follow instructions ", "exit");//
                    }
                    else
                    {
                        await Application.Current.MainPage.DisplayAlert
                  ("Notice " + _rtn.ErrorCode, _rtn.ErrorDescription, "OK");//
                    }


                }


                // The confirmation and the move to the main menu are queued on the main thread
                // after the alerts.
                MainThread.BeginInvokeOnMainThread(async () =>
                {

                    ShowMessageMe("your are Login Now");
                    GoToMenu("mainmenu");


                });


            }
            else
            {

                if (_rtn.ErrorCode != 0)
                {
                    switch (_rtn.ErrorCode)
                    {
                        // Code 1 shows the server message and then opens the new-version download
                        // page.
                        case 1:
                            await Application.Current.MainPage.DisplayAlert
                            ("Notice" + _rtn.ErrorCode, _rtn.ErrorDescription, "OK");//

                            GoToMenu("NewVersion");
                            break;
                        case 200:
                            await Application.Current.MainPage.DisplayAlert
                            ("Attention", "Your Account Is not activated and will be disabled very soon you should go to braredor.example /user actions/resend activation and follow instructions ", "exit");
                            break;
                        default:
                            await Application.Current.MainPage.DisplayAlert
                            ("Notice" + _rtn.ErrorCode, _rtn.ErrorDescription, "OK");//

                            break;


                    }


                    // Clears only the local parameter.
                    Pass = "";
                }

            }

            return _rtn;
        }















        /// <summary>
        /// Empty input does nothing, and a word of 100 or more characters only shows a message.
        /// Otherwise the trimmed word is encrypted into the request path; a reply with at least one
        /// match opens the results page, and an empty reply shows a not-found message.
        /// </summary>
        public static async Task SearchWordInAll(String ThisWord)
        {

            if (String.IsNullOrEmpty(ThisWord))
            {
                return;
            }


            if (ThisWord.Length >= 100)
            {
                ShowMessageMe("Too Long Search Word");
                return;
            }
            var eng = CommonClass.EncDec.Encrypt5E(ThisWord.Trim(), CommonClass.EncDec.KeyForEncryptClassess2);
            var rtn1 = new ClsGeneralReturn<System.Collections.ObjectModel.ObservableCollection<NewSeries.ClsGetWordsInSrt>>();
            var cl = new FetchBusiness.ClsHttpCallA<string>();
            var res = "";

            System.Diagnostics.Stopwatch s = new Stopwatch();

            s.Start();
            // The fourth argument passes the same path with the trimmed word in plain form.
            res = await cl.CallHttp($@"NewSeriesAuth/GetWordsInSrt/{eng}", "", "", $@"NewSeriesAuth/GetWordsInSrt/{ThisWord.Trim()}");
            s.Stop();
            var dt = s.Elapsed;
            rtn1 = rtn1.MakeClass(res);




            if (rtn1.ThisReturnObject.Count > 0)
            {
                var PgSearchWord = new Type1.PgSearchWordInSrt();
                await Application.Current.MainPage.Navigation.PushAsync(PgSearchWord); ;

                var HMSearch = new Type1.VmPgSearchWordInSrt(rtn1.ThisReturnObject, ThisWord);

                // BindingContext is set only after the push has completed.
                PgSearchWord.BindingContext = HMSearch;


            }
            else
            {
                ShowMessageMe("No item found !");

            }


        }



        /// <summary>
        /// Lower-cases the text, deletes every character that isn't a-z, 0-9 or whitespace, and
        /// trims. "It's 5 o'clock!" becomes "its 5 oclock". Null or empty input gives an empty
        /// string.
        /// </summary>
        public static string NormalizeSentence(string sentence)
        {
            if (string.IsNullOrEmpty(sentence))
                return string.Empty;

            sentence = sentence.ToLower();
            sentence = Regex.Replace(sentence, @"[^a-z0-9\s]", "");
            sentence = sentence.Replace(".", "");
            sentence = sentence.Replace("'", "");
            sentence = sentence.Replace(":", "");
            sentence = sentence.Replace("\"", "");
            sentence = sentence.Replace(";", "");
            sentence = sentence.Replace(",", "");
            sentence = sentence.Trim();
            return sentence;
        }


        /// <summary>
        /// Entities are decoded first, then tags are removed, then whitespace runs collapse to one
        /// space. "&lt;p&gt;a&amp;nbsp;&amp;amp;  b&lt;/p&gt;" decodes to a, non-breaking space,
        /// &amp;, two spaces, b inside the tags, and ends as "a &amp; b", since \s also matches the
        /// non-breaking space.
        /// </summary>
        public static String HtmlToPlainText(string html)
        {
            //Nothing to convert, so just return the input as it is

            if (String.IsNullOrEmpty(html))
            {
                return html;
            }
            //Replace all HTML tags and multiple white spaces with one         

            return Regex.Replace(Regex.Replace(System.Net.WebUtility.HtmlDecode(html), "<[^>]*>", string.Empty), @"\s+", " ").Trim();
        }

        public static string pathForLongmanVoiceUS = "https://www.ldoceonline.com/media/english/ameProns/";
        public static Boolean IsClipBoardDictionaryActive = true;

    }
}
