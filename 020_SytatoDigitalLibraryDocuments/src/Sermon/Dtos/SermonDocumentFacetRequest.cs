using Lorvinix.SermonWriterApi;

namespace Sytato.DigitalLibrary.Documents.Sermon.Dtos
{
	/// <summary>
	/// Request parameters for return a particular type of facet.
	/// </summary>
	public sealed class SermonDocumentFacetRequest
	{
		/// <summary>
		/// The field to facet.
		/// </summary>
		public SermonDocumentFacetField Field { get; set; }

		/// <summary>
		/// Limit the number of terms returned in the associated facet.
		/// This parameter is relevant for cases where there may be dozens or
		/// even hundreds of distinct terms matching facet field across any 
		/// given search.
		/// </summary>
		public int? TermLimit { get; set; }
	}
}
