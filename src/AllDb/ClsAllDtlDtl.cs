/*
 * Holds one timed line of a lesson (FromTime to ToTime, text and translation) and loads all lines
 * for a lesson. GetAllDbDtlDtl raises WaitChanged with true before the HTTP call and false after
 * deserializing. It returns the wrapper's collection, or null when the reply holds none.
 * TxtTranslateShow and TxtBackColor are display state that default to shown and white.
 */
namespace ZalvaZo.Portable.AllDb
{
	using System;
	using System.Threading.Tasks;
	using System.ComponentModel.DataAnnotations.Schema;
	using System.Collections.ObjectModel;
	using System.Drawing;

	public class ClsAllDtlDtl
	{
		/// <summary>
		/// Receives true when loading starts and false when it ends; false is not raised if the
		/// call or deserialization throws.
		/// </summary>
		public event WaitChangedHandler WaitChanged;

		public long IdAllDtlDtl { get; set; }
		public long OrderDtlDtl { get; set; }
		public long IdAllGroupParrentId { get; set; }
		public long IdAllDtlParrent { get; set; }
		public decimal FromTime { get; set; }
		public decimal ToTime { get; set; }
		public string Txt { get; set; }
		public string TxtTranslate { get; set; }
		public string Name { get; set; }
		public string conversation_a { get; set; }
		public string SubtitleType { get; set; }
		public string Extra { get; set; }
		public int IsAudioVideo { get; set; }
		public bool IsShow { get; set; }




		public async Task<ObservableCollection<ClsAllDtlDtl>> GetAllDbDtlDtl(long ThisId)
		{
			System.Diagnostics.Stopwatch stopWatch = new System.Diagnostics.Stopwatch();
			stopWatch.Start();
			await Task.Delay(1);
			var cc = new ZalvaZo.Portable.FetchBusiness.ClsHttpCallA<string>();
			WaitChanged?.Invoke(true);
			var rtn1 = await cc.CallHttp("AllDbAuth/GetAllDbDtlDtl/" + ThisId.ToString().Trim());
			rtn1 = ZalvaZo.Portable.CommonClass.EncDec.Decrypt5E(rtn1);
			var rtn = Newtonsoft.Json.JsonConvert.DeserializeObject<ClsGeneralReturn<ObservableCollection<ClsAllDtlDtl>>>(rtn1);
			// An empty wrapper stands in for a null deserialization, so the method returns null
			// rather than throwing.
			if (rtn == null)
			{
				rtn = new ClsGeneralReturn<ObservableCollection<ClsAllDtlDtl>>();
			}
			ObservableCollection<ClsAllDtlDtl> thisAllDtlDtl = rtn.ThisReturnObject;
			rtn.ThisReturnObject = thisAllDtlDtl;
			WaitChanged?.Invoke(false);
			return rtn.ThisReturnObject;
		}
		public bool TxtTranslateShow { get; set; } = true;
		/// <summary>
		/// Default background for a line; the UI can change it per row.
		/// </summary>
		public Color TxtBackColor { get; set; } = Color.White;
	}
}
