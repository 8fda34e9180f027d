using Newtonsoft.Json;

namespace Lorvinix.DocumentSharing.Client.Dtos
{
	/// <summary>
	/// One metadata item; Kind ("Tag", "Description" or "Language") names the part that is set.
	/// </summary>
	public sealed class DocumentMetadataItemDto
	{
		[JsonProperty ("kind")]
		public string Kind { get; set; }

		[JsonProperty ("tag", NullValueHandling = NullValueHandling.Ignore)]
		public TagDto Tag { get; set; }

		[JsonProperty ("description", NullValueHandling = NullValueHandling.Ignore)]
		public DescriptionDto Description { get; set; }

		[JsonProperty ("language", NullValueHandling = NullValueHandling.Ignore)]
		public LanguageDto Language { get; set; }
	}
}
