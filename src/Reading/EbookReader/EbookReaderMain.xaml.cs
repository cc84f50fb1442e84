/*
 * Builds the page in code: a wait spinner, a bound search box, and six horizontal single-select
 * lists, one per reading level, bound to a VmEbookReaderMain and stacked inside a vertical scroll
 * view.
 */
using System;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Graphics;
using System.Linq;
using ZalvaZo.Portable.Reading.EbookReader;
using ZalvaZo.Portable.Component;
using System.Runtime.CompilerServices;

namespace ZalvaZo.Portable.Reading.EbookReader
{//ناحیه ای در برنامه ای که کتاب‌های مختلفی که می‌ود در  اینجا برای خواندن یک کتاب انتخاب می‌کنی
    public partial class EbookReaderMain : ContentPage
    {
        private ActivityIndicator activityindicator;
        /// <summary>
        /// All six lists bind their selection two-way to the same ItemSelected property.
        /// </summary>
        private CollectionView CollView1, CollView2, CollView3, CollView4, CollView5, CollViewg;

        public EbookReaderMain()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Binding paths are plain strings, so renaming a view-model property breaks them without a
        /// compile error.
        /// </summary>
        private void InitializeComponent()
        {
            BindingContext = new VmEbookReaderMain();

            var rootLayout = new StackLayout { VerticalOptions = LayoutOptions.FillAndExpand };

            activityindicator = new ActivityIndicator
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Color = Colors.Red,
                BackgroundColor = Colors.Transparent,
                Scale = 0.5
            };
            activityindicator.SetBinding(ActivityIndicator.IsRunningProperty, "wait");
            activityindicator.SetBinding(VisualElement.IsEnabledProperty, "wait");
            activityindicator.SetBinding(VisualElement.IsVisibleProperty, "wait");
            var indicatorLayout = new StackLayout();
            indicatorLayout.Children.Add(activityindicator);
            rootLayout.Children.Add(indicatorLayout);

            var searchEntry = new MyEntery();
            searchEntry.SetBinding(MyEntery.TextProperty, "Searchtext", BindingMode.TwoWay);
            searchEntry.SetBinding(MyEntery.TextChangedCommandProperty, "MyEntryTxtChangeCommand");
            var searchLayout = new StackLayout { Padding = new Thickness(25, 5, 25, 5) };
            searchLayout.Children.Add(searchEntry);
            rootLayout.Children.Add(searchLayout);

            CollectionView CreateLevelList(string itemsPath, Func<object> loadTemplate)
            {
                var collectionView = new CollectionView
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    HeightRequest = 180,
                    SelectionMode = SelectionMode.Single,
                    ItemsLayout = new LinearItemsLayout(ItemsLayoutOrientation.Horizontal) { ItemSpacing = 5 },
                    ItemTemplate = new DataTemplate(loadTemplate)
                };
                collectionView.SetBinding(ItemsView.ItemsSourceProperty, itemsPath);
                collectionView.SetBinding(SelectableItemsView.SelectedItemProperty, "ItemSelected", BindingMode.TwoWay);
                return collectionView;
            }

            StackLayout CreateLevelSection(string title, CollectionView collectionView)
            {
                var section = new StackLayout { Padding = new Thickness(15, 5, 0, 0) };
                section.Children.Add(new Label { Text = title, TextColor = Colors.Green });
                section.Children.Add(collectionView);
                return section;
            }

            CollView1 = CreateLevelList("ListPages1", new LevelOneTemplate { root = this }.LoadDataTemplate);
            CollView2 = CreateLevelList("ListPages2", new LevelTwoTemplate { root = this }.LoadDataTemplate);
            CollView3 = CreateLevelList("ListPages3", new LevelThreeTemplate { root = this }.LoadDataTemplate);
            CollView4 = CreateLevelList("ListPages4", new LevelFourTemplate { root = this }.LoadDataTemplate);
            CollView5 = CreateLevelList("ListPages5", new LevelFiveTemplate { root = this }.LoadDataTemplate);
            CollViewg = CreateLevelList("ListPages6", new LevelSixTemplate { root = this }.LoadDataTemplate);

            var levelsLayout = new StackLayout();
            levelsLayout.Children.Add(CreateLevelSection("Starter", CollView1));
            levelsLayout.Children.Add(CreateLevelSection("Elementary", CollView2));
            levelsLayout.Children.Add(CreateLevelSection("Pre-intermediate", CollView3));
            levelsLayout.Children.Add(CreateLevelSection("Intermediate-plus", CollView4));
            levelsLayout.Children.Add(CreateLevelSection("Upper-intermediate", CollView5));
            levelsLayout.Children.Add(CreateLevelSection("Advanced", CollViewg));

            var scrollView = new ScrollView
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Content = levelsLayout
            };
            rootLayout.Children.Add(scrollView);

            Content = rootLayout;
        }
    }
}
