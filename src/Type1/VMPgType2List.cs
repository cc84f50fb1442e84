/*
 * A two-level browser: groups of Tcmb are fetched from CmbApiList, and the items of the chosen
 * group are fetched from ApiList plus a group key. The constructor starts LoadCmb, which selects
 * the first group to trigger its item load and mirrors all groups into ListBookNew as tabs. Either
 * a group selection or the tab command loads that group's items. Searching by title filters them
 * locally, and selecting an item opens the detail page.
 */
using System.Collections.ObjectModel;
using ZalvaZo.Portable.FetchBusiness;
using ZalvaZo.Portable.UIModels;
using ZalvaZo.Portable.Utility;
using System.Windows.Input;
using Microsoft.Maui.Controls.PlatformConfiguration;
using ZalvaZo.Portable.Component;
using ZalvaZo.Portable.CommonClass;

using Microsoft.Maui.ApplicationModel;

namespace ZalvaZo.Portable.Type1 {
  public class VMPgType2List<T, Tcmb> : VmBaseClass where T : GeneralDetail where Tcmb : BookItem {

    public int _DefaultSelectedIndex;
    public int DefaultSelectedIndex {
      get => _DefaultSelectedIndex;
      set {
        _DefaultSelectedIndex = value;
        OnPropertyChanged(nameof(DefaultSelectedIndex));
      }
    }

    ObservableCollection<ClsTabView> _listBookNew = new ObservableCollection<ClsTabView>();

    public ObservableCollection<ClsTabView> ListBookNew {
      get => _listBookNew;
      set => _listBookNew = value;
    }
    /// <summary>
    /// A new Command is built on each read; it expects an array holding the tapped ClsTabView first
    /// and a CarouselView second.
    /// </summary>
    public ICommand ListBookSelectCommand => new Command<object[]>(ListBookSelected);

    Tcmb _CmbSelecteditem;
    public Tcmb CmbSelecteditem {
      get => _CmbSelecteditem;
      set {
        // A null selection is ignored, and the previous group stays selected.
        if (value is not null) {
          _CmbSelecteditem = value;
          // The search text is cleared before loading, so the new group's list is not filtered by
          // old text.
          Searchtext = "";
          string cmd = "";
          // The group key is the numeric id when it is positive, else the MyProperty1 text: id 7
          // loads ApiList + "7", while id 0 with text "abc" loads ApiList + "abc".
          if (value.MyPropertyId > 0) {
            cmd = value.MyPropertyId.ToString();
          }
          else {
            cmd = value.MyProperty1;
          }

          LoadList(cmd);
        }
      }
    }

    ObservableCollection<Tcmb> _ListGroup;


    public ObservableCollection<Tcmb> ListGroup {
      get => _ListGroup;
      set => _ListGroup = value;
    }

    T _ItemSelected;

    public T ItemSelected {
      get => _ItemSelected;
      set {
        _ItemSelected = value;
        if (value is not null) NavigateDetail(_ItemSelected.GId);

        _ItemSelected = null;
        OnPropertyChanged(nameof(ItemSelected));
      }
    }

    public string ApiList { get; set; }
    public string CmbApiList { get; set; }
    public string ApiDetail { get; set; }
    public bool AudioEnabled { get; set; } = true;
    public ICommand ItemTapCommand { get; set; }

    private string _Ttitle_ = "";
    public string Ttitle_ {
      get => _Ttitle_;
      set {
        _Ttitle_ = value ?? "";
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

    string _Searchtext;

    public string Searchtext {
      get => _Searchtext;
      set {
        _Searchtext = value;
        SearchList(_Searchtext);
        OnPropertyChanged(nameof(ListPages));
      }
    }

    ObservableCollection<T> _listPages;
    ObservableCollection<T> backuplist;

    public ObservableCollection<T> ListPages {
      get => _listPages;
      set {
        _listPages = value;
        OnPropertyChanged(nameof(ListPages));
      }
    }

    void SearchList(string str) {
      if (str is null) return;

      if (string.IsNullOrEmpty(str)) {
        ListPages = backuplist;
      }
      else {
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

    public VMPgType2List(string CmbThisApiPath, string thisapipath) {
      ApiList = thisapipath;
      CmbApiList = CmbThisApiPath;
      // Initiate is started but not awaited, so the constructor returns before the groups arrive.
      Initiate();
    }

    async Task Initiate() {
      await LoadCmb();
    }


    public VMPgType2List() {
    }

    async void ItemTapped() {
    }
    
    public async Task LoadCmb() {
      wait = true;
      var modelpagegetinfo = new ClsHttpCallA<ObservableCollection<Tcmb>>();
      ListGroup = await modelpagegetinfo.CallHttp(CmbApiList, "", "", "");

      if (ListGroup.Count > 0) {
        // Selecting the first group here starts its item load through the CmbSelecteditem setter,
        // before the tabs below are built.
        CmbSelecteditem = ListGroup[0];
      }

      OnPropertyChanged(nameof(ListGroup));


      // The tabs are rebuilt from scratch, one per group in group order, and DefaultSelectedIndex
      // 0 matches the group selected above.
      ListBookNew.Clear();
      foreach (var item in ListGroup) {
        ListBookNew.Add(new ClsTabView {
          Id = item.MyPropertyId,
          _Description = item.MyProperty1
        });
      }

      OnPropertyChanged(nameof(ListBookNew));
      DefaultSelectedIndex = 0;

      wait = false;
    }

    public async void LoadList(string ThisGroup) {
      wait = true;
      ItemTapCommand = new Command(ItemTapped);
      ListPages = new ObservableCollection<T>();
      var modelpagegetinfo = new ClsHttpCallA<ObservableCollection<T>>();

      ListPages = await modelpagegetinfo.CallHttp(ApiList + ThisGroup, "", "", "");

      // The fetched list becomes the base for searches and replaces the previous group's.
      backuplist = ListPages;

      OnPropertyChanged(nameof(ListPages));

      wait = false;
    }

    protected virtual async Task NavigateDetail(int _id) {
      // wait stays raised while the detail page and its view model are built and pushed; the
      // Lessons handed over are the items currently shown, filtered or not.
      wait = true;
      await Task.Delay(1);
      var thispage = new PgType1Detail();


      var vmlist = new VMPgType1Detail<T>(_id, ApiDetail);
      vmlist.Lessons = ListPages.ToList();
      vmlist.AudioEnabled = AudioEnabled;


      thispage.BindingContext = vmlist;

      await Application.Current.MainPage.Navigation.PushAsync(thispage);

      wait = false;
    }

    private void ListBookSelected(object[] parameters) {
      var ds = parameters[0] as ClsTabView;
      CarouselView cr = parameters[1] as CarouselView;

      string Cmd = "";
      if (ds is not null) {
        // Same key rule as CmbSelecteditem: a positive Id wins, otherwise the description is used;
        // a missing ClsTabView does nothing.
        if (ds.Id > 0) {
          Cmd = ds.Id.ToString() ?? "";
        }
        else {
          Cmd = ds._Description ?? "";
        }
      }
      else {
        return;
      }

      LoadList(Cmd);
    }
  }
}
