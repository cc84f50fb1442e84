using System.Collections.ObjectModel;
using System.Windows.Input;
using ZalvaZo.Portable.CommonClass;
using ZalvaZo.Portable.FetchBusiness;
using ZalvaZo.Portable.Type1;
using ZalvaZo.Portable.Utility;

namespace ZalvaZo.Portable.UIModels;

/// <summary>
/// Lessons by category under one API prefix: {api}ListCategory gives the tabs,
/// {api}ListThisCategory/{key} the lessons (shown as Lessons), {api}findthis/{id} one lesson.
/// </summary>
public class VmTabbedLessons<T> : VMPgType2List<T, BookItem> where T : GeneralDetail
{
    public VmTabbedLessons(string api) : base(api + "ListCategory", api + "ListThisCategory/")
    {
        ApiDetail = api + "findthis/";
        PropertyChanged += (s, e) => { if (e.PropertyName == nameof(ListPages)) OnPropertyChanged(nameof(Lessons)); };
    }

    public ObservableCollection<T> Lessons => ListPages;
}

/// <summary>
/// One lesson of a list: fetched from ApiDetail + id and shown by Show; the &lt; and &gt; commands
/// step through Lessons by GId and wrap around at either end.
/// </summary>
public abstract class VmLessonDetail<T> : VmBaseClass where T : GeneralDetail
{
    public ICss Css1 { get; }
    public string ApiDetail { get; }
    public List<T> Lessons { get; set; } = new();
    public T ThisContent { get; private set; }
    public int _CurrentId;
    public ICommand NextTapCommand { get; }
    public ICommand PrevTapCommand { get; }

    bool _wait;
    /// <summary>The indicator row is 40 high while loading and 1 otherwise.</summary>
    public bool wait { get => _wait; set { _wait = value; GridRowIdicatorSize = value ? 40 : 1; OnPropertyChanged(nameof(wait)); } }
    int _GridRowIdicatorSize = 1;
    public int GridRowIdicatorSize { get => _GridRowIdicatorSize; set { _GridRowIdicatorSize = value; OnPropertyChanged(nameof(GridRowIdicatorSize)); } }

    protected VmLessonDetail(string apiDetail)
    {
        Css1 = ServiceHelper.GetService<ICss>();
        ApiDetail = apiDetail;
        NextTapCommand = new Command(() => _ = Step(1));
        PrevTapCommand = new Command(() => _ = Step(-1));
    }

    /// <summary>The lesson <paramref name="by"/> places away from the current one, wrapping around.</summary>
    public T Neighbour(int by)
    {
        if (Lessons.Count == 0)
            return null;
        int i = Lessons.FindIndex(x => x.GId == _CurrentId);
        return Lessons[((i < 0 ? 0 : i + by) % Lessons.Count + Lessons.Count) % Lessons.Count];
    }

    public async Task Step(int by)
    {
        var next = Neighbour(by);
        if (next != null)
            await LoadThis(next.GId);
    }

    public async Task LoadThis(int id)
    {
        wait = true;
        var content = await new ClsHttpCallA<T>().CallHttp(ApiDetail + id, "", "", "");
        if (content != null && content.GId != 0)
        {
            ThisContent = content;
            _CurrentId = content.GId;
            Show(content);
        }
        wait = false;
    }

    protected abstract void Show(T content);

    /// <summary>Pushes the lesson page bound to this view model, then loads the lesson.</summary>
    public async Task Open(Page page, IEnumerable<T> lessons, int id)
    {
        Lessons = lessons.ToList();
        page.BindingContext = this;
        await Application.Current.MainPage.Navigation.PushAsync(page);
        await LoadThis(id);
    }
}
