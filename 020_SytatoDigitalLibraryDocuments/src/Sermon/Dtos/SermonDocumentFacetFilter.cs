using System;
using System.Collections.Generic;
using Lorvinix.SermonWriterApi;

namespace Sytato.DigitalLibrary.Documents.Sermon.Dtos
{
	/// <summary>
	/// Subsetting restriction based on a facet field
	/// </summary>
	public sealed class SermonDocumentFacetFilter
	{
		/// <summary>
		/// Field to subset by.
		/// </summary>
		public SermonDocumentFacetField Field { get; set; }

		/// <summary>
		/// Terms whose matching documents should be included in the search results.
		/// </summary>
		/// <remarks>
		/// For the 'occasionDate' facet field whose data is actually
		/// the occasion start/end as YYYY-MM-DD(.YYYY-MM-DD, we
		/// simply establish a match when an occasion falls anywhere
		/// within any of these date ranges. For are case where you
		/// need to ensure a full date range is included, place the
		/// range in its entirety within the query parameters via
		/// startDate/endDate.
		/// </remarks>
		public IReadOnlyList<String> Values { get; set; }
	}
}
