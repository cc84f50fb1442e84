/*
 * Fetches a list of T from ApiList into ListPages, keeps the fetched collection as backuplist, and
 * filters it by title as Searchtext changes. Selecting an item opens PgType1Detail with a
 * VMPgType1Detail for that item's GId and hands over the list currently shown.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using ZalvaZo.Portable.FetchBusiness;
using ZalvaZo.Portable.Utility;

using Microsoft.Maui.ApplicationModel;

namespace ZalvaZo.Portable.Type1 {
  public class VMPgType1List<T> : ZalvaZo.Portable.UIModels.VmBaseClass where T : GeneralDetail {

    private T _ItemSelected;

    public T ItemSelected {
      get => _ItemSelected;
      set {
        _ItemSelected = value;
        if (value is not null) NavigateDetail(_ItemSelected.GId);

        // The selection is cleared and announced right after navigating, so the same item can be
        // selected again.
        _ItemSelected = null;
        OnPropertyChanged(nameof(ItemSelected));
      }
    }

    public string ApiList { get; set; }
    public string ApiDetail { get; set; }
    public bool AudioEnabled { get; set; } = true;
    public ICommand ItemTapCommand { get; set; }

    private string _Ttitle_;

    public string Ttitle_ {
      get => _Ttitle_;
      set {
        _Ttitle_ = value;
        OnPropertyChanged(nameof(Ttitle_));
      }
    }

    private bool _wait;

    public bool wait {
      get => _wait;
      set {
        _wait = value;
        OnPropertyChanged(nameof(wait));
      }
    }

    private string _Searchtext;

    public string Searchtext {
      get => _Searchtext;
      set {
        _Searchtext = value;
        SearchList(_Searchtext);
        OnPropertyChanged(nameof(ListPages));
      }
    }

    private ObservableCollection<T> _listPages;
    private ObservableCollection<T> backuplist;

    public ObservableCollection<T> ListPages {
      get => _listPages;
      set {
        _listPages = value;
        OnPropertyChanged(nameof(ListPages));
      }
    }

    private void SearchList(string str) {
      if (str is null) return;

      // An empty string restores the unfiltered list; null leaves the list untouched.
      if (string.IsNullOrEmpty(str)) {
        ListPages = backuplist;
      }
      else {
        // The filtering runs on a pool thread, but the caller waits for it, so ListPages is set
        // before the Searchtext setter returns.
        Task.Run(() => {
          var list = new ObservableCollection<T>(
            (backuplist ?? new ObservableCollection<T>()).Where(itm => itm.GTitle.ToLowerInvariant().Contains(str.ToString().ToLower())).ToList());

          ListPages = new ObservableCollection<T>(list);
          OnPropertyChanged(nameof(ListPages));
        }).Wait();
      }

      OnPropertyChanged(nameof(ListPages));
      OnPropertyChanged(nameof(SearchList));
    }


    public VMPgType1List(string thisapipath) {
      ApiList = thisapipath;
      LoadList();
    }


    public VMPgType1List() {
    }
    
    public async void LoadList() {
      wait = true;

      ListPages = new ObservableCollection<T>();
      var modelpagegetinfo = new ClsHttpCallA<ObservableCollection<T>>();
      
      await Task.Run(async () => {
        var r = await modelpagegetinfo.CallHttp(ApiList, "", "", "");
        ListPages = r;
      });

      // Set only after the fetch completes; a search typed earlier filters a null backuplist and
      // so yields an empty list.
      backuplist = ListPages;

      OnPropertyChanged(nameof(ListPages));

      wait = false;
    }

    protected virtual void NavigateDetail(int _id) {
      MainThread.BeginInvokeOnMainThread(async () => {
        var thispage = new PgType1Detail();

        var vmlist = new VMPgType1Detail<T>(_id,ApiDetail);
        // The detail view model receives the list currently shown, so after a search it steps only
        // through the filtered items.
        vmlist.Lessons = ListPages.ToList();
        vmlist.AudioEnabled = AudioEnabled;

        thispage.BindingContext = vmlist;

        await Application.Current.MainPage.Navigation.PushAsync(thispage);
      });
    }
  }

  public class VmPgType1ListForXaml : VMPgType1List<Listening.EnglishAMinute.ListenAMinute> {
    /// <summary>
    /// This constructor loads nothing; ApiList must be set and LoadList called separately.
    /// </summary>
    public VmPgType1ListForXaml() {
    }

    public VmPgType1ListForXaml(string thisapipath) : base(thisapipath) {

    }
  }
}
