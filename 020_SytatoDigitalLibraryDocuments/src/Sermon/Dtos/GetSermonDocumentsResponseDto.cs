using System.Collections.Generic;

namespace Sytato.DigitalLibrary.Documents.Sermon.Dtos
{
	/// <summary>
	/// The list of sermon documents that satisfy the filter requirements.
	/// </summary>
	public sealed class GetSermonDocumentsResponseDto
	{
		/// <summary>
		/// Read-only list of sermon documents.
		/// </summary>
		public IReadOnlyList<SermonDocumentInfoDto> Sermons { get; set; }

		/// <summary>
		/// Read-only metadata facets that categorize a subset of <see cref="GetSermonDocumentsResponseDto.Sermons"/>.
		/// </summary>
		public IReadOnlyList<SermonDocumentFacet> Facets { get; set; }
	}
}
