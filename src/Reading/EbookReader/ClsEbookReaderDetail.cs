/*
 * Chapter record whose id, chaptername and chapterDesc setters also copy each value into the
 * inherited GId, GChapter and GContent members, so code working through GeneralDetail sees the
 * same values.
 */
using ZalvaZo.Portable.Utility;

namespace ZalvaZo.Portable.Reading.EbookReader;

public class ClsEbookReaderDetail:GeneralDetail
{
	private int _id;
	public int id
	{
		get
		{
			return _id;
		}
		set
		{
			GId = value;
			_id = value;
		}
	}
	
	public int parentid { get; set; }
	
	private string _chapter;
	public string chaptername
	{
		get
		{
			return _chapter;
		}
		set
		{
			_chapter = value;
			GChapter = _chapter;
		}
	}
	
	private string _Conversation;
	
	public string chapterDesc
	{
		get
		{
			return _Conversation;
		}
		set
		{
			_Conversation = value;
			GContent = _Conversation;
		}
	}
}
