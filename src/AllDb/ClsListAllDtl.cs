/*
 * Holds one lesson entry from the server's list; when the JSON omits them, IsAudioVideo stays 1
 * and SubtitleType stays empty.
 */
namespace ZalvaZo.Portable.AllDb
{
	using Newtonsoft.Json;
	using System.ComponentModel.DataAnnotations.Schema;

	public class ClsListAllDtl
	{
		public long Id { get; set; }
		public long? ParrentId { get; set; }
		public string Name { get; set; }
		public int? IsAudioVideo { get; set; } = 1;
		public string SubtitleType { get; set; } = "";
	}
}
