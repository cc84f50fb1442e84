/*
 * A view model that breaks a text into its distinct lowercase words, ordered by how often each
 * occurs, and shows them in ListPages with per-word commands for speaking practice, dictionary
 * lookup and translation, media search, adding to the Leitner box and audio playback. Only the
 * constructor that takes text builds the list and creates the commands, Css1 and the speech
 * service; the parameterless one leaves them all null. The shared wait flag is the busy indicator:
 * the translate and media commands return early while it is set. Playback goes through
 * PronounceThis, which asks for recorded US or UK sound and falls back to device text-to-speech.
 */
using ZalvaZo.Portable.CommonClass;
using ZalvaZo.Portable.FetchBusiness;
using ZalvaZo.Portable.GeneralDictionary;
using ZalvaZo.Portable.Leitner;
using ZalvaZo.Portable.SpeachToText;
using ZalvaZo.Portable.UIModels;
using ZalvaZo.Portable.Utility;
using System.Collections.ObjectModel;
using System.Windows.Input;


namespace ZalvaZo.Portable.Component.WordsAnalyser
{
    public class VmWordsAnalyser : VmBaseClass
    {
        public VmWordsAnalyser()
        {


        }


        public VmWordsAnalyser(string thistext)
        {
            // Initiate1 runs before the commands exist, which works because _ListPages is already
            // created by its field initializer.
            Css1 = ServiceHelper.GetService<ICss>();
            Initiate1(thistext);

            CmdOnPronounce = new Command<ClsWordAnalyser>(async (ClsWordAnalyser clickedItem) => await ExecuteCmdOnPronounce(clickedItem));

            CmdOnTranslate = new Command<ClsWordAnalyser>(async (ClsWordAnalyser clickedItem) => await ExecuteCmdOnTranslate(clickedItem));

            CmdOnInMedia = new Command<ClsWordAnalyser>(async (ClsWordAnalyser clickedItem) => await ExecuteCmdOnInMedi(clickedItem));

            CmdOnAddLeitner = new Command<ClsWordAnalyser>(async (ClsWordAnalyser clickedItem) => await ExecuteCmdOnAddLeitner(clickedItem));
            CmdOnPlayAudio = new Command<ClsWordAnalyser>(async (ClsWordAnalyser clickedItem) => await ExecuteCmdOnPlayAudio(clickedItem));
            // The speech service is only read when the pronounce command runs, so resolving it
            // after the commands are built is enough.
            ThisSpechToText = ServiceHelper.GetService<MySpeachToText>();

        }
        private async Task ExecuteCmdOnPlayAudio(ClsWordAnalyser clickedItem)
        {
            // UsUk is left at its default of 1, so the US recording is preferred.
            await PronounceThis(clickedItem.Text);
        }

        /// <summary>
        /// UsUk 1 selects the US recording and any other value the UK one. A null or empty string
        /// returns without any sound. If no sound record comes back, or the chosen URL is null, the
        /// word is spoken by text-to-speech instead. If the audio player service resolves to null,
        /// nothing plays. Errors thrown while playing are swallowed.
        /// </summary>
        internal static async Task PronounceThis(string Thisstring, int UsUk = 1)
        {
            if (string.IsNullOrEmpty(Thisstring))
                return;

            await Task.Delay(10);
            ClsHttpCallA<ClsPronSound> ClsHttpCallA = new();
            // The word is appended to the path unescaped, so "hello" requests
            // "GeneralDicAuth/FindSound/hello".
            ClsPronSound ThisFile = await ClsHttpCallA.CallHttp("GeneralDicAuth/FindSound/" + Thisstring, "", "", "");

            if (ThisFile != null)
            {
                try
                {
                    var _audioPlayer = ServiceHelper.GetService<IAudioPlayerService>();
                    if (_audioPlayer != null)
                    {
                        if (UsUk == 1)
                        {
                            if (ThisFile.UsSound != null)
                            {
                                _audioPlayer.PlayAudioFromUrl(ThisFile.UsSound, 0);



                                await Task.Delay(100);



                            }
                            else
                            {
                                await txttospeachthis(Thisstring);
                            }
                        }
                        else
                        {
                            if (ThisFile.UkSound != null)
                            {
                                _audioPlayer.PlayAudioFromUrl(ThisFile.UkSound, 0);
                                await Task.Delay(100);
                            }
                            else
                            {
                                await txttospeachthis(Thisstring);
                            }

                        }

                    }

                }
                catch (Exception)
                {
                }

            }
            else
            {
                await txttospeachthis(Thisstring);
            }


        }

        /// <summary>
        /// Any failure of the platform speech engine is caught and reported to the user as a short
        /// toast.
        /// </summary>
        static async Task txttospeachthis(string Thisstring)
        {
            try
            {
                await TextToSpeech.Default.SpeakAsync(Thisstring);

            }
            catch (Exception)
            {
                ServiceHelper.GetService<IToast>().ShortToast("Please install text to speach");

            }

        }




        /// <summary>
        /// Busy flag bound by the view. Each set raises a change notification, even when the value
        /// stays the same.
        /// </summary>
        public bool wait
        {
            get { return _wait; }
            set
            {
                _wait = value;
                OnPropertyChanged("wait");
            }
        }
        bool _wait = false;

        public ICss Css1 { get; }

        public ICommand CmdOnPronounce { get; }
        public ICommand CmdOnTranslate { get; }
        public ICommand CmdOnInMedia { get; }
        //CmdOnAddLeitner
        public ICommand CmdOnAddLeitner { get; }

        public ICommand CmdOnPlayAudio { get; }

        public ObservableCollection<ClsWordAnalyser> backuplist;

        /// <summary>
        /// Sets wait without first checking it, so this command can start while another one is
        /// busy. The Leitner page gets the word as the question, its translation as the answer and
        /// an empty sentence. An empty word opens nothing. wait is cleared once the modal push
        /// completes.
        /// </summary>
        async Task ExecuteCmdOnAddLeitner(ClsWordAnalyser clickedItem)
        {
            wait = true;
            await Task.Delay(10);

            string question = "", answer = "", sentence = "";
            if (!string.IsNullOrEmpty(clickedItem.Text))
            {
                question = clickedItem.Text;
                answer = await ClsUtil.Translate(question);
                var page1 = new AddToLeitner();
                var vmpage12 = new VMAddToLeitner(true, question, answer, sentence);
                page1.BindingContext = vmpage12;
                await Application.Current.MainPage.Navigation.PushModalAsync(page1);
            }

            wait = false;


        }



        async Task ExecuteCmdOnInMedi(ClsWordAnalyser clickedItem)
        {
            if (wait == true)
                return;
            else
                wait = true;

            await Task.Delay(1);
            // The word is trimmed before the search. wait stays set until the search finishes, so
            // repeat taps are ignored.
            await ClsUtil.SearchWordInAll(clickedItem.Text.Trim());
            wait = false;
            await Task.Delay(1);
        }


        /// <summary>
        /// Split with StringSplitOptions.None keeps empty entries from runs of spaces and from the
        /// appended space. The loop drops them. For "The cat the" the list becomes "the" (2), then
        /// "cat" (1). Each word is normalized a second time after lowering and grouping.
        /// </summary>
        public void Initiate1(string thistext1)
        {
            ListPages.Clear();
            thistext1 = ClsUtil.NormalizeSentence(thistext1) + " "; //To Detect End Word

            var t = thistext1.Split(new[] { " " }, StringSplitOptions.None)
          .Select(w => w.ToLower())
          .GroupBy(word => word)
          .Select(g => new { Word = g.Key, Count = g.Count() })
          .OrderByDescending(x => x.Count)
          .ToList();
            // Ties keep first-seen order because OrderByDescending is a stable sort.
            for (int i = 0; i < t.Count(); i++)
            {
                if (!string.IsNullOrEmpty(t[i].Word.Trim()))
                    ListPages.Add(new ClsWordAnalyser()
                    {
                        Text = ClsUtil.NormalizeSentence(t[i].Word.Trim())
                    });
            }
            // Change notification for the property itself, raised once after all items are added.
            OnPropertyChanged("ListPages");
        }
        public ObservableCollection<ClsWordAnalyser> ListPages
        {
            get { return _ListPages; }
            set
            {
                // Replacing the collection raises a change so bindings switch to the new instance.
                _ListPages = value;
                OnPropertyChanged("ListPages");
            }
        }
        public ObservableCollection<ClsWordAnalyser> _ListPages = new ObservableCollection<ClsWordAnalyser>();


        /// <summary>
        /// ItemSelected Property
        /// </summary>
        /// ItemSelected Property
        public ClsWordAnalyser ItemSelected
        {
            get { return _ItemSelected; }
            // The chosen item is kept in _ItemSelectedLast and handed to NavigateDetail. Then
            // _ItemSelected is reset to null and the change is raised, so the list shows no
            // selection afterwards.
            set
            {
                _ItemSelected = value;
                _ItemSelectedLast = value;

                if (value != null)
                {
                    NavigateDetail(_ItemSelected);


                }
                _ItemSelected = null;
                OnPropertyChanged("ItemSelected");

            }
        }
        ClsWordAnalyser _ItemSelected;
        ClsWordAnalyser _ItemSelectedLast;
        //MySpeachToText
        private MySpeachToText ThisSpechToText;
        private void NavigateDetail(ClsWordAnalyser itemSelected)
        {

        }

        /// <summary>
        /// Listens through the speech service and compares the normalized result with the
        /// normalized word, ignoring case. For the word "Apple" and a heard "apple", SpeechedText
        /// becomes "Correct : apple". A null or empty result leaves SpeechedText unchanged. Any
        /// exception is swallowed.
        /// </summary>
        private async Task ExecuteCmdOnPronounce(ClsWordAnalyser clickedItem)
        {
            try
            {
                string QQuestion = clickedItem.Text;
                string SpeechedText = "";

                string result = await ThisSpechToText.StartSpeachToText();
                if (!string.IsNullOrEmpty(result))
                {
                    if (ClsUtil.NormalizeSentence(result).Equals(ClsUtil.NormalizeSentence(QQuestion), StringComparison.OrdinalIgnoreCase))
                        SpeechedText = "Correct : " + result;
                    else
                        SpeechedText = "Incorrect : " + result;

                    clickedItem.SpeechedText = SpeechedText;

                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Translate
        /// </summary>
        /// itemSelected
        async Task ExecuteCmdOnTranslate(ClsWordAnalyser itemSelected)
        {
            if (wait == true)
                return;
            else
                wait = true;
            await Task.Delay(1);
            await ClsUtil.ShowDic(itemSelected.Text, true);
            // wait is cleared as soon as the dictionary call returns, before the translation below
            // is fetched. Other commands can therefore start while that translation is still
            // pending.
            wait = false;
            await Task.Delay(1);

            try
            {
                // The translation is fetched only when none is stored yet, so it is cached on the
                // item for later taps. Failures leave TextTranslate as it was.
                if (string.IsNullOrWhiteSpace(itemSelected.TextTranslate))
                {
                    //set The ItemStr.Translation

                    itemSelected.TextTranslate = await ClsUtil.Translate(itemSelected.Text);

                }
                await Task.Delay(100);
            }
            catch (Exception)
            { }


        }

        /// <summary>
        /// Expression-bodied, so each read of this property creates a new Command. The command sets
        /// wait to the bool passed as its parameter.
        /// </summary>
        public ICommand OnWaitCommand => new Command<bool>(async (bool ThisWait) =>
        {
            wait = ThisWait;
            await Task.Delay(1);
        });



    }
}
