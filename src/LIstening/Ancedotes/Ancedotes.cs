/*
 * Drives a list page and a detail page for anecdotes, both filled from HTTP calls through
 * ClsHttpCallA. VMAncedotesList loads the book levels and turns them into tab entries. It selects
 * the first level and loads that level's anecdotes. Picking one anecdote pushes an AncedotesDtl
 * page bound to a new VMAncedotesDtl. That view model fetches the anecdote and can step to the
 * next or previous one. It also builds the HTML text the page shows. Each view model raises wait
 * while a call is in progress.
 */
using ZalvaZo.Portable.CommonClass;
using ZalvaZo.Portable.FetchBusiness;
using ZalvaZo.Portable.UIModels;
using ZalvaZo.Portable.Utility;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace ZalvaZo.Portable.Listening.Ancedotes
{
	/// <summary>
	/// Shape of one anecdote from the Ancedotes endpoints, used both as a list row and as detail
	/// content.
	/// </summary>
	public class ClsAncedotes
	{
		public int id { get; set; }
		public string booklevel { get; set; }
		private string _text;
		public string text
		{
			get { return _text; }
			// Any assignment goes through EncDec.Decrypt2E, so the getter returns the transformed
			// value rather than the raw input.
			set { _text = EncDec.Decrypt2E(value); }
		}
		public string UnitName { get; set; }
		public string mp3 { get; set; }
		public string image { get; set; }
	}



	/// <summary>
	/// One book level; its booklevel is both a tab label and the path segment for ListThisCategory.
	/// </summary>
	public class ClsCategory
	{
		public string booklevel { get; set; }
	}


	/// <summary>
	/// Keeps the id and book level of the anecdote last shown, so Next and Prev ask the server
	/// relative to it.
	/// </summary>
	class VMAncedotesDtl : VmBaseClass
	{
		public ICss Css1 { get; }
		private ClsAncedotes _thiscontent;
		public int _CurrentId;
		public string? _CurrenBookLevel;
		private bool _wait;
		/// <summary>
		/// Also sets GridRowIdicatorSize: 40 while busy, 1 when idle.
		/// </summary>
		public bool wait
		{
			get { return _wait; }
			set
			{
				_wait = value;
				if (_wait)
				{
					GridRowIdicatorSize = 40;
				}
				else
				{
					GridRowIdicatorSize = 1;
				}
				OnPropertyChanged("wait");
			}
		}
		private int _GridRowIdicatorSize = 1;
		public int GridRowIdicatorSize
		{
			get { return _GridRowIdicatorSize; }
			set
			{
				_GridRowIdicatorSize = value;
				OnPropertyChanged(nameof(GridRowIdicatorSize));
			}
		}

		private string _mp3Component;
		public string mp3Component
		{
			get { return _mp3Component; }
			set
			{
				_mp3Component = value;
				OnPropertyChanged(nameof(mp3Component));
			}
		}
		private string _lesson;
		public string lesson
		{
			get { return _lesson; }
			set
			{
				_lesson = value;
				OnPropertyChanged(nameof(lesson));
			}
		}
		private string _text = "";
		public string text
		{
			get { return _text; }
			set
			{
				_text = value;
				OnPropertyChanged(nameof(text));
			}
		}
		private string _mp3;
		public string mp3
		{
			get { return _mp3; }
			set
			{
				_mp3 = value;
				OnPropertyChanged(nameof(mp3));
			}
		}

		public ClsAncedotes ThisContent
		{
			get { return (_thiscontent); }
			set
			{
				_thiscontent = value;
				OnPropertyChanged(nameof(text));
			}
		}


		/// <summary>
		/// LoadThis is not awaited, so this constructor returns before content arrives; the
		/// parameterless one loads nothing.
		/// </summary>
		public VMAncedotesDtl(int id)
		{
			Css1 = ServiceHelper.GetService<ICss>();
			_CurrentId = id;
			LoadThis(id);
		}
		public VMAncedotesDtl()
		{
			Css1 = ServiceHelper.GetService<ICss>();

		}

		public ICommand NextTapCommand { get; set; }
		public ICommand PrevTapCommand { get; set; }
		public ICommand AllDicTapCommand { get; set; }
		private async void AllDicCommand()
		{
			ClsUtil.ShowDic("", true);
		}

		private async void NextCommand()
		{
			Next();
		}
		private async void PrevCommand()
		{
			Prev();
		}

		/// <summary>
		/// With id 12 and level "A1" loaded, Next requests "Ancedotes/FindNext/12/A1".
		/// </summary>
		public void Prev()
		{
			LoadThis(_CurrentId, "FindPrev", _CurrenBookLevel);
		}
		public void Next()
		{
			LoadThis(_CurrentId, "FindNext", _CurrenBookLevel);
		}

		private async void LoadThis(int id, string NextPrev = "findthis", string? booklevel = null)
		{
			// Commands are assigned here, not in the constructors, so they exist only once a load
			// has started.
			NextTapCommand = new Command(NextCommand);
			PrevTapCommand = new Command(PrevCommand);
			AllDicTapCommand = new Command(AllDicCommand);
			wait = true;
			ClsHttpCallA<ClsAncedotes?> t1 = new ClsHttpCallA<ClsAncedotes?>();
			// For id 7 with defaults the path is "Ancedotes/findthis/7"; the level is appended
			// only when non-empty.
			string callingapi = "Ancedotes/" + NextPrev + "/" + id.ToString();
			if (!String.IsNullOrEmpty(booklevel)) callingapi += "/" + booklevel;
			await Task.Run(() =>
			{
				// Blocking on the call inside Task.Run keeps that wait off the calling thread.
				ThisContent = t1.CallHttp(callingapi).GetAwaiter().GetResult();
			});
			// On a null result, the id, level and text from the previous load stay as they were.
			if (ThisContent == null)
			{
				wait = false;
				return;
			}
			_CurrentId = ThisContent.id;
			_CurrenBookLevel = ThisContent.booklevel;
			lesson = ThisContent.UnitName;

			string jscode = Css1.GetAllBootStrap(true);

			string thistext = ThisContent.text;


			string textresult = "";
			// A centred image up to 400px wide goes above the anecdote text; the whole is passed
			// through SetFontSizeAndTheme and prefixed with the GetAllBootStrap output.
			textresult += "<img src=\"" + ThisContent.image + "\" style=\"width:100%;max-width:400px;margin-left:auto;margin-right:auto;text-align:center;display:block;\">";

			textresult += "<br>" + thistext;

			mp3 = ThisContent.mp3;

			text = jscode + ClsUtil.SetFontSizeAndTheme(textresult);
			wait = false;
		}

	}


	/// <summary>
	/// Book levels reach LessonList either through SelectedItem or through a tab tap via
	/// ListBookSelectCommand.
	/// </summary>
	public class VMAncedotesList : VmBaseClass
	{
		private ObservableCollection<ClsAncedotes> _lessons;
		private ObservableCollection<ClsCategory> _listBook;
		private int selectedIndex;
		private ClsCategory? selectedItem;
		private ClsAncedotes _ItemSelected;
		private bool _wait;
		// The level asked for last; an answer for an earlier one that comes after it is dropped.
		private string? _lastbook;
		public int _DefaultSelectedIndex;
		private ObservableCollection<ZalvaZo.Portable.Component.ClsTabView> _listBookNew = new ObservableCollection<ZalvaZo.Portable.Component.ClsTabView>();

		public int DefaultSelectedIndex
		{
			get { return _DefaultSelectedIndex; }
			set
			{
				_DefaultSelectedIndex = value;
				OnPropertyChanged(nameof(DefaultSelectedIndex));
			}
		}

		public ObservableCollection<ZalvaZo.Portable.Component.ClsTabView> ListBookNew
		{
			get { return _listBookNew; }
			set
			{
				_listBookNew = value;
			}
		}
		/// <summary>
		/// Needs at least two parameters, but only the first one's _Description is used as the
		/// level; each get returns a new Command.
		/// </summary>
		public ICommand ListBookSelectCommand
		{
			get
			{
				return new Command<object[]>((parameters) =>
				{
					ZalvaZo.Portable.Component.ClsTabView? param1 = parameters[0] as ZalvaZo.Portable.Component.ClsTabView;
					ZalvaZo.Portable.Component.ClsTabView? param2 = parameters[1] as ZalvaZo.Portable.Component.ClsTabView;
					LessonList(param1._Description);
				});
			}
		}

		/// <summary>
		/// A non-null value starts navigation, then the property is reset to null and notified, so
		/// the same row can be tapped again.
		/// </summary>
		public ClsAncedotes ItemSelected
		{
			get { return _ItemSelected; }
			set
			{
				_ItemSelected = value;
				if (value != null)
					NavigateDetail(_ItemSelected.id);
				_ItemSelected = null;
				OnPropertyChanged(nameof(ItemSelected));
			}
		}

		public bool wait
		{
			get { return _wait; }
			set
			{
				_wait = value;
				OnPropertyChanged("wait");
			}
		}


		public ObservableCollection<ClsAncedotes> Lessons
		{
			get { return _lessons; }
			set
			{
				_lessons = value;
				OnPropertyChanged(nameof(Lessons));
			}
		}

		public ICommand ItemTapCommand { get; set; }
		public int SelectedIndex
		{
			get => selectedIndex;
			set
			{
				if (selectedIndex != value)
				{
					selectedIndex = value;
					OnPropertyChanged(nameof(SelectedIndex));
				}
			}
		}
		/// <summary>
		/// Only a changed, non-null selection reloads the list; no change notification is raised.
		/// </summary>
		public ClsCategory? SelectedItem
		{
			get => selectedItem; set
			{
				if (selectedItem != value)
				{
					selectedItem = value;
					if (value != null)
						LessonList(value.booklevel);
				}
			}
		}
		public ObservableCollection<ClsCategory> ListBook
		{
			get { return _listBook; }
			set
			{
				_listBook = value;
			}
		}

		public VMAncedotesList()
		{
			InitiatAll();
		}

		/// <summary>
		/// Not awaited by the constructor. A null response becomes an empty collection. The first
		/// level is selected before the tabs are built, so its list starts loading first, and
		/// DefaultSelectedIndex 0 matches that tab.
		/// </summary>
		private async Task InitiatAll()
		{
			wait = true;

			ListBook = await new ClsHttpCallA<ObservableCollection<ClsCategory>?>().CallHttp("Ancedotes/listcategory") ?? new ObservableCollection<ClsCategory>();

			if (ListBook.Count > 0)
			{
				SelectedItem = ListBook[0];
			}

			OnPropertyChanged(nameof(ListBook));


			ListBookNew.Clear();
			foreach (var item in ListBook)
			{
				ListBookNew.Add(new ZalvaZo.Portable.Component.ClsTabView() { Id = 0, _Description = item.booklevel });
			}
			OnPropertyChanged(nameof(ListBookNew));


			DefaultSelectedIndex = 0;

			wait = false;
		}



		/// <summary>
		/// _lastbook is set before awaiting. If level A is requested and then B, an answer for A
		/// that arrives after B was requested is dropped.
		/// </summary>
		public async Task LessonList(string thisbook)
		{
			wait = true;
			_lastbook = thisbook;
			await Task.Delay(10);

			ClsHttpCallA<ObservableCollection<ClsAncedotes>?> ch = new ClsHttpCallA<ObservableCollection<ClsAncedotes>?>();
			await Task.Run(async () =>
			{
				ObservableCollection<ClsAncedotes>? result = await ch.CallHttp("Ancedotes/ListThisCategory/" + thisbook);
				if (thisbook != _lastbook) return;
				// A null result clears the list.
				Lessons = result;
			});

			OnPropertyChanged(nameof(Lessons));
			await Task.Delay(10);

			// Each call clears wait when it ends, even if a later call is still pending.
			wait = false;
		}

		/// <summary>
		/// Returns at once while wait is true, so taps during a load or an ongoing push are
		/// ignored. The new detail view model starts its own fetch.
		/// </summary>
		private async Task NavigateDetail(int _id)
		{
			if (wait)
				return;
			await Task.Delay(1);
			wait = true;
			AncedotesDtl dtl = new AncedotesDtl();
			VMAncedotesDtl vM = new VMAncedotesDtl(_id);
			dtl.BindingContext = vM;
			await Application.Current.MainPage.Navigation.PushAsync(dtl);
			wait = false;
			await Task.Delay(1);
		}

	}


}
