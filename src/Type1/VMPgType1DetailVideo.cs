/*
 * Loads one lesson of type T from ApiDetail plus its id and exposes it to a detail page with audio
 * or video. The constructor starts LoadThis, which fetches on a background task and stores
 * ThisContent. LoadDataToDtlDtl then turns the lesson's timed subtitle lines into DtlDTl rows, or
 * falls back to styled HTML in FixedText when there are none. Next and Prev move through Lessons
 * by GId and reload, SearchAndShowWord opens a word-search page over the same timed lines, and
 * wait brackets each load.
 */
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using ZalvaZo.Portable.AllDb;
using ZalvaZo.Portable.CommonClass;
using ZalvaZo.Portable.FetchBusiness;
using ZalvaZo.Portable.UIModels;
using ZalvaZo.Portable.Utility;

using Microsoft.Extensions.DependencyInjection;

namespace ZalvaZo.Portable.Type1 {
  public class VMPgType1DetailVideo<T> : VmBaseClass where T : GeneralDetail {
    /// <summary>
    /// Prefix for the detail request: the id is appended with no separator, so prefix "lesson/" and
    /// id 12 give "lesson/12".
    /// </summary>
    public string ApiDetail;
    /// <summary>
    /// Ordered lesson list read by Next and Prev; this class never fills it, so whoever creates the
    /// view model must assign it before either runs.
    /// </summary>
    public List<T> Lessons { get; set; }
    public ICss Css1 { get; }
    public int IsAudioVideo {
      get => _IsAudioVideo;
      set {
        _IsAudioVideo = value;
        OnPropertyChanged(nameof(IsAudioVideo));
      }
    }

    private int _IsAudioVideo = 2;
    private bool _IsFixedText;
    public bool IsFixedText {
      get => _IsFixedText;
      set {
        _IsFixedText = value;
        OnPropertyChanged(nameof(IsFixedText));
      }
    }

    public string FixedText {
      get => _FixedText;
      set {
        _FixedText = value;
        OnPropertyChanged(nameof(FixedText));
      }
    }

    private string _FixedText = "";

    public ObservableCollection<ClsAllDtlDtl> DtlDTl {
      get => _DtlDTl;
      set {
        // This setter raises no change notification, so each assignment of DtlDTl is followed by
        // an explicit OnPropertyChanged.
        _DtlDTl = value;
      }
    }

    /// <summary>
    /// The one collection reused for every lesson: LoadDataToDtlDtl clears and refills it, then
    /// assigns it to DtlDTl.
    /// </summary>
    private ObservableCollection<ClsAllDtlDtl> _DtlDTl1 = new ObservableCollection<ClsAllDtlDtl>();
    private ObservableCollection<ClsAllDtlDtl> _DtlDTl;

    public string Mp3Path {
      get => _Mp3Path;
      set {
        _Mp3Path = value;
        OnPropertyChanged(nameof(Mp3Path));
      }
    }

    public string _Mp3Path = "";

    private T _thiscontent;

    public bool EnableTextArea {
      get => _EnableTextArea;
      set {
        _EnableTextArea = value;
        OnPropertyChanged(nameof(EnableTextArea));
      }
    }

    private bool _EnableTextArea = true;
    public ICommand NextTapCommand { get; set; }
    public ICommand PrevTapCommand { get; set; }
    public ICommand SearchAndShowWordCommand { get; set; }

    private async void NextCommand() {
      Next();
    }

    private async void PrevCommand() {
      Prev();
    }

    private async void SearchAndShowWord() {
      
      // Ignores taps while a load or an earlier navigation is still in progress.
      if (wait) return;

      if (ThisContent?.GsubVideo?.LstTimeTxt != null) {
        wait = true;

        await Task.Delay(10);

        PgSearchWordInSrt thispage = new PgSearchWordInSrt();

        ObservableCollection<NewSeries.ClsGetWordsInSrt> ts = new ObservableCollection<NewSeries.ClsGetWordsInSrt>();
        foreach (var item in ThisContent.GsubVideo.LstTimeTxt) {
          // Each timed line becomes a search row that carries the lesson's GMp3 as its media, with
          // IsAudioVideo 2 as used in this view model.
          ts.Add(new NewSeries.ClsGetWordsInSrt() {
            IsAudioVideo = 2,
            conversation_a = ThisContent.GMp3,
            Text = item.Txt,
            FromTime = item.FromTime,
            Totime = item.Totime,
          });
        }

        VmPgSearchWordInSrt vmtest = new VmPgSearchWordInSrt(ts, "");

        thispage.BindingContext = vmtest;

        await Application.Current.MainPage.Navigation.PushAsync(thispage);
        await Task.Delay(10);
        wait = false;
      }
    }

    public bool wait {
      get => _wait;
      set {

        _wait = value;

        if (_wait) {
          // The busy state is mirrored into GridRowIdicatorSize: 40 while waiting, 1 otherwise.
          GridRowIdicatorSize = 40;
        }
        else {
          GridRowIdicatorSize = 1;
        }

        OnPropertyChanged(nameof(wait));
      }
    }


    private bool _wait = false;

    public int GridRowIdicatorSize {
      get => _GridRowIdicatorSize;
      set {
        _GridRowIdicatorSize = value;
        OnPropertyChanged(nameof(GridRowIdicatorSize));
      }
    }

    private int _GridRowIdicatorSize = 1;

    public string mp3Component {
      get => _mp3Component;
      set {
        _mp3Component = value;
        OnPropertyChanged(nameof(mp3Component));
      }
    }

    public string text {
      get => _text;
      set {
        _text = value;
        OnPropertyChanged(nameof(text));
      }
    }

    public string mp3 {
      get => _mp3;
      set {
        _mp3 = value;
        OnPropertyChanged(nameof(mp3));
      }
    }

    private string _mp3Component = "";
    private string _text = string.Empty;
    private string _mp3 = "";

    public T ThisContent {
      get => _thiscontent;
      set {
        _thiscontent = value;
      }
    }

    public VMPgType1DetailVideo() {
    }

    public int _CurrentId;

    /// <summary>
    /// Resolves ICss and stores ApiDetail before LoadThis because the load uses both; the load is
    /// started but not awaited.
    /// </summary>
    public VMPgType1DetailVideo(int id, string __ApiDetail) {
      Css1 = ServiceHelper.GetService<ICss>();
      ApiDetail = __ApiDetail;
      _CurrentId = id;
      LoadThis(id);
    }

    public void Prev() {
      int Currentpagid = _CurrentId;
      // Finds the position of the current lesson by GId. From index 0 the step gives -1, which
      // wraps to the last index. If the id is absent, IndexOf yields -1, the step gives -2, and
      // that also wraps to the last lesson.
      Currentpagid = Lessons.IndexOf(Lessons.Where(x => x.GId == _CurrentId).FirstOrDefault());
      Currentpagid--;
      if (Currentpagid <= -1) {
        Currentpagid = Lessons.Count - 1;
      }

      var c = Lessons[Currentpagid];
      if (c is not null) {
        LoadThis(c.GId);
      }
    }

    public void Next() {
      int Currentpagid = _CurrentId;
      // The same lookup, stepping forward: the last index plus one equals Count and wraps to 0,
      // and an absent id (-1) steps to 0, the first lesson.
      Currentpagid = Lessons.IndexOf(Lessons.Where(x => x.GId == _CurrentId).FirstOrDefault());
      Currentpagid++;
      if (Currentpagid >= Lessons.Count) {
        Currentpagid = 0;
      }

      var c = Lessons[Currentpagid];
      if (c is not null) {
        LoadThis(c.GId);
      }
    }

    async void LoadThis(int id,string NextPrev = "findthis") {
      NextTapCommand = new Command(NextCommand);
      PrevTapCommand = new Command(PrevCommand);
      SearchAndShowWordCommand = new Command(SearchAndShowWord);

      // _CurrentId changes before the fetch, so a Next or Prev issued during the load already
      // steps from the requested lesson.
      _CurrentId = id;
      wait = true;

      var modelpagegetinfo = new ClsHttpCallA<T>();
      await Task.Run(async () => {
        var r = await modelpagegetinfo.CallHttp(ApiDetail + id.ToString(), "", "", "");
        ThisContent = r;
      });

      // A null result stops here, leaving the previous rows and text bound.
      if (ThisContent is null) {
        wait = false;
        return;
      }

      LoadDataToDtlDtl();
      wait = false;
    }
    
    void LoadDataToDtlDtl() {
      Mp3Path = "";

      if (DtlDTl is not null) DtlDTl.Clear();
      // The old rows are cleared and DtlDTl is set to null and announced, so the view lets go of
      // the collection before it is refilled.
      DtlDTl = null;

      _DtlDTl1.Clear();
      IsAudioVideo = 2;
      OnPropertyChanged(nameof(IsAudioVideo));

      OnPropertyChanged(nameof(DtlDTl));
      OnPropertyChanged(nameof(Mp3Path));

      // The rows come from GsubVideo; without its lines the lesson body is shown instead.
      if (ThisContent.GsubVideo?.LstTimeTxt is not null) {
        if (ThisContent.GsubVideo.LstTimeTxt.Count > 0)
        {
          IsFixedText = false;
          FixedText = "";

          for (int i = 0; i <= ThisContent.GsubVideo.LstTimeTxt.Count - 1; i++) {
            var Item = ThisContent.GsubVideo.LstTimeTxt[i];
            // Rows are numbered from 1 through OrderDtlDtl (index 0 gives 1), the times are cast
            // to decimal, and the text is stripped of HTML.
            _DtlDTl1.Add(new ClsAllDtlDtl() {
              FromTime = (decimal)Item.FromTime,
              ToTime = (decimal)Item.Totime,
              Txt = ClsUtil.HtmlToPlainText(Item.Txt),
              OrderDtlDtl = i + 1
            });
          }

          OnPropertyChanged(nameof(DtlDTl));
        }
        else {
          IsFixedText = true;
          // With an empty line list, the lesson's GContent is shown as themed HTML after Css1's
          // bootstrap styles, the same as when GsubVideo or its lines are missing.
          FixedText = Css1.GetAllBootStrap(false) + ClsUtil.SetFontSizeAndTheme(ThisContent.GContent, false);
        }
      }
      else {
        IsFixedText = true;
        FixedText = Css1.GetAllBootStrap(false) + ClsUtil.SetFontSizeAndTheme(ThisContent.GContent, false);
      }

      Mp3Path = ThisContent?.GMp3 ?? "";
      IsAudioVideo = 2;
      // The refilled collection is bound again and every changed property is announced together.
      DtlDTl = _DtlDTl1;
      OnPropertyChanged(nameof(DtlDTl));
      OnPropertyChanged(nameof(Mp3Path));
      OnPropertyChanged(nameof(IsAudioVideo));
      OnPropertyChanged(nameof(IsFixedText));
      OnPropertyChanged(nameof(FixedText));
    }

    async void LoadThis1(int id,string NextPrev = "findthis") {
      wait = true;
      
      var modelpagegetinfo = new ClsHttpCallA<T>();
      await Task.Run(async () => {
        var r = await modelpagegetinfo.CallHttp(ApiDetail + id.ToString(), "", "", "");
        ThisContent = r;
      });

      OnPropertyChanged(nameof(ThisContent));
      if (ThisContent is null) {
        wait = false;
        return;
      }

      _CurrentId = ThisContent.GId;

      string bootstarp = Css1.GetAllBootStrap(true);
      
      string titleForVideo = "";
      if (!string.IsNullOrEmpty(ThisContent.GCaption)) {
        titleForVideo = @"<div style =""position:-webkit-sticky;position:sticky;background-color:LightYellow;color: black;top:0;resize:both;overflow:auto;border:1px solid;"" id=""subtitle-display""> </div> </br>";
      }

      string contentWithStyle = titleForVideo + ClsUtil.SetFontSizeAndTheme(ThisContent.GContent, true);

      text = bootstarp + contentWithStyle + "<br><br>";

      text = ClsUtil.DarkMode("", true) + "<center>" + text + ClsUtil.MakeVideoViewCaption(ThisContent.GMp3, ThisContent.GCaption);
      
      if (ThisContent.GsubVideo.TxtHtml is not null) {
        text = Css1.GetAllBootStrap(false) + ClsUtil.SetFontSizeAndTheme(ThisContent.GsubVideo.TxtHtml.Decrypt3E(ThisContent.GId.ToString()), false);
      }

      OnPropertyChanged(nameof(text));
      wait = false;
    }
  }
}
