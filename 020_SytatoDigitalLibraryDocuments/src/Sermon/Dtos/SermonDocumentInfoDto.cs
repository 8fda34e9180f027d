using System;
using Sytato.Utility.Json.Converters;
using Lorvinix.SermonWriterApi.Client.Dtos;
using Newtonsoft.Json;

namespace Sytato.DigitalLibrary.Documents.Sermon.Dtos
{
	/// <summary>
	/// Metadata about a sermon only <see cref="SermonDocumentInfoDto"/>irrespective of the sermon's text.  This combines the <see cref="SermonMetadataDto"/> with Occasion data for a faster UI presentation.
	/// </summary>
	public sealed class SermonDocumentInfoDto
	{
		/// <summary>
		/// Optional identifier you can provide for document correlation to external systems.
		/// </summary>
		public String ExternalId { get; set; }

		/// <summary>
		/// The FIRST occasion date for the first available service that occurred at the earliest datetime..
		/// </summary>
		[JsonConverter(typeof(IsoDateOnlyJsonConverter))]
		public DateTime? OccasionDate { get; set; }

		/// <summary>
		/// The venue/place/location where the first occasion referenced by <see cref="SermonDocumentInfoDto.OccasionDate"/> took place.
		/// </summary>
		public String OccasionVenue { get; set; }

		/// <summary>
		/// Index of the chosen/first occasion.
		/// </summary>
		public Int32? OccasionIndex { get; set; }

		
		/// <summary>
		/// Descriptive name of the first best service for the chosen occasion.
		/// Will be null if there were no services available.  This can also be
		/// different than the first service on an occasion.
		/// </summary>
		public String OccasionService { get; set; }

		/// <summary>
		/// The sermon document.  This includes both the metadata and the actual text of the sermon.
		/// </summary>
		public SermonDocumentDto Document { get; set; }
	}
}
