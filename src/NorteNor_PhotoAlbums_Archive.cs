/*
 * One month of the album archive: the year, the month and how many albums were published in it.
 * It has no table; the dashboard builds the list in memory, one entry per month that has albums,
 * and the archive templates read it through TemplateFormat (GoUrl, GoRssUrl, ViewMonth,
 * ViewArchiveClass), which link to "Archive={Year}-{Month}".
 */
using System;

namespace NorteNor.Modules.PhotoAlbums
{
	/// <summary>
	///相册归档
	/// </summary>
	[Serializable]
	public class NorteNor_PhotoAlbums_Archive
	{
		private int _Year;
		private int _Month;
		private int _QuoteCount;

		/// <summary>
		/// 年份
		/// </summary>
		public int Year
		{
			get { return _Year; }
			set { _Year = value; }
		}

		/// <summary>
		/// 月份 (1-12)
		/// </summary>
		public int Month
		{
			get { return _Month; }
			set { _Month = value; }
		}

		/// <summary>
		/// 该月发布的相册数
		/// </summary>
		public int QuoteCount
		{
			get { return _QuoteCount; }
			set { _QuoteCount = value; }
		}
	}
}
