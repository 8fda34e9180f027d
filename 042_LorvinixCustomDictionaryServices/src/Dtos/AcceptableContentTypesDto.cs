/*
 * Holds the media types the service says it accepts, bound from the JSON property acceptableTypes.
 */
using Sytato.Utility;
using Sytato.Utility.Json.Linq;
using Newtonsoft.Json;

namespace Lorvinix.CustomDictionaryServices.Client.Dtos {
	public sealed class AcceptableContentTypesDto {

		[JsonProperty("acceptableTypes")]
		public System.Collections.ObjectModel.ReadOnlyCollection<string> AcceptableContentTypes { get; set; }

	}

}
