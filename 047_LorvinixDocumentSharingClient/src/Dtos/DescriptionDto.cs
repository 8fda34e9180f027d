/*
 * Wraps a description's text in a single JSON "value" field.
 */
using Newtonsoft.Json;

namespace Lorvinix.DocumentSharing.Client.Dtos
{
	public sealed class DescriptionDto
	{
		[JsonProperty ("value")]
		public string Value { get; set; }
	}
}
