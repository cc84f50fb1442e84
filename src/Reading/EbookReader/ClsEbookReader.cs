/*
 * Plain data holder for one e-book's details: its level, name, image address, author, description,
 * text and audio file names, genre, tags and word figures.
 */
namespace ZalvaZo.Portable.Reading.EbookReader;

public class ClsEbookReader
{
	public int id { get; set; }
	
	public int  booklevel { get; set; }
	public string BookName { get; set; }
	public string ImageAddress { get; set; }
	public string author { get; set; }	
	
	public string description { get; set; }
	public string txtfile { get; set; }
	public string mp3file { get; set; }
	
	public string genre { get; set; }
	public string Tags  { get; set; }
	
	public string UniqWord { get; set; }
	
	public string Totalword { get; set; }
	
	public string HardWWords { get; set; }
	
}
