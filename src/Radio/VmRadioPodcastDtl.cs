/*
 * Backs the episode page for one podcast category: it lists the episodes, plays the selected one
 * through mp3 and TxtSelected, and steps through them with Next and Prev. A selection runs
 * NavigateDetail, which recolours the previous episode's border, paints the new one green and
 * stores it in CurrentItemSelected. Both commands start from that property, because ItemSelected
 * itself is reset to null. The constructor that takes a list selects the first episode as soon as
 * the object is built.
 */
using System.Collections.ObjectModel;
using System.Net.Mail;
using System.Windows.Input;
using ZalvaZo.Portable.UIModels;
using Applicaion = Microsoft.Maui.Controls.Application;
using ZalvaZo.Portable.FetchBusiness;

namespace ZalvaZo.Portable.Radio
{
    public class VmRadioPodcastDtl : VmBaseClass
    {
        public ICommand NextTapCommand { get; set; }
        public ICommand PrevTapCommand { get; set; }
        private bool _wait = false;
        public bool wait
        {
            get { return _wait; }
            set { _wait = value; OnPropertyChanged("wait"); }
        }
        private string _mp3 = string.Empty;
        public string mp3
        {
            get { return _mp3; }
            set { _mp3 = value; OnPropertyChanged("mp3"); }
        }
        private string _TextWebView = string.Empty;
        public string TextWebView
        {
            get => _TextWebView; set { _TextWebView = value; OnPropertyChanged("TextWebView"); }
        }
        string _Title;
        public string MyTitle
        {
            get => _Title; set { _Title = value; OnPropertyChanged("MyTitle"); }
        }
        private string _TxtSelected = string.Empty;
        public string TxtSelected
        {
            get => _TxtSelected; set { _TxtSelected = value; OnPropertyChanged("TxtSelected"); }
        }
        public ObservableCollection<ClsPodcastOnline> backuplist;
        public ObservableCollection<ClsPodcastOnline> _ListPages;
        public ObservableCollection<ClsPodcastOnline> ListPages { get => _ListPages; set { _ListPages = value; OnPropertyChanged("ListPages"); } }
        private ClsPodcastOnline BeforeitemSelected;
        /// <summary>
        /// This constructor leaves ListPages null, and the commands do nothing until an item has
        /// been selected.
        /// </summary>
        public VmRadioPodcastDtl()
        {
            NextTapCommand = new Command(NextCommand);
            PrevTapCommand = new Command(PrevCommand);
        }
        public VmRadioPodcastDtl(ObservableCollection<ClsPodcastOnline> _ListPages1, string ThisTitle)
        {
            ListPages = _ListPages1;
            OnPropertyChanged("ListPages");
            MyTitle = ThisTitle;
            NextTapCommand = new Command(NextCommand);
            PrevTapCommand = new Command(PrevCommand);
            if (ListPages != null && ListPages.Count > 0)
            {
                // NavigateDetail starts inside the constructor and runs up to its first await
                // before the constructor returns.
                ItemSelected = ListPages[0];
            }
        }
        private void PrevCommand(object obj)
        {
            if (CurrentItemSelected != null)
            {
                // An index of -1, meaning the current item is no longer in the list, makes the
                // command do nothing.
                int index = ListPages.IndexOf(CurrentItemSelected);
                if (index >= 0)
                {
                    // Prev stops at the first episode: index 0 becomes -1, is clamped back to 0,
                    // and reselects the first episode.
                    index = index - 1;
                    if (index <= -1)
                    {
                        index = 0;
                    }
                    ItemSelected = ListPages[index];
                }

            }
        }
        private void NextCommand(object obj)
        {
            if (CurrentItemSelected != null)
            {
                int index = ListPages.IndexOf(CurrentItemSelected);
                if (index >= 0)
                {
                    // Next wraps around: with 5 episodes, index 4 becomes 5, which is reset to 0.
                    index = index + 1;
                    if (index >= ListPages.Count)
                    {
                        index = 0;
                    }
                    ItemSelected = ListPages[index];
                }
            }
        }
        private ClsPodcastOnline _ItemSelected;
        public ClsPodcastOnline ItemSelected
        {
            get => _ItemSelected; set { _ItemSelected = value; if (value != null) { NavigateDetail(_ItemSelected); } _ItemSelected = null; OnPropertyChanged("ItemSelected"); }
        }
        public ClsPodcastOnline CurrentItemSelected { get; set; }
        private async void NavigateDetail(ClsPodcastOnline itemSelected)
        {
            OnPropertyChanged("MyTitle");
            wait = true;
            await Task.Delay(5);
            backuplist = ListPages;
            if (BeforeitemSelected != null)
            {
                // The previous episode takes the new one's colour before that one turns green,
                // which is its unselected colour. Tapping A and then B leaves A in that colour and
                // B green.
                BeforeitemSelected.BorderColor = itemSelected.BorderColor;
                int i = ListPages.IndexOf(BeforeitemSelected);
                // Setting null and then the item again raises replace events, so the recoloured
                // border is redrawn.
                ListPages[i] = null;
                ListPages[i] = BeforeitemSelected;
                OnPropertyChanged("ListPages");
            }

            int id = ListPages.IndexOf(itemSelected);
            itemSelected.BorderColor = Microsoft.Maui.Graphics.Colors.Green;
            if (id >= 0)
            {
                ListPages[id] = null;
                OnPropertyChanged("ListPages");
                ListPages[id] = itemSelected;
                OnPropertyChanged("ListPages");
            }
            BeforeitemSelected = itemSelected;
            mp3 = itemSelected.ItemAudio;
            TxtSelected = itemSelected.ItemName;
            // Next and Prev read this property, because ItemSelected is cleared right after this
            // method is called.
            CurrentItemSelected = itemSelected;
            OnPropertyChanged("TextWebView");
            await Task.Delay(10);
            BeforeitemSelected = itemSelected;
            OnPropertyChanged("ListPages");
            wait = false;

        }
    }
}
