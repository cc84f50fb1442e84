/*
 * Shows a tile menu whose selection opens either a letter list page or an essay list page, each
 * bound to a new view-model that is given the paths it loads from. The grid shows three columns
 * when the page is wider than tall, and two otherwise.
 */
using ZalvaZo.Portable.Type1;
using ZalvaZo.Portable.Utility;
using ZalvaZo.Portable.Writing;

namespace ZalvaZo.Portable.UIModels;


public partial class MenuWriting : ContentPage
{
	public MenuWriting()
	{
		InitializeComponent();
	}
	static double screen_width = 1280, screen_height = 720;
	async void OnCollectionViewSelectionChanged(object sender,
										  SelectionChangedEventArgs e)
	{
		// Read the name before clearing the selection, because clearing it raises this handler
		// again with an empty selection. That second call gets a null name, which matches no case.
		var name = (e.CurrentSelection.FirstOrDefault() as ClsPageIndex)?._Name;

		CollView.SelectedItem = null;
		switch (name)
		{
			case "1":
				PgType1List ps = new PgType1List();

				var vm = new VMPgType1List<ClsLetter>("EssayLetterAuth/ListLetter")
				{
					AudioEnabled = false,
					Ttitle_ = "Letter Writing Example",
					ApiDetail = "EssayLetterAuth/FindLetter/"
				};
				ps.BindingContext = vm;
				
				await Navigation.PushAsync(ps);
				break;
			case "2":
				PgType2List pgessaytype = new PgType2List();
				var vm2 = new VMPgType2List<ClsLetter, ClsEssayCategory>(
						  "EssayLetterAuth/ListEssayCat/", "EssayLetterAuth/ListEssay/")
				{
					Ttitle_ = "Essay Writting Learning",
					ApiDetail = "EssayLetterAuth/FindEssay/",
					AudioEnabled=false					
				};
				pgessaytype.BindingContext = vm2;
				await Navigation.PushAsync(pgessaytype);
				break;

		}
	}

	protected override void OnSizeAllocated(double width, double height)
	{
		base.OnSizeAllocated(width, height);
		screen_width = width;
		screen_height = height;

		int x;
		// A 1280 by 720 area gives three columns, while a square or portrait area gives two.
		if (screen_width > screen_height)
		{
			x = 3;
		}
		else
		{
			x = 2;
		}
		
		CollView.ItemsLayout = new GridItemsLayout(x, ItemsLayoutOrientation.Vertical);
	}
}
