/*
 * Each tool button runs its work through Wait, which does nothing when Text is empty and otherwise
 * raises OnWaitCommand around the awaited work. The results come back through the two-way Answer
 * and SpeechedText, so the page that binds them sees a new translation or the speech verdict.
 * Dictionary and Leitner share one rule: they translate only when Answer is blank, so an answer
 * the user already has is kept.
 */
using System.Windows.Input;
using ZalvaZo.Portable.Leitner;
using ZalvaZo.Portable.SpeachToText;
using ZalvaZo.Portable.Utility;

namespace ZalvaZo.Portable.Component.WordsAnalyser
{
    /// <summary>
    /// The tools of one word: speak it back (SpeechedText says Correct or Incorrect), hear it, look it
    /// up, find it in the media, add it to the Leitner box. OnWaitCommand runs with true, then false.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WordHelper : ContentView
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(WordHelper), "");
        public static readonly BindableProperty IPAProperty = BindableProperty.Create(nameof(IPA), typeof(string), typeof(WordHelper), "");
        /// <summary>
        /// Two-way binding, so a translation written here by Dictionary_Clicked or Leitner_Clicked
        /// reaches the bound source.
        /// </summary>
        public static readonly BindableProperty AnswerProperty = BindableProperty.Create(nameof(Answer), typeof(string), typeof(WordHelper), "", BindingMode.TwoWay);
        public static readonly BindableProperty SpeechedTextProperty = BindableProperty.Create(nameof(SpeechedText), typeof(string), typeof(WordHelper), "", BindingMode.TwoWay);
        public static readonly BindableProperty OnWaitCommandProperty = BindableProperty.Create(nameof(OnWaitCommand), typeof(ICommand), typeof(WordHelper));

        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public string IPA { get => (string)GetValue(IPAProperty); set => SetValue(IPAProperty, value); }
        public string Answer { get => (string)GetValue(AnswerProperty); set => SetValue(AnswerProperty, value); }
        public string SpeechedText { get => (string)GetValue(SpeechedTextProperty); set => SetValue(SpeechedTextProperty, value); }
        public ICommand OnWaitCommand { get => (ICommand)GetValue(OnWaitCommandProperty); set => SetValue(OnWaitCommandProperty, value); }

        public WordHelper()
        {
            InitializeComponent();
        }

        async Task Wait(Func<Task> work)
        {
            // With no word there is neither work nor any OnWaitCommand call, so the busy state
            // never flips for an empty helper.
            if (string.IsNullOrEmpty(Text))
                return;
            OnWaitCommand?.Execute(true);
            await work();
            // The false call comes only after the work is awaited, so the busy state covers the
            // whole tool action, including a pushed modal page.
            OnWaitCommand?.Execute(false);
        }

        async void Speak_Clicked(object sender, EventArgs e) => await Wait(async () =>
        {
            string result = await ServiceHelper.GetService<MySpeachToText>().StartSpeachToText();
            // An empty recognition result leaves SpeechedText as it was. Otherwise both sides are
            // normalised and then compared ignoring case, and the verdict prefix is followed by
            // the raw words heard.
            if (!string.IsNullOrEmpty(result))
                SpeechedText = (ClsUtil.NormalizeSentence(result).Equals(ClsUtil.NormalizeSentence(Text), StringComparison.OrdinalIgnoreCase) ? "Correct : " : "Incorrect : ") + result;
        });

        async void Listen_Clicked(object sender, EventArgs e) => await Wait(() => VmWordsAnalyser.PronounceThis(Text));

        /// <summary>Opens the dictionary, then translates the word when it has no answer yet.</summary>
        async void Dictionary_Clicked(object sender, EventArgs e) => await Wait(async () =>
        {
            // The dictionary gets the trimmed word, but Translate below gets Text as it is.
            await ClsUtil.ShowDic(Text.Trim(), true);
            if (string.IsNullOrWhiteSpace(Answer))
                Answer = await ClsUtil.Translate(Text);
        });

        async void InMedia_Clicked(object sender, EventArgs e) => await Wait(() => ClsUtil.SearchWordInAll(Text.Trim()));

        /// <summary>The word is the question, the answer (translated first when empty) the answer, and IPA the card's IPA.</summary>
        async void Leitner_Clicked(object sender, EventArgs e) => await Wait(async () =>
        {
            if (string.IsNullOrWhiteSpace(Answer))
                Answer = await ClsUtil.Translate(Text);
            // A null IPA is passed as an empty string, so the Leitner card never gets null.
            await Application.Current.MainPage.Navigation.PushModalAsync(new AddToLeitner { BindingContext = new VMAddToLeitner(true, Text, Answer, IPA ?? "") });
        });
    }
}
