/*
 * Describes a document kind by name and title, with flags for whether publication and
 * collaboration are allowed. Both flags are always written, and the strings only when not null.
 */
using Newtonsoft.Json;

namespace Lorvinix.DocumentSharing.Contracts
{
	public class DocumentKindDto
	{
		[JsonProperty ("name", NullValueHandling = NullValueHandling.Ignore)]
		public string Name { get; set; }

		[JsonProperty ("title", NullValueHandling = NullValueHandling.Ignore)]
		public string Title { get; set; }

		[JsonProperty ("allowPublication")]
		public bool AllowPublication { get; set; }

		[JsonProperty ("allowCollaboration")]
		public bool AllowCollaboration { get; set; }
	}
}
