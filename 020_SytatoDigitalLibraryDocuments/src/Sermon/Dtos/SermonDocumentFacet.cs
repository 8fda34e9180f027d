using System;
using System.Collections.Generic;
using Lorvinix.SermonWriterApi;

namespace Sytato.DigitalLibrary.Documents.Sermon.Dtos
{
	/// <summary>
	/// Collection of terms that can be contributed by matching documents.
	/// </summary>
	public sealed class SermonDocumentFacet
	{
		/// <summary>
		/// The indexed field name.
		/// </summary>
		public SermonDocumentFacetField Field { get; set; }

		/// <summary>
		/// The LDL translation of <see cref="SermonDocumentFacet.Field"/>.
		/// </summary>
		public String Label { get; set; }

		/// <summary>
		/// The possible terms, with their frequencies.
		/// </summary>
		public IReadOnlyList<SermonDocumentFacetTerm> Terms { get; set; }

		/// <summary>
		/// A flag indicating that the facet could have more terms, but this service elected to return only those indicated by <see cref="SermonDocumentFacet.Terms"/>.
		/// </summary>
		public Boolean More { get; set; }
	}
}
