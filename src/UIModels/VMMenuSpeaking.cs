/*
 * Builds the speaking menu and opens a screen when one of its entries is picked. The constructor
 * fills ListPages with sixteen fixed entries keyed "1" to "16", then appends groups returned by
 * ClsAllGroup, each keyed "AllDb" plus its id. Setting ItemSelected hands the entry to
 * NavigateDetail. On the main thread, NavigateDetail either builds a page, binds a view model to
 * it and pushes it, or asks ClsAllGroup to open a database group. The shared wait flag blocks a
 * second navigation while one runs, and onWaitModule lets the group loader set that flag too.
 */
using System;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Newtonsoft.Json;
using ZalvaZo.Portable.VoaVido;
using ZalvaZo.Portable.Type1;
using ZalvaZo.Portable.Speaking.DailyConversation;
using ZalvaZo.Portable.Listening.TalkEnglish;
using ZalvaZo.Portable.Speaking.EnglishConversationPractice;
using ZalvaZo.Portable.Speaking.EnglishSpeakingPractice;
using ZalvaZo.Portable.CommonClass;
using ZalvaZo.Portable.Speaking.Ello;
using ZalvaZo.Portable.Speaking.EslFast;
using ZalvaZo.Portable.Speaking.SkeslBusinessConversationCourse;
using ZalvaZo.Portable.AllDb;

namespace ZalvaZo.Portable.UIModels
{
    /// <summary>
    /// Every property setter here raises a change notice by name through OnPropertyChanged, so
    /// bindings on "wait", "ListPages" and "ItemSelected" refresh.
    /// </summary>
    class VMMenuSpeaking : VmBaseClass
    {
        /// <summary>
        /// Busy flag for navigation. It is true from the start of a push or group load until that
        /// ends. NavigateDetail returns at once while it is set, so a tap during a load opens
        /// nothing.
        /// </summary>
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

        /// <summary>
        /// Menu entries, kept in the order they are added: the fixed ones first, then the database
        /// groups.
        /// </summary>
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


        /// <summary>
        /// The _Name of each fixed entry is the key that the switch in NavigateDetail matches.
        /// Renaming an entry here needs the same change in its case, or the entry opens nothing.
        /// </summary>
        public VMMenuSpeaking()
        {
            ListPages = new ObservableCollection<ClsPageIndex>();
            ListPages.Add(new ClsPageIndex()
            {
                _Name = "1",
                _Description = "English Busines Conversation",
                _Img = "imgEnglishBusinessConversation.png"
            });

            
            ListPages.Add(new ClsPageIndex()
            {
                _Name = "2",
                _Description = "Esl Fast Conversation",
                _Img = "imgEslFast.png"
            });

            ListPages.Add(new ClsPageIndex()
            {
                _Name = "3",
                _Description = "Natural English Conversation",
                _Img = "imgNaturalConversation.jpg"
            });
            ListPages.Add(new ClsPageIndex()
            {
                _Name = "4",
                _Description = "Daily Conversation",
                _Img = "imgDailyConversation.jpg"
            });
            
            ListPages.Add(new ClsPageIndex()
            {
                _Name = "5",
                _Description = "English Speaking Basic",
                _Img = "imgEnglishSpeakingBasics1.jpg"
            });

            ListPages.Add(new ClsPageIndex()
            {
                _Name = "6",
                _Description = "English Regular expression",
                _Img = "imgRegularEnglishLessons.jpg"
            });

            ListPages.Add(new ClsPageIndex()
            {
                _Name = "7",
                _Description = "Daily Conversation",
                _Img = "imgecp.jpg"
            });

            ListPages.Add(new ClsPageIndex()
            {
                _Name = "8",
                _Description = "Speak english ",
                _Img = "imgEnglisSpokenPractice.jpg"
            });

            ListPages.Add(new ClsPageIndex()
            {
                _Name = "9",
                _Description = "Business english expressions",
                _Img = "imgBusinessEnglishSpeaking1.jpg"
            });

            ListPages.Add(new ClsPageIndex()
            {
                _Name = "10",
                _Description = "Job Interview",
                _Img = "imgJobInterview1.jpg"
            });

            ListPages.Add(new ClsPageIndex()
            {
                _Name = "11",
                _Description = "Travel English Lessons",
                _Img = "imgTravelEnglish1.jpg"
            });

            ListPages.Add(new ClsPageIndex()
            {
                _Name = "12",
                _Description = "Idioms and Phrases",
                _Img = "imgIdiomConversation1.jpg"
            });
            ListPages.Add(new ClsPageIndex()
            {
                _Name = "13",
                _Description = "English In a Minute",
                _Img = "imgEIAM.png"
            });

            ListPages.Add(new ClsPageIndex()
            {
                _Name = "14",
                _Description = "Voa Learn English 1",
                _Img = "imgLetsLearnEnglish1.jpg"
            });

            ListPages.Add(new ClsPageIndex()
            {
                _Name = "15",
                _Description = "Voa Learn English 2",
                _Img = "imgLetsLearnEnglish2.jpg"
            });

            ListPages.Add(new ClsPageIndex()
            {
                _Name = "16",
                _Description = "English @ the Movies",
                _Img = "imgEnglishatTheMovies.jpg"
            });

            // Loads the groups for the "speakings" section. NavigateDetail later passes the same
            // string to LoadAllDbGroupWithMenuOrList, so the two must agree. The result is
            // enumerated before the constructor returns.
            var _AllDb = new ClsAllGroup();
            var AllDbGroup = _AllDb.LoadAllDbGroup(0, "speakings");
            foreach (var VARIABLE in AllDbGroup)
            {
                // The "AllDb" prefix keeps these keys apart from "1" to "16". A group with Id 7
                // gets _Name "AllDb7", which matches no case in the switch. Its entry, carrying
                // ThisId and IsThisLastLevel, is then handed whole to the group loader through the
                // IsFromAllDb branch.
                ListPages.Add(new ClsPageIndex()
                {
                    _Name = "AllDb"+VARIABLE.Id,
                    _Img = VARIABLE.Picture,
                    _Description = VARIABLE.Name,
                    IsFromAllDb = true,
                    ThisId = VARIABLE.Id,
                    IsThisLastLevel = VARIABLE.IsThisLastLevel
                });
            }

            // Assigning the collection to itself runs the setter, which raises "ListPages", and
            // the next line raises it again. The Add calls above notify through the
            // ObservableCollection itself.
            ListPages = ListPages;
            OnPropertyChanged("ListPages");

        }

        /// <summary>
        /// Null between picks, because the setter clears it after each one.
        /// </summary>
        private ClsPageIndex _ItemSelected;

        public ClsPageIndex ItemSelected
        {
            get { return _ItemSelected; }
            // NavigateDetail only queues work on the main thread. So the field is back to null,
            // and the notice is raised, before the new page opens. Clearing the selection this way
            // lets the same entry be picked again.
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

        /// <summary>
        /// Returns without effect while wait is set. Otherwise all work happens in a main-thread
        /// lambda: set wait, choose a page by _Name and push it onto Application.Current.MainPage's
        /// navigation stack, then call the group loader for database entries.
        /// </summary>
        private void NavigateDetail(ClsPageIndex current)
        {
            if (wait)
                return;
            // The async lambda runs as async void, so NavigateDetail returns before any page is
            // built. Exceptions inside are caught below and never reach the ItemSelected setter.
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    wait = true;
                    // Yields once after wait turns true, so the rest of the lambda runs as a later
                    // continuation instead of in the same synchronous pass.
                    await Task.Delay(1);
                    // Only keys "1" to "16" have cases. Any other _Name, including every "AllDb"
                    // key, skips the switch and reaches the IsFromAllDb check.
                    switch (current._Name)
                    {
                        case "1":
                            {
                             await Application.Current.MainPage.Navigation.PushAsync(new BCList());
                                break;
                            }
                        case "2":
                            {
                                // The view model takes two API paths, the categories path first
                                // and the list path second, and ApiDetail below is the path for a
                                // single item. The page sees all of this only through its
                                // BindingContext.
                                PgType2List myPage2 = new PgType2List();
                                VMPgType2List<ClsEslFastConversations,ClsEslFastCategories1> myVM2 =
                                    new VMPgType2List<ClsEslFastConversations, ClsEslFastCategories1>
                                        ("EslFastAuth/ListCategories1/", "EslFastAuth/ListEslFastConversations/");
                                myVM2.Ttitle_= "Esl Fast Learning";
                                myVM2.ApiDetail = "EslFastAuth/FindThis/";
                                myPage2.BindingContext = myVM2;

                                await Application.Current.MainPage.Navigation.PushAsync(myPage2);

                                break;
                            }
                        case "3":
                        {
                            PgType2List myPage2 = new PgType2List();
                            VMPgType2List<ClsElloLessonDetail, BookItem> myVM2 =
                                new VMPgType2List<ClsElloLessonDetail, BookItem>
                                    ("EllloAuth/ListCategory/", "EllloAuth/ListThisCategory/");
                            myVM2.Ttitle_= "Natural English conversations";
                            myVM2.ApiDetail = "EllloAuth/findthis/";
                            myPage2.BindingContext = myVM2;

                            await Application.Current.MainPage.Navigation.PushAsync(myPage2);

                            break;

                        }
                        case "4":
                        {
                            // One-level list: a single list path goes to the constructor and
                            // ApiDetail to the property, with the same page-plus-bound-view-model
                            // pattern as the cases above.
                            PgType1List myPage1 = new PgType1List();
                            VMPgType1List<Conversation> myVM1 = new VMPgType1List<Conversation>("ConversationAuth/list");
                            myVM1.Ttitle_ = "Daily Conversation";
                            myVM1.ApiDetail = "ConversationAuth/findthis/";
                            myPage1.BindingContext = myVM1;
                            await Application.Current.MainPage.Navigation.PushAsync(myPage1);
                            break;
                        }
                        case "5":
                            {
                                // Cases "5", "6" and "9" to "12" differ only in the trailing
                                // number of the list path: 1, 2, 3, 4, 5 and 6, in that order.
                                // They share the title and ApiDetail.
                                PgType1List myPage1 = new PgType1List();
                                VMPgType1List<ClsTalkEnglishDetail> myVM1 =
                                    new VMPgType1List<ClsTalkEnglishDetail>("talkenglishmainAuth/ListAllThisPackageGroup/1");
                                myVM1.Ttitle_ = "English Speak Basic";
                                myVM1.ApiDetail = "talkenglishmainAuth/findthis/";
                                myPage1.BindingContext = myVM1;
                                await Application.Current.MainPage.Navigation.PushAsync(myPage1);
                                break;
                            }
                        case "6":
                        {
                            PgType1List myPage1 = new PgType1List();
                            VMPgType1List<ClsTalkEnglishDetail> myVM1 =
                                new VMPgType1List<ClsTalkEnglishDetail>("talkenglishmainAuth/ListAllThisPackageGroup/2");
                            myVM1.Ttitle_ = "English Speak Basic";
                            myVM1.ApiDetail = "talkenglishmainAuth/findthis/";
                            myPage1.BindingContext = myVM1;
                            await Application.Current.MainPage.Navigation.PushAsync(myPage1);
                            break;
                        }
                        case "7":
                        {
                            // Cases "7" and "8" pair the two-path view model with PgType3List
                            // instead of PgType2List. Apart from the page type, they follow case
                            // "3".
                            PgType3List myPage3 = new PgType3List();
                            VMPgType2List<ClsECPLesson, BookItem> myVM2 =
                                new VMPgType2List<ClsECPLesson, BookItem>("ECPAuth/ListCategory/",
                                    "ECPAuth/ListThisCategory/");
                            myVM2.Ttitle_ = "Daily Conversation Practice";
                            myVM2.ApiDetail = "ECPAuth/findthis/";
                            myPage3.BindingContext = myVM2;
                            await Application.Current.MainPage.Navigation.PushAsync(myPage3);
                            break;
                        }

                        case "8":
                        {
                            PgType3List myPage3 = new PgType3List();
                            VMPgType2List<ClsESPLesson, BookItem> myVM2 =
                                new VMPgType2List<ClsESPLesson, BookItem>("ESPAuth/ListCategory/", "ESPAuth/ListThisCategory/");
                            myVM2.Ttitle_ = "English Speaking Practice";
                            myVM2.ApiDetail = "ESPAuth/findthis/";
                            myPage3.BindingContext = myVM2;
                            await Application.Current.MainPage.Navigation.PushAsync(myPage3);
                            break;
                        }

                        case "9":
                        {
                            PgType1List myPage1 = new PgType1List();
                            VMPgType1List<ClsTalkEnglishDetail> myVM1 =
                                new VMPgType1List<ClsTalkEnglishDetail>("talkenglishmainAuth/ListAllThisPackageGroup/3");
                            myVM1.Ttitle_ = "English Speak Basic";
                            myVM1.ApiDetail = "talkenglishmainAuth/findthis/";
                            myPage1.BindingContext = myVM1;
                            await Application.Current.MainPage.Navigation.PushAsync(myPage1);
                            break;
                        }

                        case "10":
                        {
                            PgType1List myPage1 = new PgType1List();
                            VMPgType1List<ClsTalkEnglishDetail> myVM1 =
                                new VMPgType1List<ClsTalkEnglishDetail>("talkenglishmainAuth/ListAllThisPackageGroup/4");
                            myVM1.Ttitle_ = "English Speak Basic";
                            myVM1.ApiDetail = "talkenglishmainAuth/findthis/";
                            myPage1.BindingContext = myVM1;
                            await Application.Current.MainPage.Navigation.PushAsync(myPage1);
                            break;
                        }

                        case "11":
                        {
                            PgType1List myPage1 = new PgType1List();
                            VMPgType1List<ClsTalkEnglishDetail> myVM1 =
                                new VMPgType1List<ClsTalkEnglishDetail>("talkenglishmainAuth/ListAllThisPackageGroup/5");
                            myVM1.Ttitle_ = "English Speak Basic";
                            myVM1.ApiDetail = "talkenglishmainAuth/findthis/";
                            myPage1.BindingContext = myVM1;
                            await Application.Current.MainPage.Navigation.PushAsync(myPage1);
                            break;
                        }

                        case "12":
                        {
                            PgType1List myPage1 = new PgType1List();
                            VMPgType1List<ClsTalkEnglishDetail> myVM1 =
                                new VMPgType1List<ClsTalkEnglishDetail>("talkenglishmainAuth/ListAllThisPackageGroup/6");
                            myVM1.Ttitle_ = "English Speak Basic";
                            myVM1.ApiDetail = "talkenglishmainAuth/findthis/";
                            myPage1.BindingContext = myVM1;
                            await Application.Current.MainPage.Navigation.PushAsync(myPage1);
                            break;
                        }

                        case "13":
                        {
                            // Video entries "13" to "16" differ only in MainTitle and in the
                            // integer passed to VmVoaVideoList: 1, 2, 3 and 5.
                            var myList = new VoaVideoList();
                            var myVM = new VmVoaVideoList(1);
                            myVM.MainTitle = "Voa English In a Minute";
                            myList.BindingContext = myVM;
                            await Application.Current.MainPage.Navigation.PushAsync(myList);
                            break;
                        }
                        case "14":
                        {
                            var myList = new VoaVideoList();
                            var myVM = new VmVoaVideoList(2);
                            myVM.MainTitle = "Voa Let's Learn English 1";
                            myList.BindingContext = myVM;
                            await Application.Current.MainPage.Navigation.PushAsync(myList);
                            break;
                        }

                        case "15":
                        {
                            var myList = new VoaVideoList();
                            var myVM = new VmVoaVideoList(3);
                            myVM.MainTitle = "Voa Let's Learn English 2";
                            myList.BindingContext = myVM;
                            await Application.Current.MainPage.Navigation.PushAsync(myList);
                            break;
                        }

                        case "16":
                        {
                            var myList = new VoaVideoList();
                            var myVM = new VmVoaVideoList(5);
                            myVM.MainTitle = "English @ the Movies";
                            myList.BindingContext = myVM;
                            await Application.Current.MainPage.Navigation.PushAsync(myList);
                            break;
                        }

                    }

                    // Runs after the switch. The fixed entries are built without setting
                    // IsFromAllDb, so only database groups come here. onWaitModule is attached
                    // before the call so the loader can change wait while it works, and the
                    // awaited load finishes before wait is cleared.
                    if (current.IsFromAllDb)
                    {
                        var _AllDb = new ClsAllGroup();
                        _AllDb.onWait = onWaitModule;
                        await _AllDb.LoadAllDbGroupWithMenuOrList(current, "speakings");
                    }

                    // Cleared once the page or the group has opened; the catch below clears it when
                    // a push or the group loader throws.
                    wait = false;
                }
                catch (Exception)
                {
                    // An exception from a push or from the loader is dropped here, and the menu
                    // takes taps again.
                    wait = false;
                }
            });
        }

        /// <summary>
        /// Callback for ClsAllGroup. It posts the new value to the main thread, so wait and its
        /// notice change there whichever thread calls it. The setter and the explicit call each
        /// raise "wait".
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
