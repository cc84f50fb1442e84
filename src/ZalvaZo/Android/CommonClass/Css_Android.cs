/*
 * Builds HTML head fragments for WebView pages from packaged Android assets. One fragment holds
 * the dictionary stylesheets and an empty audio element. Another holds the Bootstrap css and can
 * optionally be followed by a shared script block. That script expects the hosting page to contain
 * elements such as myAudio, myAudio2, myAudio2Track and subtitle-display. The Bootstrap markup is
 * read once and kept in a static field, so later calls skip the asset read.
 */
using ZalvaZo.Portable.CommonClass;
using Microsoft.Maui.ApplicationModel;



namespace ZalvaZo.Android.CommonClass
{
    public class Css_Android : ICss
    {
        /// <summary>
        /// Holds the wrapped Bootstrap style block once it is loaded, shared by all instances; an
        /// empty value means it has not been read yet.
        /// </summary>
        private static string BootStrapContent = "";
        /// <summary>
        /// Reads all three stylesheets on every call, with no caching. It joins them in one style
        /// block in the order common, adserver, font-awesome, so later files win ties in the
        /// cascade.
        /// </summary>
        public string GetCssForLongman()
        {
            // The audio element has the id myAudio; the script's playmyaudio function sets a
            // source on this element and plays it.
            var result = "<head><audio src=\"\" id=\"myAudio\"></audio> <style>";
            var assets = Microsoft.Maui.ApplicationModel.Platform.AppContext.Assets;

            var content = String.Empty;
            using (var reader = new StreamReader(assets.Open("css/Longman/common.css")))
            {
                content = reader.ReadToEnd();
            }
            result += content;

            using (var reader = new StreamReader(assets.Open("css/Longman/adserver.css")))
            {
                content = reader.ReadToEnd();
            }
            result += content;

            using (var reader = new StreamReader(assets.Open("css/font-awesome/all.css")))
            {
                content = reader.ReadToEnd();
            }
            result += content + "</style>";

            result += "</head>";
            return result;


        }
        /// <summary>
        /// The css is read once and kept in a static field for the whole process; the script is
        /// added on each call that asks for it.
        /// </summary>
        public string GetAllBootStrap(bool byjavaload = true)
        {
            // On the cached path, returns the style block alone when byjavaload is false, and
            // otherwise the same block followed by the script.
            if (!string.IsNullOrEmpty(BootStrapContent))
            { return byjavaload ? BootStrapContent + GetAllJavaScript() : BootStrapContent; }
                var assets = Microsoft.Maui.ApplicationModel.Platform.AppContext.Assets;

                var result = "";

                var content = string.Empty;
                using (var reader = new StreamReader(assets.Open("css/bootstrap/bootstrap.min.css")))
                {
                    content = reader.ReadToEnd();
                }
                result = "<head> <style>" + content + "</style> </head>";
            // Stored before the script is appended, so the cache holds css only and each caller
            // can choose whether scripts follow.
            BootStrapContent = result;

            if (byjavaload)
                result =  result+ GetAllJavaScript();


                return result;
            
        }

        public string GetAllJavaScript()
        {
            // CheckScore reads radio groups Question1 to Question4 in MyForm, four options each,
            // and compares the checked option with the matching character of CorrectAnswers. For
            // example, answers B, C, D, D against BCAD score 3. On load, a cuechange listener on
            // myAudio2Track writes the first active cue into subtitle-display.
            return
            @" <script> 

       
        function playmyaudio(thisaudio)
                            {
                                document.getElementById(""myAudio"").setAttribute('src', thisaudio);
                                document.getElementById(""myAudio"").play();
                            }


                        function  playmyaudio2(thisaudio)
                            {
                                document.getElementById(""myAudio2"").setAttribute('src', thisaudio);
                                document.getElementById(""myAudio2"").play();
                            }


 function showHide(elementid) {
            if (document.getElementById(elementid).style.display == 'none') {
                document.getElementById(elementid).style.display = '';
            }
            else {
                document.getElementById(elementid).style.display = 'none';
            }

        }
        function CheckScore() {
            for (var i = 0; i < 4; i++) {
                if (MyForm.Question1[i].checked) {
                    var Ques1UserAnswer = MyForm.Question1[i].value;
                }
                if (MyForm.Question2[i].checked) {
                    var Ques2UserAnswer = MyForm.Question2[i].value;
                }
                if (MyForm.Question3[i].checked) {
                    var Ques3UserAnswer = MyForm.Question3[i].value;
                }
                if (MyForm.Question4[i].checked) {
                    var Ques4UserAnswer = MyForm.Question4[i].value;
                }
            }
            var Score = 0; var CorrectAnswers = MyForm.CorrectAnswers.value; if (Ques1UserAnswer == CorrectAnswers.substr(0, 1)) Score++; if (Ques2UserAnswer == CorrectAnswers.substr(1, 1)) Score++; if (Ques3UserAnswer == CorrectAnswers.substr(2, 1)) Score++; if (Ques4UserAnswer == CorrectAnswers.substr(3, 1)) Score++; ScoreText.innerHTML = ""<font size=2>Your Score is: "" + Score + "" /4 </font><br />"";

        }


                window.addEventListener(""load"", addEvents);   

                function addEvents()
                {
                 
                let textTrackElem =  document.getElementById(""myAudio2Track"");
                textTrackElem.addEventListener(""cuechange"", (event) => {
                
                  let cues = event.target.track.activeCues;
                  let t=document.getElementById(""subtitle-display"");;
                  t.innerHTML=cues[0].text+'</br>';
  
                });

            }
          </script>";

        }

    }

}
