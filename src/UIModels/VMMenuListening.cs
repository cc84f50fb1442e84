/*
 * Drives the listening menu: it fills ListPages with fourteen fixed source entries, then appends
 * groups fetched over HTTP (named "L" plus an id) and groups from the AllDb loader (named "AllDb"
 * plus an id). Choosing an entry through ItemSelected calls NavigateDetail. On the main thread, a
 * numbered entry pushes a fixed page, an "L" entry loads that group's books into a reused
 * MenuGeneral page, and an AllDb entry is handed to ClsAllGroup. The wait flag is shared by all
 * paths: NavigateDetail ignores taps while it is true, and the loaders and the ClsAllGroup
 * callback set and clear it.
 */
using ZalvaZo.Portable.AllDb;
using ZalvaZo.Portable.BritishCouncil;
using ZalvaZo.Portable.FetchBusiness;
using ZalvaZo.Portable.LIstening.RealListening;
using ZalvaZo.Portable.Listening.BBC;
using ZalvaZo.Portable.Listening.Ancedotes;
using ZalvaZo.Portable.Listening.Eslr;
using ZalvaZo.Portable.Listening.EslpodCast;
using ZalvaZo.Portable.LIstening.NewVoa;
using ZalvaZo.Portable.Listening.TalkEnglish;
using ZalvaZo.Portable.NewSpeakingListening;
using ZalvaZo.Portable.Type1;
using System.Collections.ObjectModel;
namespace ZalvaZo.Portable.UIModels
{
    /// <summary>
    /// Every setter here notifies the bound page through OnPropertyChanged from VmBaseClass.
    /// </summary>
    public class VMMenuListening : VmBaseClass
    {
        private bool _wait;

        /// <summary>
        /// Busy flag bound by the view; NavigateDetail returns at once while it is true, so a tap
        /// during a running navigation or load is dropped rather than queued.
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
        private ObservableCollection<ClsPageIndex> _listPages;
        public ObservableCollection<ClsPageIndex> ListPages
        {
            get { return _listPages; }
            set
            {
                _listPages = value;
                OnPropertyChanged("ListPages");
            }
        }
        private ClsPageIndex _ItemSelected;
        public ClsPageIndex ItemSelected
        {
            get { return _ItemSelected; }
            set
            {
                _ItemSelected = value;
                // A null value, such as the one this setter writes back below, opens nothing.
                if (value != null)
                    NavigateDetail(_ItemSelected);
                // The selection is cleared before notifying, so the view reads back null and
                // picking the same entry again counts as a new change.
                _ItemSelected = null;
                OnPropertyChanged("ItemSelected");
            }
        }
        /// <summary>
        /// The method is async void, so the caller never waits for it. The wait check runs on the
        /// caller's thread, and the rest is dispatched to the main thread, where the pushes happen.
        /// Exceptions are caught inside the lambda because nothing awaits it.
        /// </summary>
        private async void NavigateDetail(ClsPageIndex current)
        {
            if (wait) return;
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    wait = true;
                    // Yields once after raising wait, so the flag change is published before the
                    // page building and HTTP work begin.
                    await Task.Delay(1);

                    // Numbered names come from the fixed entries built in the constructor; "L" and
                    // "AllDb" names match no case and fall through to the checks below.
                    switch (current._Name)
                    {
                        case "1":
                            // Generic list pattern shared by cases 1, 3, 6, 8 and 13. The view
                            // model gets the list endpoint, a title and the ApiDetail prefix used
                            // for item lookups, and it becomes the page's BindingContext before
                            // the push.
                            PgType1List ppgEsl_bit = new PgType1List("");
                            ZalvaZo.Portable.Type1.VMPgType1List<ZalvaZo.Portable.LIstening.esl_bit.ClsEsl_Bit> vmEsl_bit = new ZalvaZo.Portable.Type1.VMPgType1List<ZalvaZo.Portable.LIstening.esl_bit.ClsEsl_Bit>("Esl_bitAuth/List");
                            vmEsl_bit.Ttitle_ = "Esl Listening Reading";
                            vmEsl_bit.ApiDetail = "Esl_bitAuth/findthis/";
                            ppgEsl_bit.BindingContext = vmEsl_bit;
                            // This case pushes through Shell.Current.Navigation; every other case
                            // pushes through Application.Current.MainPage.Navigation.
                            await Shell.Current.Navigation.PushAsync(ppgEsl_bit);
                            break;
                        case "2":
                            await Application.Current.MainPage.Navigation.PushAsync(new ZalvaZo.Portable.LIstening.StepToUnderstanding.STAList());
                            break;
                        case "3":
                            PgType1List ppgRealListening = new PgType1List("");
                            ZalvaZo.Portable.Type1.VMPgType1List<ZalvaZo.Portable.LIstening.RealListening.ClsRealListening> vmRealListening =
                                new ZalvaZo.Portable.Type1.VMPgType1List<ZalvaZo.Portable.LIstening.RealListening.ClsRealListening>("RealListeningauth/list");
                            vmRealListening.Ttitle_ = "Real Listening";
                            vmRealListening.ApiDetail = "RealListeningauth/findthis/";
                            ppgRealListening.BindingContext = vmRealListening;
                            await Application.Current.MainPage.Navigation.PushAsync(ppgRealListening);
                            break;
                        case "4":
                            await Application.Current.MainPage.Navigation.PushAsync(new NvoaList());
                            break;
                        case "5":
                            await Application.Current.MainPage.Navigation.PushAsync(new BBCList());
                            break;
                        case "6":
                            PgType1List ppgEslr = new PgType1List("EslrAuth/list");
                            ZalvaZo.Portable.Type1.VMPgType1List<ZalvaZo.Portable.Listening.Eslr.ClsEnglish_Listening_Speaking> vmEslr =
                                new ZalvaZo.Portable.Type1.VMPgType1List<ZalvaZo.Portable.Listening.Eslr.ClsEnglish_Listening_Speaking>("ESLRauth/list");
                            vmEslr.Ttitle_ = "Everyday English Listening";
                            vmEslr.ApiDetail = "ESLRauth/findthis/";
                            ppgEslr.BindingContext = vmEslr;
                            await Application.Current.MainPage.Navigation.PushAsync(ppgEslr);
                            break;
                        case "7":
                            EslPodCastList ppEslPodCast = new EslPodCastList();
                            VmEslPodCastList VmEslPodCast = new VmEslPodCastList("EslPodCastAuth/list");
                            VmEslPodCast.Ttitle_ = "EslPodcast";
                            VmEslPodCast.ApiDetail = "EslPodCastAuth/findthis/";
                            ppEslPodCast.BindingContext = VmEslPodCast;
                            await Application.Current.MainPage.Navigation.PushAsync(ppEslPodCast);
                            break;
                        case "8":
                            PgType1List ppgListenAMinute = new PgType1List("ListenAMinuteAuth/list");
                            ZalvaZo.Portable.Type1.VMPgType1List<ZalvaZo.Portable.Listening.EnglishAMinute.ListenAMinute> vmListenAMinute =
                                new ZalvaZo.Portable.Type1.VMPgType1List<ZalvaZo.Portable.Listening.EnglishAMinute.ListenAMinute>("ListenAMinuteAuth/list");
                            vmListenAMinute.Ttitle_ = "English A Minute";
                            vmListenAMinute.ApiDetail = "ListenAMinuteAuth/findthis/";
                            ppgListenAMinute.BindingContext = vmListenAMinute;
                            await Application.Current.MainPage.Navigation.PushAsync(ppgListenAMinute);
                            break;

                        case "9":
                            // Cases 9 to 11 share TalkEnglishList with the same first argument 7
                            // and a second argument of 1, 2 or 3, matching the Listen Practice 1
                            // to 3 entries.
                            await Application.Current.MainPage.Navigation.PushAsync(new TalkEnglishList(7, 1, "Basic English Listining"));
                            break;

                        case "10":
                            await Application.Current.MainPage.Navigation.PushAsync(new TalkEnglishList(7, 2, "Intermediate English Listining"));
                            break;

                        case "11":
                            await Application.Current.MainPage.Navigation.PushAsync(new TalkEnglishList(7, 3, "Advanced English Listining"));
                            break;

                        case "12":
                            await Application.Current.MainPage.Navigation.PushAsync(new AncedotesList());
                            break;

                        case "13":
                            PgType1List ppmybook = new PgType1List("");
                            ZalvaZo.Portable.Type1.VMPgType1List<ClsBritishCouncilProfessional> vmmybook =
                                new ZalvaZo.Portable.Type1.VMPgType1List<ClsBritishCouncilProfessional>("BBCAuth/BritishCouncil/ListAll");
                            vmmybook.Ttitle_ = "British Council Podcast";
                            vmmybook.ApiDetail = "BBCAuth/BritishCouncil/findthis/";
                            ppmybook.BindingContext = vmmybook;
                            await Application.Current.MainPage.Navigation.PushAsync(ppmybook);
                            break;

                        case "14":
                            await Application.Current.MainPage.Navigation.PushAsync(new Listening.EnglisPod.EnglishPodList());
                            break;



                    }

                    // Entries built from LoadOther are named "L" plus the group id; for "L5",
                    // Substring(1) gives "5", which LoadBooks appends to its endpoint.
                    if (current._Name.StartsWith("L"))
                    {
                        List<ClsNewBook> ls = await LoadBooks(current._Name.Substring(1));

                        if (listPagesMnuG != null)
                        {
                            // The collection is reused across taps, so the previous group's books
                            // are removed before the new ones are added.
                            listPagesMnuG.Clear();
                        }
                        foreach (var it in ls)
                        {
                            // Each book gets a name of the form "L,group,id"; for example, GroupId
                            // 5 and Id 42 give "L,5,42". The VMMenuGeneral built below receives
                            // these names along with the ListNewLSDtl endpoint.
                            listPagesMnuG.Add(new ClsPageIndex { _Name = "L," + it.GroupId + "," + it.Id, _Img = it.BookNamePicture, _Description = it.BookName });

                        }

                        // The same MenuGeneral instance lives in a field. A non-null Parent means
                        // it is still attached, so it is neither rebound nor pushed again, though
                        // the shared collection has already been refilled above.
                        if (mmnugeneralL.Parent == null)
                        {
                            VMMenuGeneral ps = new VMMenuGeneral(listPagesMnuG, "NewLSAuth/ListNewLSDtl/") { };
                            mmnugeneralL.BindingContext = ps;

                            if (mmnugeneralL.Parent == null)
                                await Application.Current.MainPage.Navigation.PushAsync(mmnugeneralL);
                        }

                    }


                    // The entry is passed whole, carrying ThisId and IsThisLastLevel from the
                    // constructor, together with the same "listenings" key the constructor used to
                    // load these groups.
                    if (current.IsFromAllDb)
                    {
                        await clsAllGroup.LoadAllDbGroupWithMenuOrList(current, "listenings");

                    }



                    wait = false;
                }
                catch (Exception)
                {
                    // A failed load or push opens nothing; the flag is cleared so the menu accepts
                    // taps again.
                    wait = false;
                }

            });
        }
        /// <summary>
        /// Kept as a field because its onWait callback, set in the constructor, routes busy changes
        /// during AllDb navigation to onWaitModule.
        /// </summary>
        AllDb.ClsAllGroup clsAllGroup = new AllDb.ClsAllGroup();

        /// <summary>
        /// A single menu page reused for every "L" group; see the Parent check in NavigateDetail.
        /// </summary>
        MenuGeneral mmnugeneralL = new MenuGeneral();
        /// <summary>
        /// Backing list handed to that page's VMMenuGeneral; it is cleared and refilled in place
        /// rather than replaced.
        /// </summary>
        ObservableCollection<ClsPageIndex> listPagesMnuG = new ObservableCollection<ClsPageIndex>();
        /// <summary>
        /// Builds the whole menu synchronously: fixed entries first, then HTTP groups through
        /// LoadOther, which blocks until its call finishes, then AllDb groups. Display order
        /// follows the order of the Add calls, so entry "14" comes first and "1" fourth.
        /// </summary>
        public VMMenuListening()
        {
            clsAllGroup.onWait = onWaitModule;
            ListPages = new ObservableCollection<ClsPageIndex>();

            ListPages.Add(new ClsPageIndex { _Name = "14", _Description = "EnglishPod.Com", _Img = "imgenglishpod.jpg" });
            ListPages.Add(new ClsPageIndex { _Name = "13", _Description = "British Council", _Img = "imgbritishcouncilearnenglishprofessionals.png" });
            ListPages.Add(new ClsPageIndex { _Name = "12", _Description = "Anecdotes", _Img = "imganecdotes.png" });
            ListPages.Add(new ClsPageIndex { _Name = "1", _Description = "Read And Listen", _Img = "imgreadandlisten.jpg" });
            ListPages.Add(new ClsPageIndex { _Name = "2", _Description = "Step to Understanding ", _Img = "imgStepToUnderstanding.jpg" });
            ListPages.Add(new ClsPageIndex { _Name = "3", _Description = "Real English Listening", _Img = "imgRealListening.jpg" });
            ListPages.Add(new ClsPageIndex { _Name = "4", _Description = "American English Listening", _Img = "imgvoa.jpg" });
            ListPages.Add(new ClsPageIndex { _Name = "5", _Description = "BBC English Listening", _Img = "imgBBC.jpg" });
            ListPages.Add(new ClsPageIndex { _Name = "6", _Description = "Easy English Listening", _Img = "imgListeningSpeaking.jpg" });
            ListPages.Add(new ClsPageIndex { _Name = "7", _Description = "Esl Podcast", _Img = "imgEslPod.jpg" });
            ListPages.Add(new ClsPageIndex { _Name = "8", _Description = "English a Minute ", _Img = "imgListenAMinut.jpg" });
            ListPages.Add(new ClsPageIndex { _Name = "9", _Description = "Listen Practice 1", _Img = "imgListenLevel1.jpg" });
            ListPages.Add(new ClsPageIndex { _Name = "10", _Description = "Listen Practice 2", _Img = "imgListenLevel2.jpg" });
            ListPages.Add(new ClsPageIndex { _Name = "11", _Description = "Listen Practice 3", _Img = "imgListenLevel3.jpg" });
            List<ClsNewMainGroup> apg = LoadOther();

            // This separate ClsAllGroup instance, not the field, loads the groups listed here
            // under the same "listenings" key that NavigateDetail uses when one is opened.
            ClsAllGroup dls = new ClsAllGroup(); List<ZalvaZo.Portable.AllDb.ClsAllGroup> lsg = dls.LoadAllDbGroup(0, "listenings");
            foreach (var ls in apg)
            {
                // Ids become names such as "L3", the prefix NavigateDetail tests with StartsWith.
                ListPages.Add(new ClsPageIndex { _Name = "L"+ls.Id.ToString(), _Img = ls.GroupBooksPicture, _Description = ls.GroupBooksTxt });
              
            }

            foreach (var ls in lsg)
            {
                // The "AllDb" prefix keeps these names apart from the numbered and "L" names, and
                // it matches no switch case. Navigation for these entries relies on IsFromAllDb
                // rather than on the name.
                ListPages.Add(new ClsPageIndex { _Name = "AllDb"+ls.Id.ToString(), _Img = ls.Picture, _Description = ls.Name, IsFromAllDb = true, ThisId = ls.Id, IsThisLastLevel = ls.IsThisLastLevel });
            }

            // Assigning the collection to itself runs the setter's notification, and the next line
            // raises the same notification again.
            ListPages = ListPages;
            OnPropertyChanged("ListPages");
        }
        /// <summary>
        /// Fetches the main groups from "NewLSAuth/ListNewLSMainGroup/1" and returns them only
        /// after the HTTP call has completed, keeping wait true for that span.
        /// </summary>
        public List<ClsNewMainGroup> LoadOther()
        {
            wait = true;

            Task.Delay(10);
            List<ClsNewMainGroup> ListPages1 = new List<ClsNewMainGroup>();
            ClsHttpCallA<List<ClsNewMainGroup>> ch = new ClsHttpCallA<List<ClsNewMainGroup>>();
            // Running the awaited call inside Task.Run keeps its continuations off the calling
            // thread's context, so blocking on Wait gets the result without needing that thread.
            // If the call throws, Wait rethrows it wrapped in an AggregateException to the caller.
            Task.Run(async () =>
            {

                ListPages1 = await ch.CallHttp("NewLSAuth/ListNewLSMainGroup/1", "", "", "");


            }).Wait();


            wait = false;
            return ListPages1;

        }
        /// <summary>
        /// Fetches the books of one group from "NewLSAuth/ListNewLSBook/" plus the given id. It
        /// clears wait itself, so the flag is already false again while NavigateDetail goes on to
        /// fill and push the menu page.
        /// </summary>
        public async Task<List<ClsNewBook>> LoadBooks(string Thisgroupid)
        {

            wait = true;

            // Awaiting a 1 ms delay hands control back to the caller's loop once, after the busy
            // flag is raised and before the HTTP call starts.
            await Task.Delay(1);

            List<ClsNewBook> ListPages1 = new List<ClsNewBook>();
            ClsHttpCallA<List<ClsNewBook>> ch = new ClsHttpCallA<List<ClsNewBook>>();
            ListPages1 = await ch.CallHttp("NewLSAuth/ListNewLSBook/" + Thisgroupid, "", "", "");


            wait = false;
            await Task.Delay(1);

            return ListPages1;

        }
        /// <summary>
        /// Callback given to ClsAllGroup.onWait. It marshals the flag change to the main thread, so
        /// the bound view is notified there whichever thread the loader calls from; the setter
        /// already notifies, and the explicit raise repeats it.
        /// </summary>
        private void onWaitModule(bool obj)
        {

            MainThread.BeginInvokeOnMainThread(async () =>
            {
                wait = obj;
                OnPropertyChanged("wait");
                await Task.Delay(4);
            }); 
        }
    }
}
