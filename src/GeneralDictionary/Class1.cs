/*
 * Defines the JSON-mapped shapes for dictionary content and a helper that fetches pronunciation
 * sound values. ClsJsonSynAn maps the one-letter JSON keys to a term, its meaning, synonyms and
 * antonyms. ClsTotalDic holds a named dictionary and its entry list, which arrives under the key
 * "ldic". ClsPronSound asks the server for a word's US and UK sound values through one shared HTTP
 * helper. Its playthis method falls back to the device's text-to-speech when no US sound comes
 * back.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;


using ZalvaZo.Portable.FetchBusiness;
using ZalvaZo.Portable.UIModels;

using Newtonsoft.Json;
using Microsoft.Maui;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Layouts;
using Microsoft.Maui.Media;


namespace ZalvaZo.Portable.GeneralDictionary
{
    public class ClsJsonSynAn
    {
        /// <summary>
        /// Newtonsoft reads and writes this under the key "t", and the other properties under "m",
        /// "s" and "a", so JSON that uses the full property names will not bind to them.
        /// </summary>
        [JsonProperty("t")]
        public string Term { get; set; }
        [JsonProperty("m")]
        public string Meaning { get; set; }
        [JsonProperty("s")]
        public string Synonyms { get; set; }
        [JsonProperty("a")]
        public string Antonyms { get; set; }
        public ClsJsonSynAn()
        {

        }
    }

    public class ClsPronSound
    {
        public string UsSound { get; set; }
        public string UkSound { get; set; }

        ClsHttpCallA<ClsPronSound> scall = new ClsHttpCallA<ClsPronSound>();
        public ClsPronSound()
        {

        }
        /// <summary>
        /// A null reply returns a new empty instance and leaves this object's fields as they were.
        /// Otherwise it copies both sound values onto this instance and returns the reply object,
        /// which is a different instance.
        /// </summary>
        public async Task<ClsPronSound> FindMp3Pronounc(string thisword)
        {
            var res = await scall.CallHttp(
                "GeneralDicAuth/FindSound/" + thisword
                , "");
            if (res == null)
            {
                return new ClsPronSound();
            }
            this.UsSound = res.UsSound;
            this.UkSound = res.UkSound;
            return res;

        }

        /// <summary>
        /// Fetches the sound record again instead of reading the fields set by FindMp3Pronounc.
        /// When the reply is null or has no US sound, it speaks the word with the platform
        /// text-to-speech.
        /// </summary>
        public async Task playthis(string thisWord, int usuk = 1)
        {
            var res = await scall.CallHttp(
                "GeneralDicAuth/FindSound/" + thisWord
                , "");
            if (res == null || string.IsNullOrEmpty(res?.UsSound))
            {
                
                try
                {
                    await TextToSpeech.SpeakAsync(thisWord);
                }
                catch (Exception ex)
                {
                    // Any exception from the speech call becomes a short toast from the IToast
                    // service, which is looked up at that moment. The exception itself is dropped.
                    ServiceHelper.GetService<IToast>().ShortToast("Please install text to speach");
                }
            }
        }
    }

    public class ClsTotalDic
    {
        public int id { get; set; }

        public string DictionaryName { get; set; }

        public string Dictionarytxt { get; set; }

        [JsonProperty("ldic")]
        public List<DictionaryEntry> Entries { get; set; }
        /// <summary>
        /// Entries starts as an empty list so callers can add to it without a null check, though
        /// deserialization may still replace it.
        /// </summary>
        public ClsTotalDic()
        {
            Entries = new List<DictionaryEntry>();
        }

    }


}
