/*
 * Builds the reading menu and turns a tapped entry into navigation. The constructor fills
 * ListPages in a fixed order: four fixed sections, then one "R"-prefixed entry per new-stories
 * group from LoadOther, then one "AllDb"-prefixed entry per all-database group from ClsAllGroup.
 * Selecting an item sends it to NavigateDetail. On the main thread, NavigateDetail either pushes a
 * page chosen by the entry's code, or for an "R" code loads the group's books through LoadBooks
 * and shows them in a general menu, or hands an all-database entry to ClsAllGroup. The wait flag
 * is raised around this work and can also be driven by ClsAllGroup through onWaitModule.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using ZalvaZo.Portable.AllDb;
using ZalvaZo.Portable.FetchBusiness;
using ZalvaZo.Portable.Reading.Books;
using ZalvaZo.Portable.Reading.EnglishNovelBooks;
using ZalvaZo.Portable.Reading.ShortStories;
using ZalvaZo.Portable.Type1;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;

namespace ZalvaZo.Portable.UIModels
{
    public class VmMenuReading : VmBaseClass
    {
        /// <summary>
        /// Busy flag bound by the view; unlike the other menus, its setter raises the change on
        /// whichever thread sets it.
        /// </summary>
        private bool _wait = false;

        public bool wait
        {
            get => _wait;
            set
            {
                _wait = value;
                OnPropertyChanged(nameof(wait));
            }
        }

        private ObservableCollection<ClsPageIndex> _listPages = null;


        public ObservableCollection<ClsPageIndex> ListPages
        {
            get => _listPages;
            set
            {
                _listPages = value;
                OnPropertyChanged(nameof(ListPages));
            }
        }


        private ClsPageIndex _ItemSelected = null;

        /// <summary>
        /// Setting an item starts navigation, then the stored value returns to null and the change
        /// is raised. This leaves no row selected, so tapping the same row again sets a fresh
        /// value; a null set only clears.
        /// </summary>
        public ClsPageIndex ItemSelected
        {
            get => _ItemSelected;
            set
            {
                _ItemSelected = value;
                if (value != null)
                    NavigateDetail(_ItemSelected);
                _ItemSelected = null;
                OnPropertyChanged(nameof(ItemSelected));
            }
        }


        /// <summary>
        /// Because this is async void, ItemSelected's setter returns before navigation runs.
        /// Everything after the first delay runs on the main thread because it pushes pages and
        /// changes bound state.
        /// </summary>
        private async void NavigateDetail(ClsPageIndex current)
        {
            await Task.Delay(1);
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                wait = true;
                await Task.Delay(1);
                // Section codes match the _Name values set in the constructor; unknown codes push
                // nothing here.
                switch (current._Name)
                {
                    case ("1"):
                        await Application.Current.MainPage.Navigation.PushAsync(new EnglishNovelBooksList());
                        break;
                    case ("2"):
                        await Application.Current.MainPage.Navigation.PushAsync(new BooksList());
                        break;
                    case ("3"):

                        PgType2List Pag3 = new PgType2List();
                        VMPgType2List<ClsShortStoriesDetail,
                                ClsShortStoryCat>
                            VmContent3 =
                                new VMPgType2List<ClsShortStoriesDetail,
                                    ClsShortStoryCat>(
                                    "ShortStoriesAuth/ListShortStoriesCat/", "ShortStoriesAuth/ListShortStoriesDetail/");

                        VmContent3.Ttitle_ = "Short Stories";
                        VmContent3.ApiDetail = "ShortStoriesAuth/findthis/";
                        VmContent3.AudioEnabled = false;
                        Pag3.BindingContext = VmContent3;
                        await Application.Current.MainPage.Navigation.PushAsync(Pag3);

                        break;
                    case ("4"):
                        await Application.Current.MainPage.Navigation.PushAsync(new Reading.EbookReader.EbookReaderMain());
                        break;
                    default:
                        break;
                }


                // This runs after the switch rather than as a case. An "R" code such as "R7"
                // matches no case, so here Substring(1) gives "7" and LoadBooks fetches that
                // group's books. Each book becomes an entry named "R,<group>,<book>", for example
                // "R,7,42", shown through MenuGeneral.
                if (current._Name.StartsWith("R"))
                {
                    List<ClsNewStoriesBook> ls = LoadBooks(current._Name.Substring(1));
                    // The shared list is emptied so that books from a previously opened group do
                    // not remain in the new menu.
                    if (listPagesMnuG != null) listPagesMnuG.Clear();
                    foreach (var b in ls)
                    {
                        listPagesMnuG.Add(new ClsPageIndex
                        {
                            _Name = "R," + b.GroupBooksId
                                               .ToString() +
                                           "," + b.Id.ToString(),
                            _Img = b.BookNamePicture,
                            _Description = b.BookName
                        });
                    }

                    var Pag4 = new MenuGeneral();
                    var VmContent4 = new VMMenuGeneral(listPagesMnuG, "NewStoriesAuth/ListNewStoriesDtl/");
                    Pag4.BindingContext = VmContent4;
                    await Application.Current.MainPage.Navigation.PushAsync(Pag4);
                }

                // All-database entries carry codes such as "AllDb5", which match neither a switch
                // case nor the "R" test, so only this branch acts on them.
                if (current.IsFromAllDb)
                {
                    var cAll = new ClsAllGroup();
                    cAll.onWait = onWaitModule;
                    cAll.LoadAllDbGroupWithMenuOrList(current, "readings");
                }

                wait = false;
            });
        }

        /// <summary>
        /// Holds the book entries for the most recently opened "R" group and is reused for each
        /// such tap.
        /// </summary>
        private ObservableCollection<ClsPageIndex> listPagesMnuG = new ObservableCollection<ClsPageIndex>();


        /// <summary>
        /// The _Name codes set here are the values NavigateDetail dispatches on: "1" to "4", "R"
        /// plus a group id, and "AllDb" plus an id.
        /// </summary>
        public VmMenuReading()
        {
            ListPages = new ObservableCollection<ClsPageIndex>();
            ListPages.Add(new ClsPageIndex
            {
                _Name = "1", _Description = "English Novel Books", _Img = "imgNovelAndStories.png"
            });

            ListPages.Add(new ClsPageIndex
            {
                _Name = "2", _Description = "English Stories with audio", _Img = "imgStoriesWithAudio.png"
            });
            ListPages.Add(new ClsPageIndex
            {
                _Name = "3", _Description = "English Short Stories", _Img = "imgShortStories.jpg"
            });
            ListPages.Add(new ClsPageIndex
            {
                _Name = "4", _Description = "Graded E-Books", _Img = "imgEbookReader.jpg"
            });
            // LoadOther blocks until its request returns, so construction finishes only after the
            // group entries are known.
            var ls = LoadOther();
            foreach (var l in ls)
            {
                ListPages.Add(new ClsPageIndex
                {
                    _Name = "R" + l.Id.ToString(),
                    _Img = l.GroupBooksPicture,
                    _Description = l.GroupBooksTxt
                });
            }

            var cAll = new ClsAllGroup();
            var lsAll = cAll.LoadAllDbGroup(0, "readings");

            foreach (var l in lsAll)
            {
                ListPages.Add(new ClsPageIndex
                {
                    _Name = "AllDb" + l.Id.ToString(),
                    _Img = l.Picture,
                    _Description = l.Name
                    , IsFromAllDb = true
                    , ThisId = l.Id
                    , IsThisLastLevel = l.IsThisLastLevel
                });
            }


            // Assigning the collection to itself raises the change again, which makes bindings
            // re-read ListPages once it is full.
            ListPages = ListPages;
            OnPropertyChanged(nameof(ListPages));
        }


        public List<ClsNewStoriesMainGroup> LoadOther()
        {
            // The HTTP call runs on a pool thread and Wait() blocks the caller until it ends, so
            // the method hands back the fetched list synchronously.
            wait = true;
            Task.Delay(1);
            var ListPages = new List<ClsNewStoriesMainGroup>();
            var Walg = new ClsHttpCallA<List<ClsNewStoriesMainGroup>>();
            Task.Run(async () =>
            {
                ListPages = await Walg.CallHttp("NewStoriesAuth/ListNewStoriesMainGroup", "",
                    "", "");
            }).Wait();

            wait = false;
            return ListPages;
        }


        /// <summary>
        /// Thisgroupid is the group id taken from an "R" code, appended to the request path.
        /// </summary>
        public List<ClsNewStoriesBook> LoadBooks(string Thisgroupid)
        {
            // Blocks the same way as LoadOther. For group "7" the request path is
            // "NewStoriesAuth/ListNewStoriesBook/7".
            wait = true;
            var ListPages = new List<ClsNewStoriesBook>();
            var Walg = new ClsHttpCallA<List<ClsNewStoriesBook>>();
            Task.Run(async () =>
            {
                ListPages = await Walg.CallHttp("NewStoriesAuth/ListNewStoriesBook/" +
                                                Thisgroupid,
                    "", "", "");
            }).Wait();
            wait = false;
            return ListPages;
        }

        /// <summary>
        /// Callback handed to ClsAllGroup. Because the value may arrive from any thread, the flag
        /// is set on the main thread.
        /// </summary>
        private void onWaitModule(bool obj)
        {
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                wait = obj;
                OnPropertyChanged(nameof(wait));
                await Task.Delay(4);
            });
        }
    }
}
