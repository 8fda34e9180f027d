/*
 * A sync item on the wire: id, deleted flag (del), optional version and epoch, modified time
 * (mod), and payload slots for heading, line, fragment, word, preferences and extra JSON.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Lorvinix.InterlinearDocumentServices.Client.Dtos
{
	public sealed class SyncItemDto
	{
		public string Id { get; set; }

		[JsonProperty("del")]
		public bool IsDeleted { get; set; }

		public long? Version { get; set; }

		public int? Epoch { get; set; }

		[JsonProperty("mod")]
		public DateTimeOffset ModifiedDate { get; set; }

		public DocumentHeadingDto Heading { get; set; }

		public LineDefinitionDto Line { get; set; }

		public FragmentDto Fragment { get; set; }

		public WordDto Word { get; set; }

		public JObject Preferences { get; set; }

		public JObject Extra { get; set; }
	}
}
