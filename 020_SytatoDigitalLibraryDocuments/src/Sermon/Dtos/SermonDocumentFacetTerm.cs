using System;

namespace Sytato.DigitalLibrary.Documents.Sermon.Dtos
{
	/// <summary>
	/// Description of the facet (metadata) term data.
	/// </summary>
	public sealed class SermonDocumentFacetTerm
	{
		/// <summary>
		/// The actual metadata term, such as a unique occasion ID or database code.
		/// </summary>
		public String Value { get; set; }

		/// <summary>
		/// LDL-translated label, when approrpiate, for facets such as Occasion and Language Names.   This may be null.   It is currently the responsibility giving <see cref="Value"/> some special meaning to provide an accompanying label, but null can mean "currently unspecified".
		/// </summary>
		public String Label { get; set; }

		/// <summary>
		/// The number of sermon documents that matched the above value.
		/// </summary>
		public Int32 Count { get; set; }
	}
}
