/*
 * Holds the words of one lesson, downloaded by group, book and lesson ids, and filters them by
 * Word as search text changes, keeping the full result in backuplist. Four commands act on a word
 * passed as their parameter: dictionary lookup, adding a flashcard for the logged-in user,
 * pronunciation and a search across media. They share IsWaiting as a busy flag: the dictionary and
 * media commands return early while it is set, and the other two set it without checking. Commands
 * are created only by the parameterized constructor.
 */
using CommunityToolkit.Maui.Views;
using ZalvaZo.Portable.FetchBusiness;
using ZalvaZo.Portable.GeneralDictionary;
using ZalvaZo.Portable.Leitner;
using ZalvaZo.Portable.LogIn;
using ZalvaZo.Portable.Type1;
using ZalvaZo.Portable.UIModels;
using ZalvaZo.Portable.Utility;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace ZalvaZo.Portable.Vocabulary.NewVocabAll
{
    public class VmVocabList : VmBaseClass
    {

        public Command<object> DicCommand1 { get; set; }
        public Command<object> AddToFlashCard { get; set; }
        public Command<object> CmdPronounce { get; set; }
        public Command<object> InMedia { get; set; }

        private ClsNewVocabDtl _ItemSelected;
        public ClsNewVocabDtl ItemSelected
        {
            get { return _ItemSelected; }
            set
            {
                // Selection is never kept: any non-null value is cleared at once and nothing else
                // runs.
                _ItemSelected = value;
                if (value != null)
                {
                    _ItemSelected = null;

                }
                OnPropertyChanged("ItemSelected");
            }
        }
        public System.Windows.Input.ICommand ItemTapCommand { get; set; }




        private string _Ttitle_;
        public string Ttitle_
        {
            get { return _Ttitle_; }
            set { _Ttitle_ = value; OnPropertyChanged("Ttitle_"); }
        }



        private bool _wait;
        public bool IsWaiting
        {
            get { return _wait; }
            set
            {

                _wait = value; OnPropertyChanged("IsWaiting");

            }
        }


        private string _Searchtext;
        public string Searchtext
        {
            get { return _Searchtext; }
            set
            {
                _Searchtext = value; 
                SearchList(_Searchtext);
                OnPropertyChanged("ListPages");

            }
        }


        private ObservableCollection<ClsNewVocabDtl> _listPages;
        public ObservableCollection<ClsNewVocabDtl> ListPages
        {
            get { return _listPages; }
            set { _listPages = value;   OnPropertyChanged("ListPages"); }
        }

        void SearchList(string str)
        {
            if (str == null)
                return;

            // Empty text restores the full list. Other text keeps words whose lowercased Word
            // contains the lowercased text, e.g. "AP" keeps "Apple", and Wait() makes that list
            // current before the setter returns.
            if (string.IsNullOrEmpty(str))
            {
                ListPages = backuplist;
            }
            else
            {

                Task.Run(() =>
                {
                    var templist = new ObservableCollection<ClsNewVocabDtl>((backuplist.Where(itm => itm.Word.ToLowerInvariant()
                    .Contains(str.ToString().ToLower())).ToList()));
                    ListPages = new ObservableCollection<ClsNewVocabDtl>(templist);
                    OnPropertyChanged("ListPages");
                }).Wait();
            }

            OnPropertyChanged("ListPages");
            OnPropertyChanged("SearchList");
        }

        PgSearchWordInSrt PgSearchWord = new PgSearchWordInSrt();

        public ClsPronSound clsPronSound { get; set; } = new ClsPronSound();

        ObservableCollection<ClsNewVocabDtl> backuplist;

        public VmVocabList()
        { }
        /// <summary>
        /// Commands are wired before LoadList starts. LoadList is not awaited, so construction
        /// finishes while the download runs.
        /// </summary>
        public VmVocabList(int thisgroup, int thisbook, int thislesson)
        {
            DicCommand1 = new Command<object>(DictionaryClick);
            AddToFlashCard = new Command<object>(AddToFlashCardClick);
            CmdPronounce = new Command<object>(CmdPronounceClick);
            InMedia = new Command<object>(CmdInMedisClick);
            LoadList(thisgroup, thisbook, thislesson);
        }

        private async void CmdInMedisClick(object obj)
        {
            if (IsWaiting)
                return;
            IsWaiting = true;
            await Task.Delay(1);
            // The parameter is taken as a string and trimmed before searching, e.g. " take "
            // becomes "take".
            string val = (obj as string).Trim();

            await ClsUtil.SearchWordInAll(val);

            IsWaiting = false;
            await Task.Delay(1);
        }

        private async void CmdPronounceClick(object obj)
        {

            IsWaiting = true;
            await Task.Delay(1);
            string val = (obj as string);
            // Playback needs a MediaElement named mediaPlayer on the current Shell page. Without
            // one, nothing is played and only the busy flag is toggled.
            Page GetCurrentPage = Shell.Current.CurrentPage;
            MediaElement md = GetCurrentPage.FindByName<MediaElement>("mediaPlayer");

            if (md != null)
            {
                ClsHttpCallA<ClsPronSound> ch = new ClsHttpCallA<ClsPronSound>();
                var temp2 = await ch.CallHttp("GeneralDicAuth/FindSound/" + val, "", "", "");
                bool played = false;
                // The server's US recording is preferred. When the lookup returns null or an empty
                // UsSound, the word is spoken by text-to-speech instead, and a failure there shows
                // a toast.
                if (temp2 != null)
                {
                    if (!string.IsNullOrEmpty(temp2?.UsSound))
                    {
                        md.Source = temp2.UsSound;
                        // Play starts playback without waiting for it to end, so IsWaiting is
                        // cleared right after.
                        md.Play();
                        played = true;
                    }
                }
                if (!played)
                {
                    try
                    {
                        await TextToSpeech.Default.SpeakAsync(val);
                    }
                    catch (System.Exception)
                    {
                        ServiceHelper.GetService<IToast>().ShortToast("Please install text to speach");
                    }
                }
            }
            IsWaiting = false;
            await Task.Delay(1);
        }

        private async void AddToFlashCardClick(object obj)
        {

            IsWaiting = true;
            await Task.Delay(1);

            // NumberStyles.None accepts digits only, so "42" parses to 42, while " 42" or "-1"
            // throw FormatException.
            int wID = int.Parse(obj.ToString(), System.Globalization.NumberStyles.None);
            // The id is looked up in the current ListPages, which may be a filtered list, and the
            // first match is taken.
            var temp = from p in _listPages where p.Id == wID select p;
            ClsNewVocabDtl word = temp.FirstOrDefault();

            ClsFlashCards card = new ClsFlashCards();
            // A new card starts in sub-box 1, with the word as question, its IPA, and its
            // WordMeningF as answer.
            card.SubBoxNumber = 1;
            card.IPA = word.WordIPA;
            card.Answer = word.WordMeningF;
            card.Question = word.Word;
            var Logined = ClsLoginedUser.Id;
            var UserToken = new ClsUserToken();
            ClsHttpPost<string, ClsFlashCards> httpPost = new ClsHttpPost<string, ClsFlashCards>();
            // The card is posted under the logged-in user's id, e.g. id 7 gives
            // "LeitnerAuth/AddThisFlashcard/7". The toast follows once the post returns, e.g.
            // "apple Added".
            var PostRes = await httpPost.CallHttp("LeitnerAuth/AddThisFlashcard/" + ClsLoginedUser.Id.ToString(), card);

            IsWaiting = false;
            await Task.Delay(1);
            ServiceHelper.GetService<IToast>().ShortToast(card.Question + " Added");





        }
        private async void DictionaryClick(object obj)
        {
            if (IsWaiting)
                return;
            IsWaiting = true;
            await Task.Delay(1);
            var val = obj as string;
            await ClsUtil.ShowDic(val, true);

            IsWaiting = false;
            await Task.Delay(1);
        }
        /// <summary>
        /// Requests the lesson's words at a path built from the three ids, e.g. 1, 2, 3 gives
        /// "NewVocabAllAuth/ListNewVocabDtlList/1/2/3". The same collection is then kept in
        /// backuplist as the unfiltered source for SearchList.
        /// </summary>
        private async Task LoadList(int thisgroup, int thisbook, int thislesson)
        {
            IsWaiting = true;
            // Yields once after raising the busy flag, so the constructor's call returns before
            // the request is built.
            await Task.Delay(1);
            ListPages = new ObservableCollection<ClsNewVocabDtl>();
            ClsHttpCallA<ObservableCollection<ClsNewVocabDtl>> ch = new ClsHttpCallA<ObservableCollection<ClsNewVocabDtl>>();
            ListPages = await ch.CallHttp(
              "NewVocabAllAuth/ListNewVocabDtlList/" + thisgroup.ToString() + "/" + thisbook.ToString()
              + "/" + thislesson.ToString(), "", "", "");
            backuplist = ListPages;
            OnPropertyChanged("ListPages");
            IsWaiting = false;
        }

        public System.Windows.Input.ICommand OnWaitCommand
        {
            get
            {
                // Each read creates a new command. Executing it sets IsWaiting to its boolean
                // parameter, so the view can raise or clear the busy flag.
                return new Command<bool>(async (ThisWait) =>
                {
                    IsWaiting = ThisWait;
                    await Task.Delay(1);
                });
            }
        }
    }
}
