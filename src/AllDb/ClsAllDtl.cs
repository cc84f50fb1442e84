/*
 * Loads one lesson from the server and turns its text, audio or video fields into display HTML.
 * GetAllDbDtl calls the detail endpoint with the id, decrypts the reply with Decrypt5E, unwraps
 * ClsGeneralReturn and hands the lesson to OkThisSubtitles. OkThisSubtitles chooses a path by
 * IsAudioVideo and fills TxtHtml on the lesson it is given. It also sets Subtitle on the instance
 * it runs on, and GetAllDbDtl calls it on the lesson itself, so both results end up on the
 * returned object.
 */
namespace ZalvaZo.Portable.AllDb
{
	using System;
	using System.Threading.Tasks;
	using ZalvaZo.Portable.CommonClass;
	using System.ComponentModel.DataAnnotations.Schema;
	using Newtonsoft.Json;
	using ZalvaZo.Portable.FetchBusiness;
	using ZalvaZo.Portable.SubTitles;
	using ZalvaZo.Portable.Utility;

	public class ClsAllDtl
	{
		public long Id { get; set; }
		public long? ParrentId { get; set; }
		public string Name { get; set; }
		public string FarsiName { get; set; }
		public string conversation { get; set; }
		public string conversation_a { get; set; }
		public string Picture { get; set; }
		public string mainConversation_link { get; set; }
		public string mainConversation { get; set; }
		public string TxtHtml { get; set; } = "";
		public ClsSub2 Subtitle { get; set; }
		/// <summary>
		/// The default ClsSub2 gives the video case a Subtitle object to write LstTimeTxt into.
		/// </summary>
		public ClsAllDtl()
		{
			this.Subtitle = new ClsSub2();
		}
		string _mainConversation_dec;
		public string mainConversation_dec
		{
			get
			{
				return _mainConversation_dec;
			}
			// A null assignment is stored as an empty string; a lesson whose JSON never sets this
			// property keeps a null field.
			set
			{
				_mainConversation_dec = value ?? "";
			}
		}
		public string SubtitleType { get; set; }
		public string Extra { get; set; }
		public bool? IsShow { get; set; }
		public int? IsAudioVideo { get; set; }
		/// <summary>
		/// Returns null when the server sends no lesson, and otherwise returns the lesson after
		/// OkThisSubtitles has run on it.
		/// </summary>
		public async Task<ClsAllDtl> GetAllDbDtl(long ThisId)
		{
			System.Diagnostics.Stopwatch stopWatch = new System.Diagnostics.Stopwatch();
			stopWatch.Start();
			await Task.Delay(1);
			var cc = new ClsHttpCallA<string>();
			var rtn1 = await cc.CallHttp("AllDbAuth/GetAllDbDtl2/" + ThisId.ToString().Trim());
			rtn1 = ZalvaZo.Portable.CommonClass.EncDec.Decrypt5E(rtn1) ?? "";
			var rtn = Newtonsoft.Json.JsonConvert.DeserializeObject<ClsGeneralReturn<ClsAllDtl>>(rtn1);
			// A null deserialization becomes an empty wrapper; a wrapper without a lesson gives
			// null, which the callers take as no content.
			if (rtn == null)
			{
				rtn = new ClsGeneralReturn<ClsAllDtl>();
			}
			System.Diagnostics.Stopwatch stopWatch1 = new System.Diagnostics.Stopwatch();
			stopWatch1.Start();
			ClsAllDtl thisAllDtl = rtn.ThisReturnObject;
			// The null-conditional call skips conversion for a missing lesson instead of throwing.
			thisAllDtl = thisAllDtl?.OkThisSubtitles(thisAllDtl);
			stopWatch1.Stop();
			TimeSpan ts1 = stopWatch1.Elapsed;

			rtn.ThisReturnObject = thisAllDtl;
			stopWatch.Stop();
			TimeSpan ts = stopWatch.Elapsed;

			return rtn.ThisReturnObject;
		}
		/// <summary>
		/// Changes ThisDtl in place and returns the same reference; IsAudioVideo values other than
		/// 0, 1 and 2, including null, leave it untouched.
		/// </summary>
		public ClsAllDtl OkThisSubtitles(ClsAllDtl ThisDtl)
		{
			ClsAllDtl tmpAllDtl = ThisDtl;
			switch (tmpAllDtl.IsAudioVideo)
			{
				case 0:
					tmpAllDtl.TxtHtml = tmpAllDtl.conversation;
					break;
				case 1:
					// Only these three subtitle types build an audio player; any other type
					// appends conversation on a new line after the existing TxtHtml.
					if (tmpAllDtl.SubtitleType == "non" || tmpAllDtl.SubtitleType == "srt" || tmpAllDtl.SubtitleType == "left"
						)
					{
						var cls = new ClsSub2();
						cls.AudioName = tmpAllDtl.conversation_a;
						cls.AudioStr = tmpAllDtl.mainConversation_dec;
						cls.MyAudioId = "myAudio2";
						var OneTime = 1;
						// A lesson with ParrentId 10157 passes OneTime 0 to MakeAll; every other
						// lesson passes 1.
						if (tmpAllDtl.ParrentId == 10157)
						{
							OneTime = 0;
						}
						tmpAllDtl.TxtHtml = cls.MakeAll(tmpAllDtl.SubtitleType, OneTime);
						// The decoded audio text is cleared once the HTML is built, and the
						// builder's TxtHtml is encrypted with the lesson Id as a string (Id 42
						// passes "42") before the builder becomes Subtitle.
						cls.AudioStr = "";
						cls.TxtHtml = cls.TxtHtml.Encrypt3E(tmpAllDtl.Id.ToString());
						this.Subtitle = cls;
					}
					else
					{
						tmpAllDtl.TxtHtml += System.Environment.NewLine + tmpAllDtl.conversation;
					}
					break;
				case 2:
					ClsSubVideoSrt cls2 = new ClsSubVideoSrt();
					cls2.VideoName = tmpAllDtl.conversation_a;
					cls2.VideoSrt = tmpAllDtl.mainConversation_dec;
					// "non" subtitles are converted to SRT first, so MakeAllVideo receives SRT
					// text.
					if (tmpAllDtl.SubtitleType == "non")
					{
						cls2.VideoSrt = ClsSubTitles.ConvertNonSubtitleToSrtSubtitle(cls2.VideoSrt);
					}
					cls2.MyVideoId = "myVideo3";
					tmpAllDtl.TxtHtml = cls2.MakeAllVideo();
					cls2.VideoSrt = "";
					// conversation is replaced by the WebVTT form of the decoded text, encrypted
					// with the Id string, so after this call it no longer holds the server value.
					tmpAllDtl.conversation = ClsSubTitles.ConvertStrToWebVTT(tmpAllDtl._mainConversation_dec).Encrypt3E(tmpAllDtl.Id.ToString());
					cls2.TxtHtml = cls2.TxtHtml.Encrypt3E(tmpAllDtl.Id.ToString());
					// Only the builder's cue list is kept on Subtitle; the builder itself is
					// discarded.
					this.Subtitle.LstTimeTxt = cls2.LstTimeTxt;

					break;
			}
			return tmpAllDtl;
		}
	}
}
