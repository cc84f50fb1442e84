/*
 * A MAUI content view that plays one audio source and keeps a subtitle list in step with it.
 * Setting Mp3Path restarts playback and hooks the position handler. On each position tick, the
 * handler finds the row whose FromTime to ToTime range holds the current second, selects it and
 * scrolls it to the top. Tapping a row goes the other way and seeks the player to that row's
 * FromTime. Both directions share BeforeitemSelected. Both also detach the SelectionChanged
 * handler while they set the selection, so a selection made in code does not start a seek.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using ZalvaZo.Portable.AllDb;
using Microsoft.Maui.Controls;
using Color = System.Drawing.Color;
using System.Runtime.CompilerServices;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls.Shapes;
using CommunityToolkit.Maui.Core.Primitives;

namespace ZalvaZo.Portable.Component
{
	public partial class MyMediElement : ContentView, INotifyPropertyChanged
	{
		/// <summary>
		/// Starts at -10 so that no real row index matches it. SelectCurrentRow sets it to the
		/// index of the row it highlights.
		/// </summary>
		public int Currentrowindex { set; get; } = -10;
		/// <summary>
		/// The last row selected, by either playback or the user. A new selection is compared with
		/// it so the same row is not seeked to or selected twice.
		/// </summary>
		private ClsAllDtlDtl BeforeitemSelected;
		public bool SliderValueChangeEnable = true;
		public MyMediElement()
		{
			InitializeComponent();
			// A single-span vertical grid lays the chapter rows out one per line.
			GridItemsLayout listLayout = new(ItemsLayoutOrientation.Vertical)
			{
				Span = 1,
			};
			LstChapter.ItemsLayout = listLayout;
		}

		public static readonly BindableProperty ListDtlDtlProperty = BindableProperty.Create("ListDtlDtl", typeof(ObservableCollection<ClsAllDtlDtl>), typeof(MyMediElement), null, BindingMode.TwoWay);

		public ObservableCollection<ClsAllDtlDtl> ListDtlDtl
		{
			get { return GetValue(ListDtlDtlProperty) as ObservableCollection<ClsAllDtlDtl>; }
			set
			{
				SetValue(ListDtlDtlProperty, value);

			}
		}
		public static readonly BindableProperty Mp3PathProperty = BindableProperty.Create("Mp3PathProperty", typeof(string), typeof(string), null, BindingMode.TwoWay);

		public string Mp3Path
		{
			get { return GetValue(Mp3PathProperty) as string; }
			set
			{
				SetValue(Mp3PathProperty, value);
			}
		}

		public static readonly BindableProperty ShowTranslateProperty = BindableProperty.Create("ShowTranslateProperty", typeof(bool), typeof(bool), null, BindingMode.TwoWay);
		public bool ShowTranslate
		{
			get { return (bool)GetValue(ShowTranslateProperty); }
			set
			{
				SetValue(ShowTranslateProperty, value);
				if (ListDtlDtl != null)
				{
					foreach (ClsAllDtlDtl itme in ListDtlDtl)
					{
						itme.TxtTranslateShow = value;
					}
				}
			}
		}
		/// <summary>
		/// Static, so every instance of this view shares the one lock that guards position updates.
		/// </summary>
		static object lokme = new object();
		private double _TimeSecondSlider;

		public double TimeSecondSlider
		{
			get => _TimeSecondSlider;

			set
			{
				_TimeSecondSlider = value;
			}

		}

		protected override async void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			base.OnPropertyChanged(propertyName);
			// Bindable property changes arrive here. A new path reloads the player, and a new list
			// becomes the list's item source.
			if (propertyName == Mp3PathProperty.PropertyName)
				SetMyAudio();
			if (propertyName == ListDtlDtlProperty.PropertyName)
				LstChapter.ItemsSource = ListDtlDtl;
			// Also applied here because values set by bindings go through SetValue and skip the
			// ShowTranslate setter.
			if (propertyName == ShowTranslateProperty.PropertyName)
			{
				if (ListDtlDtl != null)
				{
					foreach (ClsAllDtlDtl itme in ListDtlDtl)
					{
						itme.TxtTranslateShow = ShowTranslate;
					}
				}
			}
		}
		private async void SetMyAudio()
		{
			if (MyVidem.CurrentState == MediaElementState.Playing)
			{
				MyVidem.Stop();
			}
			if (string.IsNullOrEmpty(Mp3Path))
				return;
			MyVidem.Source = Mp3Path;
			// Removing the handler before adding it keeps exactly one subscription, even when the
			// path is set several times.
			MyVidem.PositionChanged -= Current_PositionChanged1;
			MyVidem.PositionChanged += Current_PositionChanged1;
			MyVidem.Play();
		}
		private void Current_PositionChanged1(object sender, MediaPositionChangedEventArgs e)
		{
			lock (lokme)
			{
			SliderValueChangeEnable = false;
			// Seconds are cast to decimal to compare with FromTime and ToTime. Both bounds are
			// inclusive, so at 12.0 s with rows 10–12 and 12–15 the first row wins.
			ClsAllDtlDtl rowselected = ListDtlDtl?.Where(d => (decimal)e.Position.TotalSeconds >= d.FromTime && (decimal)e.Position.TotalSeconds <= d.ToTime).FirstOrDefault();

			TimeSecondSlider = e.Position.TotalSeconds;
			if (rowselected != null)
			{
				LstChapter.SelectionChanged -= LstChapter_SelectionChanged;
				if (LstChapter.SelectedItem != rowselected)
				{
					// BeforeitemSelected is set before SelectedItem. If
					// LstChapter_SelectionChanged runs for this change, it then sees the same row
					// and does not seek back.
					MainThread.BeginInvokeOnMainThread(() =>
					{
						BeforeitemSelected = rowselected;
						LstChapter.SelectedItem = rowselected;

						int oo = ListDtlDtl.IndexOf(rowselected);

						LstChapter.ScrollTo(oo, -1, ScrollToPosition.Start, false);

					});
				}
				LstChapter.SelectionChanged += LstChapter_SelectionChanged;

			}
			SliderValueChangeEnable = true;
			}
		}

		private void LstChapter_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			ClsAllDtlDtl rowselected = (ClsAllDtlDtl)e.CurrentSelection.FirstOrDefault();
			if (rowselected != null)
			{
				// Rows typed "fix" are never seek targets.
				if (rowselected.SubtitleType == "fix")
					return;
				if (BeforeitemSelected != rowselected)
				{
					LstChapter.SelectionChanged -= LstChapter_SelectionChanged;
					// FromTime is converted to double seconds; for example, 12.5 seeks to
					// 00:00:12.5.
					MyVidem.SeekTo(TimeSpan.FromSeconds((double)rowselected.FromTime));
					BeforeitemSelected = rowselected;
					LstChapter.SelectedItem = rowselected;
					LstChapter.SelectionChanged += LstChapter_SelectionChanged;
				}
			}
		}

		void SelectCurrentRow(ClsAllDtlDtl rowselected)
		{
			if (rowselected != null && rowselected.SubtitleType != "fix")
			{
				int oo = ListDtlDtl.IndexOf(rowselected);

				if (oo >= 0)
				{
					Currentrowindex = oo;
					if (ListDtlDtl[oo].TxtBackColor != Color.Green)
					{
						ListDtlDtl[oo].TxtBackColor = Color.Green;
						// Setting the slot to null and back makes the collection raise replace
						// events, so the list redraws the row with its green background.
						ListDtlDtl[oo] = null;
						ListDtlDtl[oo] = rowselected;
						base.OnPropertyChanged(nameof(ListDtlDtl));
					}
					BeforeitemSelected = rowselected;

                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        LstChapter.ScrollTo(oo, -1, ScrollToPosition.Start, false);
                    });
                }

			}
		}
		void UnselectBefore(ClsAllDtlDtl rowselected)
		{
			// Resets the previous row to a white background and refreshes its slot the same way.
			// This happens only when both rows are present and the previous one is not already
			// white.
			if (BeforeitemSelected != null && rowselected != null)
				if (BeforeitemSelected.TxtBackColor != Color.White)
				{
					if (BeforeitemSelected != null && rowselected != null)
					{
						BeforeitemSelected.TxtBackColor = Color.White;
						int oo = ListDtlDtl.IndexOf(BeforeitemSelected);
						if (oo >= 0)
						{
							ListDtlDtl[oo] = null;
							ListDtlDtl[oo] = BeforeitemSelected;
							base.OnPropertyChanged(nameof(ListDtlDtl));
						}
					}
				}
		}
		void Playit(int playfrom = -2)
		{
			// Any negative value, including the default -2, resumes playback. Zero or more seeks
			// to that whole second without calling Play.
			if (playfrom < 0)
			{
				MyVidem.Play();
				return;
			}
			MyVidem.SeekTo(TimeSpan.FromSeconds(playfrom));

		}

		void Pause()
		{
			MyVidem.Pause();
		}

		private void Current_PositionChangedDummy(object sender, MediaPositionChangedEventArgs e)
		{

		}
	}


}
