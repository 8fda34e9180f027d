/*
 * Carries the content types the server accepts, read from JSON field acceptableTypes.
 */
using System.Collections.ObjectModel;
using Newtonsoft.Json;

namespace Lorvinix.InterlinearDocumentServices.Client.Dtos
{
	public sealed class AcceptableContentTypesDto
	{
		[JsonProperty("acceptableTypes")]
		public ReadOnlyCollection<string> AcceptableContentTypes { get; set; }
	}
}
