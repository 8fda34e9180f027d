using System;

namespace Sytato.DigitalLibrary.Documents.Sermon.Dtos
{
	/// <summary>
	/// Information needed to instruct the server how to sort results.
	/// </summary>
	public sealed class SermonDocumentsSort
	{
		/// <summary>
		/// The field to sort by.  Valid values:
		/// 
		///   "title":					sorts documents by title, however, occasions without title (generally imported items) will sort before all others in ascending order.
		///   "author":                 sorts by author/speaker, if specified.
		///   "occasion_title":			sorts by occasion title
		///   "occasion_date":			sorts by occasion date
		///   "status":     			sorts by status, auto publish, or when modified date
		/// </summary>
		public String Field { get; set; }

		/// <summary>
		/// Order of the sort.  Valid values = "asc", or "desc".
		/// </summary>
		public String Order { get; set; }

	}
}
