/*
 * A menu page lays out its entries in a grid and, when one is picked, builds a list page with a
 * matching view model and pushes it onto the navigation stack. OnSizeAllocated sets the grid's
 * column count from the page's shape. The selection handler reads the picked item's _Name and
 * switches on it; an unknown or null id pushes nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Maui.Controls;
using ZalvaZo.Portable;
using ZalvaZo.Portable.Type1;
using Microsoft.Maui.Controls.Xaml;

namespace ZalvaZo.Portable.UIModels
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MenuGrammar : ContentPage
    {
        /// <summary>
        /// Hold the last allocated size; being static, every instance of this page shares them.
        /// </summary>
        static double screen_width = 1280;
        static double screen_height = 720;


        public MenuGrammar()
        {
            InitializeComponent();

        }


        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            screen_width = width;
            screen_height = height;
            // A layout wider than tall gets 3 columns, anything else gets 2, so 1280x720 gives 3
            // and a square 720x720 gives 2.
            CollView.ItemsLayout = new GridItemsLayout(screen_width > screen_height ? 3 : 2, ItemsLayoutOrientation.Vertical);


        }

        private async void OnCollectionViewSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The as-cast yields null for items of any other type, and the null-conditional then
            // leaves id null.
            var selectionFirstItem = e.CurrentSelection.FirstOrDefault() as ClsPageIndex;
            var id = selectionFirstItem?._Name;

            // Clearing the selection raises this handler again with an empty selection; id is then
            // null, no case matches, and nothing is pushed twice.
            CollView.SelectedItem = null;
            switch (id)
            {
                case "1":
                    {
                        var p1 = new PgType1List();

                        // The type argument and the two path strings pick what the shared
                        // PgType1List shows; cases 3 and 4 repeat this with other types and paths.
                        var v1 = new VMPgType1List<Portable.Grammar.ClsCommonMistake>("CommonMistakeAuth/List")
                        {
                            Ttitle_ = "Common Mistakes in English",
                            ApiDetail = "CommonMistakeAuth/findthis/",

                            AudioEnabled = false
                        };

                        p1.BindingContext = v1;

                        // This goes through the application's main page navigation, while cases 2,
                        // 4 and 5 use this page's own Navigation.
                        await Application.Current.MainPage.Navigation.PushAsync(p1);

                        break;
                    }

                case "2":
                    {
                        var p2 = new Portable.Grammar.PracticalEnglishUsage.PracticalEnglishUsageList();
                        var v2 = new Portable.Grammar.PracticalEnglishUsage.VmPracticalEnglishUsageList
                        {
                            Ttitle_ = "Practical English Usage",
                        };
                        p2.BindingContext = v2;
                        await Navigation.PushAsync(p2);
                        break;
                    }
                case "3":
                    {
                        var p1 = new PgType1List();

                        var v1 = new VMPgType1List<Portable.Grammar.ClsCollinsEnglishUsage>("CollinsEnglishUsageAuth/List")
                        {
                            Ttitle_ = "Collins English usage",
                            ApiDetail = "CollinsEnglishUsageAuth/findthis/",

                            AudioEnabled = false
                        };

                        p1.BindingContext = v1;

                        await Application.Current.MainPage.Navigation.PushAsync(p1);

                        break;
                    }

                case "4":
                    {
                        var p1 = new PgType1List();

                        var v1 = new VMPgType1List<Portable.Grammar.ClsCollinsGrammar>("CollinsGrammarAuth/List2")
                        {
                            Ttitle_ = "Collins English Grammar",
                            ApiDetail = "CollinsGrammarAuth/findthis/",

                            AudioEnabled = false
                        };

                        p1.BindingContext = v1;

                        await Navigation.PushAsync(p1);

                        break;


                    }


                case "5":
                    {
                        var p4 = new ZalvaZo.Portable.VoaVido.VoaVideoList();
                        var v4 = new ZalvaZo.Portable.VoaVido.VmVoaVideoList(4);
                        // This view model takes its title through MainTitle rather than Ttitle_.
                        v4.MainTitle = "Voa EveryDay Grammar TV";
                        p4.BindingContext = v4;
                        await Navigation.PushAsync(p4);
                        break;
                    }
            }



        }
    }
}
