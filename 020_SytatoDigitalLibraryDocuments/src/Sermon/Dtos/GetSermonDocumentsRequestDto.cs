using System;
using System.Collections.Generic;
using Lorvinix.SermonWriterApi;
using Newtonsoft.Json;

namespace Sytato.DigitalLibrary.Documents.Sermon.Dtos
{
	/// <summary>
	/// Filter and pagination parameters when retrieving the SermonFactory/Sermon Writer documents list.
	/// </summary>
	public sealed class GetSermonDocumentsRequestDto
	{
		/// <summary>
		/// The text to search for, either in occasion titles or sermon titles.
		/// </summary>
		public String Query { get; set; }

		/// <summary>
		/// Filters the documents to only those whose occasion is after this date. This property is used only if 
		/// the <see cref="GetSermonDocumentsRequestDto.Query"/> parameter is specified.
		/// </summary>
		[JsonConverter(typeof(IsoDateTimeWithMillisecondsConverter))]
		public DateTime? StartDate { get; set; }

		/// <summary>
		/// Filters the documents to only those whose occasion is before this date. This property is used only if 
		/// the <see cref="GetSermonDocumentsRequestDto.Query"/> parameter is specified.
		/// </summary>
		[JsonConverter(typeof(IsoDateTimeWithMillisecondsConverter))]
		public DateTime? EndDate { get; set; }

		/// <summary>
		/// Filters the documents to only those that contain the biblical reference part of the text. This property
		/// is used only if <see cref="GetSermonDocumentsRequestDto.Query"/> parameter is specified.
		/// </summary>
		public String BibleReferenceRange { get; set; }

		/// <summary>
		/// True to include text, handouts, passage, and clipping information.
		/// </summary>
		public Boolean IncludeBlockContent { get; set; }

		/// <summary>
		/// Facet field restrictions applied to the results.
		/// </summary>
		public IReadOnlyList<SermonDocumentFacetFilter> Filters { get; set; }
		/// <summary>
		/// The facets to compute and return with the results.
		/// </summary>
		public IReadOnlyList<SermonDocumentFacetRequest> FacetRequests { get; set; }
		/// <summary>
		/// Limits the results to these document ids.
		/// </summary>
		public IReadOnlyList<String> DocumentIds { get; set; }
		/// <summary>
		/// Text used to narrow facet terms.
		/// </summary>
		public String FacetFindText { get; set; }
		/// <summary>
		/// Field and direction for ordering the results.
		/// </summary>
		public SermonDocumentsSort Sort { get; set; }

		/// <summary>
		/// True to exclude Library documents (templates).
		/// </summary>
		public Boolean ExcludeTemplates { get; set; }

		/// <summary>
		/// True to exclude User documents (sermons and non-template sermon outlines).
		/// </summary>
		public Boolean ExcludeNonTemplates { get; set; }

		/// <summary>
		/// Do not return any duplicate documents?  This has no effect on an OpenSearch engine which does not find duplicates by nature of low-level query design.
		/// </summary>
		public Boolean UniqueDocumentsOnly { get; }

		/// <summary>
		/// Limit the number or total documents.  Could still return more uiListDocumentsResponse (paged).
		/// </summary>
		public Int32? Limit { get; set; }

	}
}
