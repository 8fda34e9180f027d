using System.Collections.ObjectModel;
using Newtonsoft.Json;

namespace Lorvinix.DocumentSharing.Client.Dtos
{
	/// <summary>
	/// The metadata of a shared document: one item per tag, plus its description and language.
	/// </summary>
	public sealed class DocumentMetadataDto
	{
		[JsonProperty ("items", NullValueHandling = NullValueHandling.Ignore)]
		public ReadOnlyCollection<DocumentMetadataItemDto> Items { get; set; }
	}
}
