/*
 * Backs the radio page: it loads the station list once, starts or stops a station on a tap, and
 * filters the list by name. A tap goes through ItemSelected to NavigateDetail. That method flips
 * the previous station's icon back to play, marks the new one with stop, and publishes its stream
 * in mp3 and its name in TxtSelected; tapping the playing station again only stops it.
 * listPagesBackup keeps the full list so searches can rebuild ListPages from it, and wait stays
 * true while loading, selecting or searching.
 */
using System.Collections.ObjectModel;
using System.Net.Mail;
using ZalvaZo.Portable.UIModels;
using Applicaion = Microsoft.Maui.Controls.Application;

namespace ZalvaZo.Portable.Radio
{
    public class VmRadio : VmBaseClass
    {
        private ClsRadio MyCls = new ClsRadio();
        private bool _wait = false;
        public bool wait
        {
            get { return _wait; }
            set { _wait = value; OnPropertyChanged("wait"); }
        }
        private string _mp3;
        public string mp3
        {
            get { return _mp3; }
            set { _mp3 = value; OnPropertyChanged("mp3"); }
        }
        public ObservableCollection<ClsRadio> _ListPages;
        public ObservableCollection<ClsRadio> ListPages { get => _ListPages; set { _ListPages = value; OnPropertyChanged("ListPages"); } }
        public ObservableCollection<ClsRadio> listPagesBackup = new ObservableCollection<ClsRadio>();
        private string _Searchtext = "";
        public VmRadio()
        {
            Initiate();

        }
        public async void Initiate()
        {
            wait = true;
            ListPages = await MyCls.FetchAllRadio();
            // This is the same collection object, not a copy, so until a search replaces ListPages
            // any slot change also shows in the backup.
            listPagesBackup = ListPages;
            audioPlayer = ServiceHelper.GetService<IAudioPlayerService>();
            OnPropertyChanged("ListPages");
            wait = false;
        }

        IAudioPlayerService audioPlayer;
        private ClsRadio BeforeitemSelected;
        private ClsRadio _ItemSelected;
        public ClsRadio ItemSelected
        {
            // NavigateDetail is async void, so the setter returns at its first await. The
            // selection is then cleared so the same station can be tapped again to toggle it.
            get => _ItemSelected; set { _ItemSelected = value; if (value != null) { NavigateDetail(_ItemSelected); } _ItemSelected = null; OnPropertyChanged("ItemSelected"); }
        }
        private async void NavigateDetail(ClsRadio itemSelected)
        {
            wait = true;
            await Task.Delay(50);
            if (BeforeitemSelected != null)
            {
                // Toggle-off case: the tapped station is the one already playing, so this clears
                // the stream and the name and returns without starting anything.
                if (BeforeitemSelected == itemSelected && BeforeitemSelected.SorceNameOfImage == "stopnew.png")
                {
                    mp3 = "";
                    int j = ListPages.IndexOf(BeforeitemSelected);
                    BeforeitemSelected.SorceNameOfImage = "playnew.png";
                    // Putting null and then the item back into the slot makes the collection raise
                    // replace events, so the changed icon is redrawn.
                    ListPages[j] = null;
                    OnPropertyChanged("ListPages");
                    ListPages[j] = BeforeitemSelected;
                    OnPropertyChanged("ListPages");
                    wait = false;
                    TxtSelected = "";
                    return;
                }
                else
                {
                    int i = ListPages.IndexOf(BeforeitemSelected);
                    BeforeitemSelected.SorceNameOfImage = "playnew.png";
                    // The playing station may be filtered out by a search, as below.
                    if (i >= 0)
                    {
                        ListPages[i] = null;
                        OnPropertyChanged("ListPages");
                        ListPages[i] = BeforeitemSelected;
                        OnPropertyChanged("ListPages");
                    }
                    mp3 = "";
                    TxtSelected = "";
                }
            }

            // IndexOf returns -1 when a search has filtered the station out; the icon is still
            // set, but no slot is refreshed.
            int id = ListPages.IndexOf(itemSelected);
            itemSelected.SorceNameOfImage = "stopnew.png";
            if (id >= 0)
            {
                ListPages[id] = null;
                OnPropertyChanged("ListPages");
                ListPages[id] = itemSelected;
                OnPropertyChanged("ListPages");
            }
            mp3 = itemSelected.RadioStreamAddress;
            TxtSelected = itemSelected.RadioName;
            try
            {
                // No audioPlayer method is called here. When there is a player and an address, the
                // only effect is a 100 ms pause.
                if (audioPlayer != null && !string.IsNullOrEmpty(mp3))
                {
                    await Task.Delay(100);
                }
            }
            catch (Exception ex)
            {

            }
            // wait stays true for this extra 1.5 s, and BeforeitemSelected names the new station
            // only after it.
            await Task.Delay(1500);
            BeforeitemSelected = itemSelected;
            OnPropertyChanged("ListPages");
            wait = false;
        }

        private string _TxtSelected = string.Empty;
        public string TxtSelected
        {
            get => _TxtSelected; set { _TxtSelected = value; OnPropertyChanged("TxtSelected"); }
        }
        public string Searchtext
        {
            get
            {
                return _Searchtext;
            }
            set
            {
                if (_Searchtext != value)
                {
                    _Searchtext = value;
                    SearchList(_Searchtext);
                }
                // Raised on every assignment, even when the text did not change and no search ran.
                OnPropertyChanged("ListPages");
            }
        }

        /// <summary>
        /// Filters listPagesBackup by RadioName with a case-insensitive substring match, so "fm"
        /// keeps "Jazz FM". Empty text and a search with no hits both restore the full list.
        /// </summary>
        private async void SearchList(string searchtext)
        {
            await Task.Delay(1);
            wait = true;
            if (string.IsNullOrEmpty(searchtext))
            {
                ListPages = listPagesBackup;
            }
            else
            {
                // Wait() blocks the calling thread until the filter has built the new collection,
                // so the checks below see the result.
                Task.Run(() =>
                {
                    var LsResult = new ObservableCollection<ClsRadio>(listPagesBackup.Where(itm => itm.RadioName.ToLowerInvariant().Contains(searchtext.ToString().ToLower())).ToList());
                    ListPages = new ObservableCollection<ClsRadio>(LsResult);
                }).Wait();
            }
            if (ListPages != null && ListPages.Count <= 0)
            {
                ListPages = listPagesBackup;
            }
            OnPropertyChanged("ListPages");
            wait = false;
            await Task.Delay(1);
        }
    }
}
