/*
 * View model for the settings menu. The constructor fills ListPages with four entries keyed by
 * _Name. Setting ItemSelected passes the entry to NavigateDetail, which works on the main thread.
 * Depending on the entry, it empties the MonkeyCache barrel, opens the new-version download page,
 * opens the profile page for a logged-in user, or toggles the theme and refreshes its label.
 * IsBusy and IsEnabled are raised and lowered around each action.
 */
using MonkeyCache.FileStore;
using ZalvaZo.Portable.DownloadNewVersion;
using System.Collections.ObjectModel;
using ZalvaZo.Portable.Invoice;
using ZalvaZo.Portable.LogIn;
using ZalvaZo.Portable.UIModels;
using ZalvaZo.Portable.Utility;

namespace ZalvaZo.Portable.Setting;

public class VmSettingList : VmBaseClass
{
    private ObservableCollection<ClsPageIndex> _listPages;
    private ClsPageIndex _ItemSelected;
    private bool _IsEnabled = true;
    private bool _wait;
    public bool IsBusy { get => _wait; set { _wait = value; OnPropertyChanged("IsBusy"); } }
   
    public bool IsEnabled
    {
        get => _IsEnabled;
        set
        {
            _IsEnabled = value;
            OnPropertyChanged("IsEnabled");
        }
    }

    public ClsPageIndex ItemSelected
    {
        get { return _ItemSelected; }
        set
        {
            // The pick is handed off and the field is then reset to null. The bound selection is
            // cleared after every choice, so the same entry can be chosen again.
            _ItemSelected = value;
            if (value != null) NavigateDetail(_ItemSelected);
            _ItemSelected = null;
            OnPropertyChanged("ItemSelected");
        }
    }

    public ObservableCollection<ClsPageIndex> ListPages
    {
        get { return _listPages; }
        set { _listPages = value; OnPropertyChanged("ListPages"); }
    }

    public VmSettingList()
    {
        ListPages = new ObservableCollection<ClsPageIndex>();

        // _Name is the key NavigateDetail switches on. _Description is the label shown. The Theme
        // label follows MyThemeId: "1" gives one label, and any other id gives the other.
        ListPages.Add(new ClsPageIndex { _Name = "User", _Description = "اطلاعات کاربر", _Img = ""});
        ListPages.Add(new ClsPageIndex { _Name = "Theme", _Description = "ظاهر" + (ClsUtil.MyThemeId == "1" ? 
            " روشن " : " تیره "), _Img = "" });
        ListPages.Add(new ClsPageIndex { _Name = "DNV", _Description = "دانلود نسخه جدید", _Img = "" });
        ListPages.Add(new ClsPageIndex { _Name = "ClearCach", _Description = "پاک کردن کش", _Img = "" });

        ListPages = ListPages;
        OnPropertyChanged("ListPages");
    }
    async void NavigateDetail(ClsPageIndex current)
    {
        // Set before EmptyAll so the cache emptied is the one stored under this application id.
        Barrel.ApplicationId = "braredor-1";
        MainThread.BeginInvokeOnMainThread(async () =>
        {
            IsBusy = true;
            IsEnabled = false;
            switch (current._Name)
            {
                case "ClearCach": Barrel.Current.EmptyAll();
                    ServiceHelper.GetService<IToast>().ShortToast("Cache is Cleared");
                    break;
                case "DNV":
                    await Application.Current.MainPage.Navigation.PushAsync(new NewVersionDownload());
                    break;
                case "RegPay":
                    // The pages below open only when IsUserLogined(true) returns true; otherwise
                    // nothing is pushed.
                    if (!ClsLoginedUser.IsUserLogined(true)) break;
                    await Application.Current.MainPage.Navigation.PushAsync(new invoiceTabMain());
                    break;
                case "User":
                    if (!ClsLoginedUser.IsUserLogined(true)) break;
                    await Application.Current.MainPage.Navigation.PushAsync(new UserProfiles());
                    break;
                case "Theme":
                    // Toggles between "1" and "2". Any id other than "1" switches to "1".
                    if (ClsUtil.MyThemeId == "1")
                        ClsUtil.ChangeTheme("2",false);
                    else
                        ClsUtil.ChangeTheme("1", false);
                    // Index 1 relies on the constructor adding Theme as the second entry. Changing
                    // an item raises no collection event, so ListPages is set to null and back to
                    // force bindings to re-read it.
                    ListPages[1]._Description = "ظاهر" + (ClsUtil.MyThemeId == "1" ? " روشن " : " تیره ");
                    var newcollection = ListPages;
                    ListPages = null;
                    ListPages = newcollection;
                    OnPropertyChanged("ListPages");
                    break;
            }
            // Runs only after any awaited navigation has finished, so the menu stays disabled
            // during the push.
            IsBusy = false;
            IsEnabled = true;
        });
    }
}
