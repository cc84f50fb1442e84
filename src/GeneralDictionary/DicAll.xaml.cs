using System.Net;
using ZalvaZo.Portable.CommonClass;
using ZalvaZo.Portable.Utility;

namespace ZalvaZo.Portable.GeneralDictionary
{
    /// <summary>
    /// The dictionary page: the web service's entry of every dictionary for a word, under the word's
    /// US and UK pronunciations, with the Longman style sheet.
    /// </summary>
    public partial class DicAll : ContentPage
    {
        public bool IsItModal { get; set; }

        public DicAll()
        {
            InitializeComponent();
        }

        public DicAll(string word) : this()
        {
            WordEntry.Text = word;
            FindIt(word);
        }

        private void SearchMe(object sender, EventArgs e) => FindIt(WordEntry.Text);

        private async void FindIt(string word)
        {
            if (string.IsNullOrWhiteSpace(word))
                return;
            word = word.Trim();
            activityindicator.IsRunning = activityindicator.IsVisible = true;
            var dics = await ServiceHelper.GetService<IFindLongmanWordTask>().FindLongman(word);
            var sound = await new ClsPronSound().FindMp3Pronounc(word);
            var css = ServiceHelper.GetService<ICss>();
            HtmlSource.Html = MakeHtml(css.GetCssForLongman() + css.GetAllJavaScript(), word, dics, sound);
            activityindicator.IsRunning = activityindicator.IsVisible = false;
        }

        /// <summary>
        /// The head, the word with a link per pronunciation it has, then each dictionary's name and
        /// text (Oxford ones in the Oxford theme, the others in the Longman one) and the meanings of its entries.
        /// </summary>
        public static string MakeHtml(string head, string word, List<ClsTotalDic> dics, ClsPronSound sound)
        {
            var html = head + "<h3>" + WebUtility.HtmlEncode(word) + " " + SoundLink("US", sound?.UsSound) + SoundLink("UK", sound?.UkSound) + "</h3>";
            if (dics == null || dics.Count == 0)
                return html + "<p>No item found !</p>";
            foreach (var dic in dics)
            {
                var text = dic.Dictionarytxt + string.Concat(dic.Entries.Select(e => "<p>" + e.meaning + "</p>"));
                html += "<h4>" + dic.DictionaryName + "</h4>" + (dic.DictionaryName?.Contains("Oxford", StringComparison.OrdinalIgnoreCase) == true
                    ? ClsUtil.SetFontSizeAndThemeForOxford(text) : ClsUtil.SetFontSizeAndThemeForLongman(text));
            }
            return html;
        }

        static string SoundLink(string name, string url) =>
            string.IsNullOrEmpty(url) ? "" : "<a href=\"javascript:playmyaudio('" + url + "')\">" + name + "</a> ";

        private async void CloseMe(object sender, EventArgs e)
        {
            if (IsItModal)
                await Navigation.PopModalAsync();
            else
                await Navigation.PopAsync();
        }
    }
}
