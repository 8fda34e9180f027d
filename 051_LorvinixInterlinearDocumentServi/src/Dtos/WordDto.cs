/*
 * Word payload mapping line keys to per-line info, read and written through a read-only dictionary
 * converter.
 */
using System.Collections.ObjectModel;
using Sytato.Utility.Json.Converters;
using Newtonsoft.Json;

namespace Lorvinix.InterlinearDocumentServices.Client.Dtos
{
	public sealed class WordDto
	{
		[JsonConverter(typeof(ReadOnlyDictionaryJsonConverter))]
		public ReadOnlyDictionary<string, LineInfoDto> Lines { get; set; }
	}
}
