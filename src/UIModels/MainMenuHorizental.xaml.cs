/*
 * Builds the main menu page in code: a spinner bound to "wait", a search entry and nine labelled
 * horizontal carousels, each bound to its own list on a new VMMainMenuHorizental, all sharing one
 * two-way ItemSelected binding.
 */
using ZalvaZo.Portable.Component;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Graphics;
using Newtonsoft.Json;

namespace ZalvaZo.Portable.UIModels
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MainMenuHorizental : ContentPage
	{
		private ActivityIndicator activityindicator;
		private CollectionView CollView1;
		private CollectionView CollView2;
		private CollectionView CollView3;
		private CollectionView CollView4;
		private CollectionView CollView5;
		private CollectionView CollViewg;
		private CollectionView CollView6;
		private CollectionView CollView7;
		private CollectionView CollView9;

		public MainMenuHorizental()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Each carousel's items load through a per-section state object that holds its template,
		/// carousel and ancestor layouts.
		/// </summary>
		private void InitializeComponent()
		{
			BindingContext = new VMMainMenuHorizental();

			var rootLayout = new StackLayout { VerticalOptions = LayoutOptions.FillAndExpand };

			activityindicator = new ActivityIndicator
			{
				Scale = 0.5,
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center,
				Color = Colors.Red,
				BackgroundColor = Colors.Transparent
			};
			activityindicator.SetBinding(ActivityIndicator.IsRunningProperty, new Binding("wait"));
			activityindicator.SetBinding(VisualElement.IsEnabledProperty, new Binding("wait"));
			activityindicator.SetBinding(VisualElement.IsVisibleProperty, new Binding("wait"));
			var indicatorLayout = new StackLayout();
			indicatorLayout.Children.Add(activityindicator);
			rootLayout.Children.Add(indicatorLayout);

			var searchEntry = new MyEntery();
			searchEntry.SetValue(Microsoft.Maui.Controls.Compatibility.Layout.PaddingProperty, new Thickness(35, 10, 35, 1));
			searchEntry.SetBinding(MyEntery.TextProperty, new Binding("Searchtext", BindingMode.TwoWay));
			searchEntry.SetBinding(MyEntery.TextChangedCommandProperty, new Binding("MyEntryTxtChangeCommand"));
			rootLayout.Children.Add(searchEntry);

			var scrollView = new ScrollView
			{
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand
			};
			var sectionsLayout = new StackLayout
			{
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand
			};

			// Listening
			var listeningLayout = new StackLayout { Padding = new Thickness(15, 5, 0, 0) };
			listeningLayout.Children.Add(new Label { Text = "Listening", TextColor = Colors.Green });
			CollView1 = new CollectionView
			{
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				HeightRequest = 210,
				SelectionMode = SelectionMode.Single,
				ItemsLayout = new LinearItemsLayout(ItemsLayoutOrientation.Horizontal) { ItemSpacing = 5 }
			};
			CollView1.SetBinding(ItemsView.ItemsSourceProperty, new Binding("ListPagesListening"));
			CollView1.SetBinding(SelectableItemsView.SelectedItemProperty, new Binding("ItemSelected", BindingMode.TwoWay));
			var listeningItemTemplate = new DataTemplate();
			var listeningTemplateState = new ListeningTemplateState();
			listeningTemplateState.parentValues = new object[] { listeningItemTemplate, CollView1, listeningLayout, sectionsLayout, scrollView, rootLayout, this };
			listeningTemplateState.root = this;
			listeningItemTemplate.LoadTemplate = listeningTemplateState.LoadDataTemplate;
			CollView1.ItemTemplate = listeningItemTemplate;
			listeningLayout.Children.Add(CollView1);
			sectionsLayout.Children.Add(listeningLayout);

			// Reading
			var readingLayout = new StackLayout { Padding = new Thickness(15, 15, 0, 0) };
			readingLayout.Children.Add(new Label { Text = "Reading", TextColor = Colors.Green });
			CollView2 = new CollectionView
			{
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				HeightRequest = 210,
				SelectionMode = SelectionMode.Single,
				ItemsLayout = new LinearItemsLayout(ItemsLayoutOrientation.Horizontal) { ItemSpacing = 5 }
			};
			CollView2.SetBinding(ItemsView.ItemsSourceProperty, new Binding("ListPagesReading"));
			CollView2.SetBinding(SelectableItemsView.SelectedItemProperty, new Binding("ItemSelected", BindingMode.TwoWay));
			var readingItemTemplate = new DataTemplate();
			var readingTemplateState = new ReadingTemplateState();
			readingTemplateState.parentValues = new object[] { readingItemTemplate, CollView2, readingLayout, sectionsLayout, scrollView, rootLayout, this };
			readingTemplateState.root = this;
			readingItemTemplate.LoadTemplate = readingTemplateState.LoadDataTemplate;
			CollView2.ItemTemplate = readingItemTemplate;
			readingLayout.Children.Add(CollView2);
			sectionsLayout.Children.Add(readingLayout);

			// Speaking
			var speakingLayout = new StackLayout { Padding = new Thickness(15, 15, 0, 0) };
			speakingLayout.Children.Add(new Label { Text = "Speaking", TextColor = Colors.Green });
			CollView3 = new CollectionView
			{
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				HeightRequest = 210,
				SelectionMode = SelectionMode.Single,
				ItemsLayout = new LinearItemsLayout(ItemsLayoutOrientation.Horizontal) { ItemSpacing = 5 }
			};
			CollView3.SetBinding(ItemsView.ItemsSourceProperty, new Binding("ListPagesSpeaking"));
			CollView3.SetBinding(SelectableItemsView.SelectedItemProperty, new Binding("ItemSelected", BindingMode.TwoWay));
			var speakingItemTemplate = new DataTemplate();
			var speakingTemplateState = new SpeakingTemplateState();
			speakingTemplateState.parentValues = new object[] { speakingItemTemplate, CollView3, speakingLayout, sectionsLayout, scrollView, rootLayout, this };
			speakingTemplateState.root = this;
			speakingItemTemplate.LoadTemplate = speakingTemplateState.LoadDataTemplate;
			CollView3.ItemTemplate = speakingItemTemplate;
			speakingLayout.Children.Add(CollView3);
			sectionsLayout.Children.Add(speakingLayout);

			// Vocabulary
			var vocabularyLayout = new StackLayout { Padding = new Thickness(15, 15, 0, 0) };
			vocabularyLayout.Children.Add(new Label { Text = "Vocabulary", TextColor = Colors.Green });
			CollView4 = new CollectionView
			{
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				HeightRequest = 210,
				SelectionMode = SelectionMode.Single,
				ItemsLayout = new LinearItemsLayout(ItemsLayoutOrientation.Horizontal) { ItemSpacing = 5 }
			};
			CollView4.SetBinding(ItemsView.ItemsSourceProperty, new Binding("ListPagesVocabulary"));
			CollView4.SetBinding(SelectableItemsView.SelectedItemProperty, new Binding("ItemSelected", BindingMode.TwoWay));
			var vocabularyItemTemplate = new DataTemplate();
			var vocabularyTemplateState = new VocabularyTemplateState();
			vocabularyTemplateState.parentValues = new object[] { vocabularyItemTemplate, CollView4, vocabularyLayout, sectionsLayout, scrollView, rootLayout, this };
			vocabularyTemplateState.root = this;
			vocabularyItemTemplate.LoadTemplate = vocabularyTemplateState.LoadDataTemplate;
			CollView4.ItemTemplate = vocabularyItemTemplate;
			vocabularyLayout.Children.Add(CollView4);
			sectionsLayout.Children.Add(vocabularyLayout);

			// Grammar
			var grammarLayout = new StackLayout { Padding = new Thickness(15, 15, 0, 0) };
			grammarLayout.Children.Add(new Label { Text = "Grammar", TextColor = Colors.Green });
			CollView5 = new CollectionView
			{
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				HeightRequest = 210,
				SelectionMode = SelectionMode.Single,
				ItemsLayout = new LinearItemsLayout(ItemsLayoutOrientation.Horizontal) { ItemSpacing = 5 }
			};
			CollView5.SetBinding(ItemsView.ItemsSourceProperty, new Binding("ListPagesGrammar"));
			CollView5.SetBinding(SelectableItemsView.SelectedItemProperty, new Binding("ItemSelected", BindingMode.TwoWay));
			var grammarItemTemplate = new DataTemplate();
			var grammarTemplateState = new GrammarTemplateState();
			grammarTemplateState.parentValues = new object[] { grammarItemTemplate, CollView5, grammarLayout, sectionsLayout, scrollView, rootLayout, this };
			grammarTemplateState.root = this;
			grammarItemTemplate.LoadTemplate = grammarTemplateState.LoadDataTemplate;
			CollView5.ItemTemplate = grammarItemTemplate;
			grammarLayout.Children.Add(CollView5);
			sectionsLayout.Children.Add(grammarLayout);

			// Writing
			var writingLayout = new StackLayout { Padding = new Thickness(15, 15, 0, 0) };
			writingLayout.Children.Add(new Label { Text = "Writing", TextColor = Colors.Green });
			CollViewg = new CollectionView
			{
				HorizontalOptions = LayoutOptions.StartAndExpand,
				HeightRequest = 210,
				SelectionMode = SelectionMode.Single,
				ItemsLayout = new LinearItemsLayout(ItemsLayoutOrientation.Horizontal) { ItemSpacing = 5 }
			};
			CollViewg.SetBinding(ItemsView.ItemsSourceProperty, new Binding("ListPagesWritting"));
			CollViewg.SetBinding(SelectableItemsView.SelectedItemProperty, new Binding("ItemSelected", BindingMode.TwoWay));
			var writingItemTemplate = new DataTemplate();
			var writingTemplateState = new WritingTemplateState();
			writingTemplateState.parentValues = new object[] { writingItemTemplate, CollViewg, writingLayout, sectionsLayout, scrollView, rootLayout, this };
			writingTemplateState.root = this;
			writingItemTemplate.LoadTemplate = writingTemplateState.LoadDataTemplate;
			CollViewg.ItemTemplate = writingItemTemplate;
			writingLayout.Children.Add(CollViewg);
			sectionsLayout.Children.Add(writingLayout);

			// Series and films
			var seriesLayout = new StackLayout { Padding = new Thickness(15, 15, 0, 0) };
			seriesLayout.Children.Add(new Label { Text = "Series-Film", TextColor = Colors.Green });
			CollView6 = new CollectionView
			{
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				HeightRequest = 210,
				SelectionMode = SelectionMode.Single,
				ItemsLayout = new LinearItemsLayout(ItemsLayoutOrientation.Horizontal) { ItemSpacing = 5 }
			};
			CollView6.SetBinding(ItemsView.ItemsSourceProperty, new Binding("ListPagesSeries"));
			CollView6.SetBinding(SelectableItemsView.SelectedItemProperty, new Binding("ItemSelected", BindingMode.TwoWay));
			var seriesItemTemplate = new DataTemplate();
			var seriesTemplateState = new SeriesFilmTemplateState();
			seriesTemplateState.parentValues = new object[] { seriesItemTemplate, CollView6, seriesLayout, sectionsLayout, scrollView, rootLayout, this };
			seriesTemplateState.root = this;
			seriesItemTemplate.LoadTemplate = seriesTemplateState.LoadDataTemplate;
			CollView6.ItemTemplate = seriesItemTemplate;
			seriesLayout.Children.Add(CollView6);
			sectionsLayout.Children.Add(seriesLayout);

			// Test
			var testLayout = new StackLayout { Padding = new Thickness(15, 15, 0, 0) };
			testLayout.Children.Add(new Label { Text = "Test", TextColor = Colors.Green });
			CollView7 = new CollectionView
			{
				HorizontalOptions = LayoutOptions.StartAndExpand,
				HeightRequest = 210,
				SelectionMode = SelectionMode.Single,
				ItemsLayout = new LinearItemsLayout(ItemsLayoutOrientation.Horizontal) { ItemSpacing = 5 }
			};
			CollView7.SetBinding(ItemsView.ItemsSourceProperty, new Binding("ListPagesTest"));
			CollView7.SetBinding(SelectableItemsView.SelectedItemProperty, new Binding("ItemSelected", BindingMode.TwoWay));
			var testItemTemplate = new DataTemplate();
			var testTemplateState = new TestTemplateState();
			testTemplateState.parentValues = new object[] { testItemTemplate, CollView7, testLayout, sectionsLayout, scrollView, rootLayout, this };
			testTemplateState.root = this;
			testItemTemplate.LoadTemplate = testTemplateState.LoadDataTemplate;
			CollView7.ItemTemplate = testItemTemplate;
			testLayout.Children.Add(CollView7);
			sectionsLayout.Children.Add(testLayout);

			// Podcast and radio
			var podcastLayout = new StackLayout { Padding = new Thickness(15, 15, 0, 0) };
			podcastLayout.Children.Add(new Label { Text = "Podcast And Radio", TextColor = Colors.Green });
			CollView9 = new CollectionView
			{
				HorizontalOptions = LayoutOptions.StartAndExpand,
				HeightRequest = 210,
				SelectionMode = SelectionMode.Single,
				ItemsLayout = new LinearItemsLayout(ItemsLayoutOrientation.Horizontal) { ItemSpacing = 5 }
			};
			CollView9.SetBinding(ItemsView.ItemsSourceProperty, new Binding("ListPagesRadioPodcast"));
			CollView9.SetBinding(SelectableItemsView.SelectedItemProperty, new Binding("ItemSelected", BindingMode.TwoWay));
			var podcastItemTemplate = new DataTemplate();
			var podcastTemplateState = new PodcastRadioTemplateState();
			podcastTemplateState.parentValues = new object[] { podcastItemTemplate, CollView9, podcastLayout, sectionsLayout, scrollView, rootLayout, this };
			podcastTemplateState.root = this;
			podcastItemTemplate.LoadTemplate = podcastTemplateState.LoadDataTemplate;
			CollView9.ItemTemplate = podcastItemTemplate;
			podcastLayout.Children.Add(CollView9);
			sectionsLayout.Children.Add(podcastLayout);

			scrollView.Content = sectionsLayout;
			rootLayout.Children.Add(scrollView);
			Content = rootLayout;
		}
	}
}
