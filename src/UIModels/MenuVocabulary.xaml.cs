/*
 * Vocabulary menu page that opens a different vocabulary list page for the item tapped in its
 * collection view, giving the confused-words list its view model and service paths inline.
 */
using ZalvaZo.Portable.Type1;
using ZalvaZo.Portable.Vocabulary;
using ZalvaZo.Portable.Vocabulary._4000;
using ZalvaZo.Portable.Vocabulary.ConfusedWords;
using ZalvaZo.Portable.Vocabulary.T504;
using ZalvaZo.Portable.Vocabulary.VocabularyInUse;
using Microsoft.Maui.Controls;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZalvaZo.Portable.UIModels;

public partial class MenuVocabulary : ContentPage
{
	public MenuVocabulary()
	{
		InitializeComponent();
	}
	private static double screen_width = 1280;
	private static double screen_height = 720;
	private async void OnCollectionViewSelectionChanged(object sender, SelectionChangedEventArgs e)
	{
		ClsPageIndex? Str = e.CurrentSelection.FirstOrDefault() as ClsPageIndex;
		// Clearing the selection lets the same item be tapped again; the event this raises carries
		// no selection, so Str is null and no case matches.
		CollView.SelectedItem = null;
		switch (Str?._Name)
		{
			case "1":
				await Navigation.PushAsync(new T504List());
				break;
			case "2":
				await Navigation.PushAsync(new _4000List());
				break;
			case "3":
				// The generic list page gets its data from a view model typed for
				// ClsConfusedWords, with separate list and detail paths and audio turned off.
				await Navigation.PushAsync(new PgType1List()
				{
					BindingContext = new VMPgType1List<ClsConfusedWords>("ConfusedWordsAuth/List")
					{
						Ttitle_ = "Confused English Words",
						ApiDetail = "ConfusedWordsAuth/findthis/",
						AudioEnabled = false
					}
				});
				break;
			case "4":
				await Navigation.PushAsync(new VIUList());
				break;
		}
	}

	protected override void OnSizeAllocated(double width, double height)
	{
		base.OnSizeAllocated(width, height);
	}
}
