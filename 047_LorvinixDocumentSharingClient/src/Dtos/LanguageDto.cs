/*
 * Wraps a language name in a single JSON "value" field.
 */
using Newtonsoft.Json;

namespace Lorvinix.DocumentSharing.Client.Dtos
{
	public sealed class LanguageDto
	{
		[JsonProperty ("value")]
		public string Value { get; set; }
	}
}
