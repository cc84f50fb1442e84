/*
 * Represents one node of the content tree and loads that node's children from the server.
 * LoadAllDbGroup fetches child groups and blocks until the HTTP task finishes.
 * LoadAllDbGroupWithMenuOrList branches on the selected item's IsThisLastLevel. A last-level item
 * loads lesson entries and pushes a ListChapterAllDb page. Any other item loads child groups and
 * pushes either the MenuAllDb page held in a field or a new ListAllDb. Inprocess stops overlapping
 * runs, and onWait reports when loading starts and finishes.
 */
namespace ZalvaZo.Portable.AllDb
{
	using ZalvaZo.Portable.CommonClass;
	using ZalvaZo.Portable.FetchBusiness;
	using ZalvaZo.Portable.UIModels;
	using Microsoft.Maui.ApplicationModel;
	using Newtonsoft.Json;
	using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel.DataAnnotations.Schema;
	using System.Threading.Tasks;
	public class ClsAllGroup
	{
		/// <summary>
		/// Set for the whole of one LoadAllDbGroupWithMenuOrList run; a call made meanwhile returns
		/// at once.
		/// </summary>
		private bool Inprocess;
		/// <summary>
		/// Called with true when loading begins and false when it ends.
		/// </summary>
		public Action<bool> onWait { get; set; }
		public long Id { get; set; }
		public long ParrentId { get; set; }
		public string Name { get; set; }
		public string NameFarsi { get; set; }
		public string NmeDescription { get; set; }
		public string NmeDescriptionFarsi { get; set; }
		public int? ShowOrder { get; set; }
		public bool? InSpeakings { get; set; }
		public bool? InListenings { get; set; }
		public bool? InReadings { get; set; }
		public bool? InVocabs { get; set; }
		public bool? InStories { get; set; }
		public bool? InSeries { get; set; }
		public int? Language { get; set; }
		public string Picture { get; set; }
		public int? MenueList { get; set; }
		public int? Type1 { get; set; }
		public bool IsShow { get; set; }
		public int? IsAudioVideo { get; set; }
		public string SubtitleType { get; set; }
		public string extra { get; set; }
		/// <summary>
		/// Copied into ClsPageIndex so that selecting the item later chooses the list branch or the
		/// menu branch.
		/// </summary>
		public bool IsThisLastLevel { get; set; }
		/// <summary>
		/// The path joins section and parent id, so the defaults with parent 5 give
		/// "AllDbAuth/GroupAll/listenings/5". A null deserialization gives an empty list, but a
		/// wrapper without a list gives null.
		/// </summary>
		public List<ClsAllGroup> LoadAllDbGroup(long ThisparrntId,string InWhichSection="listenings")
		{
			onWait?.Invoke(true);
			Task.Delay(10);
			string rtn1 = "";
			var ch = new ClsHttpCallA<string>();
			// Wait() blocks the calling thread until the HTTP reply arrives.
			Task.Run(async () =>
			{
				rtn1 = await ch.CallHttp("AllDbAuth/GroupAll/"+ InWhichSection + "/" + ThisparrntId.ToString().Trim()); 
			}).Wait();
			rtn1 = ZalvaZo.Portable.CommonClass.EncDec.Decrypt5E(rtn1) ?? "";
			var rtn = JsonConvert.DeserializeObject<ClsGeneralReturn<List<ClsAllGroup>>>(rtn1);
			if (rtn == null)
			{
				List<ClsAllGroup> tmpClsAllGroup = new List<ClsAllGroup>();
				rtn = new ClsGeneralReturn<List<ClsAllGroup>>();
				rtn.ThisReturnObject = tmpClsAllGroup;
			}
			onWait?.Invoke(false);
			return rtn.ThisReturnObject;
		}
		public async Task LoadAllDbGroupWithMenuOrList(ClsPageIndex itemselected, string InWhichSection = "listenings")
		{
			onWait?.Invoke(true);
			// This early return comes after onWait(true) and outside the try block, so only the
			// run already in progress sends false.
			if (this.Inprocess)
			{
				return;
			}
			this.Inprocess = true;
			try
			{
				// A last-level item shows its lessons as a list of chapters rather than a further
				// menu.
				if(itemselected.IsThisLastLevel)
				{//----list
					var ch1 = new ClsHttpCallA<string>();
					var rtn1 = await ch1.CallHttp("AllDbAuth/GetAllListDtl/" + itemselected.ThisId.ToString().Trim());
					rtn1 = EncDec.Decrypt5E(rtn1) ?? "";
					ClsGeneralReturn<List<ClsListAllDtl>> idAllDtl = Newtonsoft.Json.JsonConvert.DeserializeObject<ClsGeneralReturn<List<ClsListAllDtl>>>(rtn1);
					ObservableCollection<ClsPageIndex> ListPages;
					ListPages = new ObservableCollection<ClsPageIndex>();
					// A reply without entries pushes no page.
					if (idAllDtl?.ThisReturnObject != null)
					{
						foreach (ClsListAllDtl itajd in idAllDtl.ThisReturnObject)
						{					
							// Each entry becomes a page item named "AllDb" plus its Id, for
							// example "AllDb7" for Id 7, carrying its media type and subtitle
							// type.
							ListPages.Add(new ClsPageIndex()
							{
								_Name = "AllDb" + itajd.Id.ToString(),
								_Description = itajd.Name,
								IsFromAllDb = true,
								ThisId = itajd.Id,
								IsAudioVideo = itajd.IsAudioVideo,
								SubtitleType = itajd.SubtitleType
							});
						}
						if (idAllDtl.ThisReturnObject != null)
						{
							var apg = new ListChapterAllDb();
							if (apg.Parent == null)
							{
								// The view model gets both the page items and the raw entries,
								// along with the section.
								var vmListChapterAllDb = new VmListChapterAllDb(ListPages, idAllDtl.ThisReturnObject, InWhichSection);
								apg.BindingContext = vmListChapterAllDb;
								if (apg.Parent == null)
								{
									await Microsoft.Maui.Controls.Application.Current.MainPage.Navigation.PushAsync(apg);
								}
							}
						}
					}
				}
				else
				{//-----------menue
					var ch1 = new ClsHttpCallA<string>();
					var rtn1 = await ch1.CallHttp("AllDbAuth/GroupAll/" + InWhichSection + "/" + itemselected.ThisId.ToString().Trim());
					rtn1 = EncDec.Decrypt5E(rtn1) ?? "";
					ClsGeneralReturn<List<ClsAllGroup>> idAllDtl = Newtonsoft.Json.JsonConvert.DeserializeObject<ClsGeneralReturn<List<ClsAllGroup>>>(rtn1);
					ObservableCollection<ClsPageIndex> ListPages;
					ListPages = new ObservableCollection<ClsPageIndex>();
					if (idAllDtl?.ThisReturnObject != null)
					{
					foreach (ClsAllGroup itajd in idAllDtl.ThisReturnObject)
						{
							ListPages.Add(new ClsPageIndex()
							{
								_Name = "AllDb" + itajd.Id.ToString(),
								_Img = itajd.Picture,
								_Description = itajd.Name,
								IsFromAllDb = true,
								ThisId = itajd.Id,
								IsThisLastLevel = itajd.IsThisLastLevel
							});
						}
						// A group with no children pushes nothing.
						if (idAllDtl.ThisReturnObject != null && idAllDtl.ThisReturnObject.Count >= 1)
						{

							// The first child's MenueList alone decides the page type for the
							// whole level.
							if (idAllDtl.ThisReturnObject[0].MenueList == 1)
							{
								// The push is posted to the main thread, so the finally block can
								// clear Inprocess before navigation finishes. The shared page is
								// pushed only while it has no Parent, which keeps it from being
								// pushed twice.
								MainThread.BeginInvokeOnMainThread(async () =>
								{
									if (this.apg.Parent == null)
									{
										var vMMenuAllDb = new VMMenuAllDb(ListPages, InWhichSection);
										this.apg.BindingContext = vMMenuAllDb;
										if (this.apg.Parent == null)
										{
											//-------شروع ناوبری------------
											await Microsoft.Maui.Controls.Application.Current.MainPage.Navigation.PushAsync(this.apg);
										}
									}
								});

							}
							else
							{
								// Any MenueList other than 1 gets a fresh ListAllDb page on each
								// call.
								ListAllDb apg = new ListAllDb();
								VMMenuAllDb vMMenuAllDb = new VMMenuAllDb(ListPages, InWhichSection);
								apg.BindingContext = vMMenuAllDb;
								MainThread.BeginInvokeOnMainThread(async () =>
								{
									await Microsoft.Maui.Controls.Application.Current.MainPage.Navigation.PushAsync(apg);
								});
							}
						}
					}
				}
			}
			finally
			{
				onWait?.Invoke(false);
				this.Inprocess = false;
			}
		}
		/// <summary>
		/// One MenuAllDb page is created with each ClsAllGroup and reused by every menu push from
		/// it.
		/// </summary>
		MenuAllDb apg = new MenuAllDb();
	}
}
