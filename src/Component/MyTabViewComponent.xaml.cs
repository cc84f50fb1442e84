/*
 * Shows ListTab in the TabStrip CollectionView from the XAML, and keeps DefaultSelectedIndex and
 * the visible selection in step both ways. The selecting flag breaks the loop between the two:
 * selections made by code are ignored by SelectionChanged, so ItemSelectedCommand runs only for
 * user taps. Because DefaultSelectedIndex is two-way, a tap also updates the bound view model's
 * index.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace ZalvaZo.Portable.Component
{
    /// <summary>
    /// A horizontal tab strip: a tap selects the tab, writes its index back to DefaultSelectedIndex and
    /// runs ItemSelectedCommand with { the ClsTabView, this strip }.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyTabViewComponent : ContentView
    {
        /// <summary>
        /// Setting a new collection rebinds the strip and subscribes to that collection's changes.
        /// </summary>
        public static readonly BindableProperty ListTabProperty = BindableProperty.Create(nameof(ListTab), typeof(ObservableCollection<ClsTabView>), typeof(MyTabViewComponent), null, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((MyTabViewComponent)b).ShowTabs());
        public static readonly BindableProperty ItemSelectedCommandProperty = BindableProperty.Create(nameof(ItemSelectedCommand), typeof(ICommand), typeof(MyTabViewComponent));
        public static readonly BindableProperty DefaultSelectedIndexProperty = BindableProperty.Create(nameof(DefaultSelectedIndex), typeof(int), typeof(MyTabViewComponent), 0, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((MyTabViewComponent)b).SelectTab());
        /// <summary>
        /// Builds a new horizontal layout with the given spacing in place of the current one.
        /// </summary>
        public static readonly BindableProperty ItemSpacingProperty = BindableProperty.Create(nameof(ItemSpacing), typeof(double), typeof(MyTabViewComponent), 0d,
            propertyChanged: (b, o, n) => ((MyTabViewComponent)b).TabStrip.ItemsLayout = new LinearItemsLayout(ItemsLayoutOrientation.Horizontal) { ItemSpacing = (double)n });

        public ObservableCollection<ClsTabView> ListTab { get => (ObservableCollection<ClsTabView>)GetValue(ListTabProperty); set => SetValue(ListTabProperty, value); }
        public ICommand ItemSelectedCommand { get => (ICommand)GetValue(ItemSelectedCommandProperty); set => SetValue(ItemSelectedCommandProperty, value); }
        public int DefaultSelectedIndex { get => (int)GetValue(DefaultSelectedIndexProperty); set => SetValue(DefaultSelectedIndexProperty, value); }
        public double ItemSpacing { get => (double)GetValue(ItemSpacingProperty); set => SetValue(ItemSpacingProperty, value); }

        /// <summary>
        /// True while code changes the selection, so TabStrip_SelectionChanged skips the selection
        /// events that this causes.
        /// </summary>
        bool selecting;

        public MyTabViewComponent()
        {
            InitializeComponent();
            // Needed because the default spacing of 0 never fires ItemSpacing's change callback.
            TabStrip.ItemsLayout = new LinearItemsLayout(ItemsLayoutOrientation.Horizontal);
        }

        // The view models refill ListTab in place (Clear/Add), so the default tab is marked again as the tabs arrive.
        void ShowTabs()
        {
            TabStrip.ItemsSource = ListTab;
            if (ListTab != null)
                ListTab.CollectionChanged += (s, e) => SelectTab();
            SelectTab();
        }

        // The default index only marks the tab; the view models load that tab's content themselves.
        void SelectTab()
        {
            // An index beyond the tabs loaded so far is skipped and tried again on each collection
            // change. For example, index 2 while the list is refilled by Clear and three Adds
            // takes effect on the third Add.
            if (ListTab == null || DefaultSelectedIndex < 0 || DefaultSelectedIndex >= ListTab.Count)
                return;
            selecting = true;
            TabStrip.SelectedItem = ListTab[DefaultSelectedIndex];
            selecting = false;
        }

        void TabStrip_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Ignores events raised by code and deselections, whose current selection is empty.
            if (selecting || e.CurrentSelection.FirstOrDefault() is not ClsTabView tab)
                return;
            selecting = true;
            // Writing the index back fires SelectTab, which reselects the same tab and raises no
            // new tap.
            DefaultSelectedIndex = ListTab.IndexOf(tab);
            selecting = false;
            // Runs only after the index is written, with the tab and the strip as an object array.
            ItemSelectedCommand?.Execute(new object[] { tab, TabStrip });
        }
    }
}
