using System.Collections.ObjectModel;
using ZalvaZo.Portable.FetchBusiness;
using ZalvaZo.Portable.UIModels;

namespace ZalvaZo.Portable.Vocabulary
{
    /// <summary>
    /// A searchable list of lessons; choosing one opens its detail page, which gets the list as
    /// shown for previous and next.
    /// </summary>
    public abstract class VmLessonList<T> : VmBaseClass where T : class
    {
        bool _wait;
        public bool wait { get => _wait; set => SetProperty(ref _wait, value); }

        ObservableCollection<T> backuplist = new ObservableCollection<T>();
        ObservableCollection<T> _lessons = new ObservableCollection<T>();
        public ObservableCollection<T> Lessons
        {
            get => _lessons;
            set { _lessons = value; OnPropertyChanged(); OnPropertyChanged("ListPages"); }
        }

        string _Searchtext;
        public string Searchtext
        {
            get => _Searchtext;
            set
            {
                _Searchtext = value;
                // Case-insensitive substring match on the title; an empty text shows every lesson.
                Lessons = string.IsNullOrEmpty(value) ? backuplist
                    : new ObservableCollection<T>(backuplist.Where(l => (TitleOf(l) ?? "").Contains(value, StringComparison.OrdinalIgnoreCase)));
                OnPropertyChanged();
            }
        }

        public T ItemSelected
        {
            get => null;
            set
            {
                if (value != null)
                    Application.Current.MainPage.Navigation.PushAsync(DetailPage(value, Lessons.ToList()));
                OnPropertyChanged();
            }
        }

        protected abstract string TitleOf(T lesson);
        protected abstract ContentPage DetailPage(T lesson, List<T> lessons);

        protected async void LoadList(string path)
        {
            wait = true;
            _Searchtext = "";
            OnPropertyChanged(nameof(Searchtext));
            backuplist = await new ClsHttpCallA<ObservableCollection<T>>().CallHttp(path) ?? new ObservableCollection<T>();
            Lessons = backuplist;
            wait = false;
        }
    }
}
