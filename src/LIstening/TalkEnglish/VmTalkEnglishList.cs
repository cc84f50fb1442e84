/*
 * Drives a searchable list page. The constructor starts LoadList in the background, which fetches
 * the items for a group and pack id and keeps that collection in backuplist as the unfiltered
 * source. Setting Searchtext filters backuplist by title into a new collection for ListPages. An
 * empty search restores backuplist.
 */
using Newtonsoft.Json;

using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

using ZalvaZo.Portable.UIModels;
using ZalvaZo.Portable.FetchBusiness;

using Microsoft.Maui.Controls;

namespace ZalvaZo.Portable.Listening.TalkEnglish
{
    public class VmTalkEnglishList : VmBaseClass
    {
        string _Searchtext;

        private int _ThisGroupId;
        private int _ThisPackId;

        private string _Ttitle_;
        public string Ttitle_
        {
            get
            {
                return _Ttitle_;
            }
            set
            {
                _Ttitle_ = value;
                OnPropertyChanged("Ttitle_");

            }
        }

        /// <summary>
        /// Holds the full fetched list. Filtering never modifies it, because each filter result is
        /// a new collection.
        /// </summary>
        ObservableCollection<ClsTalkEnglishDetail> backuplist;

        ObservableCollection<ClsTalkEnglishDetail> _listPages;

        public ObservableCollection<ClsTalkEnglishDetail> ListPages
        {

            get
            {

                return _listPages;
            }
            set
            {

                _listPages = value;
                OnPropertyChanged("ListPages");
            }

        }

        bool _wait;
        public bool wait
        {
            get { return _wait; }
            set
            {
                _wait = value;
                OnPropertyChanged("wait");
            }
        }


        public ICommand ItemTapCommand { get; set; }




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

        /// <summary>
        /// A null string leaves ListPages untouched, while an empty string restores the full list.
        /// </summary>
        private void SearchList(string str)
        {
            if (str is null )
            {
                return;    
            }

            if (string.IsNullOrEmpty(str))
            {


                ListPages = backuplist;



            }
            else if (backuplist != null)
            {
                // Runs the filter on a worker thread and blocks on Wait, so ListPages has already
                // been replaced when the Searchtext setter returns.
                Task.Run(() =>
                {
                    // Matches substrings in Title regardless of case, so "hello" and "HELLO" both
                    // match a title such as "Say Hello Again".
                    var listSort = new ObservableCollection<ClsTalkEnglishDetail>(backuplist.Where(itm => itm.Title.ToLowerInvariant().Contains(str.ToString().ToLower())).ToList());
                    ListPages = new ObservableCollection<ClsTalkEnglishDetail>(listSort);
                    OnPropertyChanged("ListPages");
                }).Wait();

            }
            OnPropertyChanged("ListPages");
            OnPropertyChanged("SearchList");
        }

        public VmTalkEnglishList(int _ThisGroupId, int _ThisPackId)
        {
            this._ThisGroupId = _ThisGroupId;
            this._ThisPackId = _ThisPackId;


            // Loads the list without holding the constructor; a search typed before it has loaded
            // leaves the list as it is.
            Task.Run(async () =>
            {
                await LoadList();
            });


        }
       
        public VmTalkEnglishList()
        {

        }
        public async Task LoadList()
        {
            wait = true;
            await Task.Delay(1);

            // Clears the page with an empty collection while the request is running.
            ListPages = new ObservableCollection<ClsTalkEnglishDetail>();


            var fhc = new ClsHttpCallA<ObservableCollection<ClsTalkEnglishDetail>>();


            // For example, group 3 and pack 7 request
            // TalkEnglishMainAuth/ListTalkEnglishListening/3/7.
            ListPages = await fhc.CallHttp("TalkEnglishMainAuth/ListTalkEnglishListening/" + _ThisGroupId.ToString() + "/" + _ThisPackId.ToString(), "", "", "");

            // backuplist and ListPages point to the same collection until a search replaces
            // ListPages.
            backuplist = ListPages;

            OnPropertyChanged("ListPages");

            wait = false;

        }
    }
}
