/*
 * Backs the app's main menu: the constructor fills a fixed list of nine section entries and starts
 * a background login. Selecting an entry passes its _Name to NavigateDetail, which pushes the
 * matching section page onto the current navigation stack. The wait flag is a busy marker shared
 * by NavigateDetail, the Setting and Leitner commands, and LogIn. NavigateDetail drops new
 * selections while wait is set. The login runs only when ClsUtil reports a connection and no
 * active session, and it uses the credentials saved in SecureStorage.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using ZalvaZo.Portable.FetchBusiness;
using ZalvaZo.Portable.GeneralDictionary;
using ZalvaZo.Portable.LogIn;
using ZalvaZo.Portable.TestSection;
using ZalvaZo.Portable.Utility;
using ZalvaZo.Portable.Setting;
using ZalvaZo.Portable.Leitner;

namespace ZalvaZo.Portable.UIModels;

public class VMMainMenu : VmBaseClass
{
    private string _Myuser;
    private ObservableCollection<ClsPageIndex> _listPages;
    private ICommand IGoSetting { get; }
    private ICommand IGoLeitner { get; }
    public ICommand GoLeitner => IGoLeitner;
    private ICommand IGoLogin { get; }
    public ICommand GoSetting => IGoSetting;
    public ICommand GoLogin => IGoLogin;
    public string MyUser
    {
        get => _Myuser;
        set
        {
            _Myuser = value;
            OnPropertyChanged("MyUser");
        }
    }

    private bool _wait;
    /// <summary>
    /// Busy flag that bound views can follow through its change notification. NavigateDetail
    /// returns at once while it is true, so a second tap during a page push is ignored.
    /// </summary>
    public bool wait
    {
        get => _wait;
        set
        {
            _wait = value;
            OnPropertyChanged("wait");
        }
     }

    private ClsPageIndex _ItemSelected;
    private ObservableCollection<ClsPageIndex> listPagesMnuG = new();
    private readonly ClsHttpCallA<string> ch = new();


    /// <summary>
    /// Setting a non-null item starts navigation, but the setter does not wait for it. The field is
    /// then reset to null and the change is raised, which clears the selection in the bound list.
    /// Because of that, tapping the same entry twice in a row fires navigation both times.
    /// </summary>
    public ClsPageIndex ItemSelected
    {
        get => _ItemSelected;
        set
        {
            _ItemSelected = value;
            if (value != null)
            {
                NavigateDetail(_ItemSelected._Name);
            }

            _ItemSelected = null;
            OnPropertyChanged("ItemSelected");
        }
    }

    public ObservableCollection<ClsPageIndex> ListPages
    {
        get => _listPages;
        set
        {
            _listPages = value;
            OnPropertyChanged("ListPages");
        }
    }

    /// <summary>
    /// Each entry's _Name must match a case label in NavigateDetail, or selecting it opens nothing.
    /// </summary>
    public VMMainMenu()
    {
        IGoSetting = new Command(OnGoSetting);
        IGoLeitner = new Command(OnGoLeitner);
        IGoLogin = new Command(OnGoLogin);
        ListPages = new ObservableCollection<ClsPageIndex>();
        ListPages.Add(new ClsPageIndex() { _Name = "Listening", _Description = "Listening", _Img = "imgListeningSection.jpg" });
        ListPages.Add(new ClsPageIndex() { _Name = "Reading", _Description = "Reading", _Img = "imgReadingSection.jpg"});
        ListPages.Add(new ClsPageIndex() { _Name = "Speaking", _Description = "Speaking", _Img = "imgSpeakingSection.jpg" });
        ListPages.Add(new ClsPageIndex() { _Name = "Vocabulary", _Description = "Vocabulary", _Img = "imgVocabularySection.jpg" });
        ListPages.Add(new ClsPageIndex() { _Name = "Grammar", _Description = "Grammar", _Img = "imgGrammarSection.jpg" });
        ListPages.Add(new ClsPageIndex() { _Name = "Writing", _Description = "Writing", _Img = "imgwriting.jpg" });
        ListPages.Add(new ClsPageIndex() { _Name = "Series", _Description = "Series" ,_Img="imgseries.jpg"} );
        // Only this entry's description differs from its _Name ("Tests"), and only this one sets
        // _Extra.
        ListPages.Add(new ClsPageIndex() { _Name = "AllTest", _Description = "Tests", _Extra = "test" ,_Img="imgtest.png"} );
        ListPages.Add(new ClsPageIndex() { _Name = "Dictionary", _Description = "Dictionary", _Img = "imgdictionary.png" });
        ListPages = ListPages;
        OnPropertyChanged("ListPages");

        // LogIn is async void, so the constructor returns before the login finishes.
        LogIn();
    }

    /// <summary>
    /// Raises wait around the push but does not check it first, so it can run even while a section
    /// page is being pushed.
    /// </summary>
    private async void OnGoSetting(object obj)
    {
        wait = true;
        await Application.Current.MainPage.Navigation.PushAsync(new SettingList());
        wait = false;
    } 
    private async void OnGoLogin(object obj)
    {
       wait = true;
        wait = false;
    }
    private async void OnGoLeitner(object obj)
    {
        wait = true;

       await Application.Current.MainPage.Navigation.PushAsync(new LeitnerTabMain());
        wait = false;
    }


    /// <summary>
    /// Routes a menu entry name to its page. Each push awaits the navigation, and wait stays true
    /// until the push completes or fails.
    /// </summary>
    private async void NavigateDetail(string name)
    {
        string current = name;
        // Drops the request while another navigation or the login holds the busy flag.
        if (wait)
        {
            return;
        }

        wait = true;
        // Yields once after raising wait, so the flag change can be observed before a page is
        // constructed.
        await Task.Delay(1);
        {
            wait = true;
            try
            {
                // The match is exact and case-sensitive. For example, "Grammar" opens MenuGrammar,
                // while "grammar" or any unlisted name pushes nothing and just clears wait.
                switch (current)
                {
                    case "Dictionary":
                        await Application.Current.MainPage.Navigation.PushAsync(new DicAll());
                        break;
                    case "Listening":
                        // Listening reuses the generic MenuGeneral page, with its content supplied
                        // by VMMenuListening through the binding context.
                        await Application.Current.MainPage.Navigation.PushAsync(new MenuGeneral { BindingContext = new VMMenuListening() });
                        break;
                    case "Reading":
                        await Application.Current.MainPage.Navigation.PushAsync(new MenuReading());
                        break;
                    case "Speaking":
                        await Application.Current.MainPage.Navigation.PushAsync(new MenueSpeaking());
                        break;
                    case "Grammar":
                        await Application.Current.MainPage.Navigation.PushAsync(new MenuGrammar());
                        break;
                    case "Vocabulary":
                        await Application.Current.MainPage.Navigation.PushAsync(new MenuVocabulary());
                        break;
                    case "Writing":
                        await Application.Current.MainPage.Navigation.PushAsync(new MenuWriting());
                        break;
                    case "Series":
                        await Application.Current.MainPage.Navigation.PushAsync(new MenuSeries());
                        break;

                    case "AllTest":
                        MenuTest thispage = new();
                        // The test menu gets its view model explicitly, built with 0 as its
                        // argument.
                        thispage.BindingContext = new VMMenuTest(0);

                        await Application.Current.MainPage.Navigation.PushAsync(thispage);

                        break;
                }
            }
            catch (Exception)
            {
                // A page that fails to build or push opens nothing, and the menu takes taps again.
            }

            // Reached both after a successful push and after a caught exception, so the menu
            // accepts taps again either way.
            wait = false;
        }
    }

    private async void TestSection()
    {
    }

    /// <summary>
    /// Raises the ListPages change without replacing the collection, so bound views re-read the
    /// current list.
    /// </summary>
    public async void Refetch()
    {
        OnPropertyChanged("ListPages");
   }


    /// <summary>
    /// Silent auto-login. It does nothing without a connection, with an existing session, or when
    /// no user name is saved.
    /// </summary>
    private async void LogIn()
    {
        try
        {
            if (ClsUtil.MakeInternetConnection())
            {
                if (!ClsUtil.IsLogined() )
                {
                   
                    string uSR = await SecureStorage.GetAsync("UserName");
                    if (!string.IsNullOrEmpty(uSR))
                    {
                        // Normalises the stored name by trimming and lowercasing it, so " Ali " is
                        // sent as "ali".
                        uSR = uSR.Trim().ToLower();
                        string paSS =  await SecureStorage.GetAsync("UserPassWord");

                        // wait is raised only around the network call, so menu taps are ignored
                        // while the login is running.
                        wait = true;
                        await Task.Delay(1);
                      
                        
                            var res = await ClsUtil.LoginMe(uSR.Trim(), paSS.Trim());
                        
                        wait = false;
                        await Task.Delay(1);
                    }
                }

            }
        }
        catch
        {
            // Clears the busy flag if anything above throws, so a failed login does not leave the
            // menu blocked.
            wait = false;
        }
    }
}
