/*
 * Builds the vocabulary menu and opens what is picked. The constructor adds four fixed entries,
 * then fetches the new-vocabulary groups over HTTP, blocking until they arrive. It adds one entry
 * per group, then the database groups from ClsAllGroup. A pick goes through ItemSelected to
 * NavigateDetail, which on the main thread does one of three things: fetches a group's books and
 * pushes a second menu listing them, pushes a fixed page by key, or hands a database group to
 * ClsAllGroup. The wait flag is set around this work and blocks new picks while set.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Newtonsoft.Json;
using ZalvaZo.Portable.Vocabulary;
using ZalvaZo.Portable.Vocabulary.T504;
using ZalvaZo.Portable.Type1;
using ZalvaZo.Portable.Vocabulary.ConfusedWords;
using ZalvaZo.Portable.Vocabulary.VocabularyInUse;
using ZalvaZo.Portable.FetchBusiness;
using ZalvaZo.Portable.Vocabulary.NewVocabAll;
using ZalvaZo.Portable.AllDb;

namespace ZalvaZo.Portable.UIModels
{
    class VmMenuVocabulary : VmBaseClass
    {
        private ClsPageIndex _ItemSelected;

        public ClsPageIndex ItemSelected
        {
            get { return _ItemSelected; }
            set
            {
                _ItemSelected = value;
                if (value != null)
                {
                    NavigateDetail(_ItemSelected);
                }

                _ItemSelected = null;
                OnPropertyChanged("ItemSelected");
            }
        }

        private bool _wait;

        public bool wait
        {
            get { return _wait; }
            set
            {
                _wait = value;
                OnPropertyChanged("wait");
            }
        }

        private ObservableCollection<ClsNewVocabGroup> _NewVocabGroup;

        public ObservableCollection<ClsNewVocabGroup> NewVocabGroup
        {
            get { return _NewVocabGroup; }
            set
            {
                _NewVocabGroup = value;
                OnPropertyChanged("NewVocabGroup");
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

        public VmMenuVocabulary()
        {
            ListPages = new ObservableCollection<ClsPageIndex>();
            ListPages.Add(new ClsPageIndex()
            {
                _Name = "1",
                _Description = "504 Essential Words",
                _Img = "img504.jpg"
            });

            ListPages.Add(new ClsPageIndex()
            {
                _Name = "2", 
                _Description="Essential 4000 Words",
                _Img="img4000.jpg"
            });

            ListPages.Add(new ClsPageIndex()
            {
                _Name = "3",
                _Description = "Confused English Words",
                _Img = "imgConfusedWords.jpg"
            });

            ListPages.Add(new ClsPageIndex()
            {
                _Name = "4",
                _Description = "Vocabulary In Use",
                _Img = "imgviu.jpg"
            });

            // wait stays true for the whole blocking fetch and list build below, and goes false
            // again at the end of the constructor.
            wait = true;
            OnPropertyChanged("wait");
            ClsHttpCallA<ObservableCollection<ClsNewVocabGroup>> myClsHttpCallA =
                new ClsHttpCallA<ObservableCollection<ClsNewVocabGroup>>();

            // Task.Run moves the awaited call to the thread pool, and Wait blocks the
            // constructor's thread until NewVocabGroup is assigned. An exception from the call
            // comes out of Wait wrapped in an AggregateException, and the constructor throws.
            Task.Run(async () =>
            {
                NewVocabGroup =
                    await myClsHttpCallA.CallHttp("NewVocabAllAuth/ListNewVocabGroup", "",
                        "", "");
            }).Wait();

            foreach (var VARIABLE in NewVocabGroup)
            {
                // Group entries are keyed with a leading "-" and marked with _Extra "1" and
                // _NextStep 1. For example, BookGroupId 3 gives _Name "-3" and _MainId "3", and
                // NavigateDetail appends that "3" to the book-list path.
                ListPages.Add(new ClsPageIndex()
                {
                    _Name = "-" + VARIABLE.BookGroupId.ToString(),
                    _Description = VARIABLE.BookGroupName,
                    _Img = VARIABLE.BookGroupPicture,
                    _Extra = "1",
                    _MainId = VARIABLE.BookGroupId.ToString(),
                    _NextStep = 1
                });

            }

            var _AllDb = new ClsAllGroup();
            _AllDb.onWait = onWaitModule;
            var AllDbGroup = _AllDb.LoadAllDbGroup(0, "vocabs");
            foreach (var VARIABLE in AllDbGroup)
            {
                ListPages.Add(new ClsPageIndex()
                {
                    _Name = "AllDb" + VARIABLE.Id,
                    _Img = VARIABLE.Picture,
                    _Description = VARIABLE.Name,
                    IsFromAllDb = true,
                    ThisId = VARIABLE.Id,
                    IsThisLastLevel = VARIABLE.IsThisLastLevel
                });
            }

            ListPages = ListPages;
            OnPropertyChanged("ListPages");

            wait = false;
            OnPropertyChanged("wait");
        }

        private void onWaitModule(bool obj)
        {
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                wait = obj;
                OnPropertyChanged("wait");
                await Task.Delay(4);
            });
        }

        /// <summary>
        /// Returns while wait is set. Otherwise it clears ItemSelected, which raises the notice
        /// without recursing, because the setter navigates only for non-null values. Then it queues
        /// the work on the main thread.
        /// </summary>
        private void NavigateDetail(ClsPageIndex current)
        {
            if (wait)
                return;
            ItemSelected = null;
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    wait = true;
                    OnPropertyChanged("wait");
                    // Entries with _Extra "1" are new-vocabulary entries and never reach the
                    // switch. Of these, only _NextStep 1 is handled here, so one with _NextStep 2
                    // does nothing in this view model.
                    if (current._Extra == "1")
                    {
                        if (current._NextStep == 1)
                        {
                            var NewVocabBook = new ObservableCollection<ClsNewVocabBook>();
                            var NewVocabPages = new ObservableCollection<ClsPageIndex>();
                            OnPropertyChanged("wait");
                            ClsHttpCallA<ObservableCollection<ClsNewVocabBook>> myClsHttpCallA =
                                new ClsHttpCallA<ObservableCollection<ClsNewVocabBook>>();

                            // Awaited, so the main thread stays free while the books are fetched.
                            NewVocabBook =
                                await myClsHttpCallA.CallHttp("NewVocabAllAuth/ListNewVocabBook/" +
                                    current._MainId,
                                    "", "", "");

                            // A book with BookGroupId 3 and BookId 12 becomes _Name "-3", _MainId
                            // "3,12" and _NextStep 2. All books of a group share one _Name, so
                            // _MainId is what tells them apart. A null BookNamePicture becomes "".
                            foreach (var VARIABLE in NewVocabBook)
                            {
                                NewVocabPages.Add(new ClsPageIndex()
                                {
                                    _Name = "-" + VARIABLE.BookGroupId,
                                    _Description = VARIABLE.BookName.ToString(),
                                    _Img = VARIABLE.BookNamePicture ?? "",
                                    _Extra = "1",
                                    _MainId = VARIABLE.BookGroupId + "," + VARIABLE.BookId,
                                    _NextStep = 2
                                });
                            }

                            // The book entries go to a separate menu page whose view model
                            // receives the prepared list.
                            MenuGeneral2 mm2 = new MenuGeneral2();
                            VMMenuGeneral2 vmm2 = new VMMenuGeneral2(NewVocabPages);
                            mm2.BindingContext = vmm2;
                            await Application.Current.MainPage.Navigation.PushAsync(mm2);
                        }
                    }
                    else
                    {
                        // Fixed keys "1" to "4". Database entries are built without _Extra and
                        // match no case, so they pass on to the IsFromAllDb check.
                        switch (current._Name)
                        {
                            case "1":
                                {
                                    await Application.Current.MainPage.Navigation.PushAsync(new T504List());
                                    break;
                                }
                            case "2":
                                {
                                    await Application.Current.MainPage.Navigation.PushAsync(new Vocabulary._4000._4000List());
                                    break;
                                }
                            case "3":
                                {
                                    PgType1List myPage1 = new PgType1List();
                                    VMPgType1List<ClsConfusedWords> myVM1 =
                                        new VMPgType1List<ClsConfusedWords>("ConfusedWordsAuth/List");
                                    myVM1.AudioEnabled = false;
                                    myVM1.Ttitle_ = "Confused English Words";
                                    myVM1.ApiDetail = "ConfusedWordsAuth/findthis/";
                                    myPage1.BindingContext = myVM1;
                                    await Application.Current.MainPage.Navigation.PushAsync(myPage1);
                                    break;
                                }
                            case "4":
                                {
                                    await Application.Current.MainPage.Navigation.PushAsync(new VIUList());
                                    break;
                                }
                        }
                    }

                    // Only database groups are built with IsFromAllDb set. onWaitModule is
                    // attached so the loader can drive wait, and the load is awaited before wait
                    // is cleared.
                    if (current.IsFromAllDb)
                    {
                        var _AllDb = new ClsAllGroup();
                        _AllDb.onWait = onWaitModule;
                        await _AllDb.LoadAllDbGroupWithMenuOrList(current, "vocabs");
                    }

                    wait = false;
                }
                catch (Exception)
                {
                    // A failed load or push opens nothing, and the menu takes taps again.
                    wait = false;
                }
                // Raised once more after either path, so bindings see the final value even though
                // the setter already raised it.
                OnPropertyChanged("wait");
            });
        }
    }
}
