/*
 * Bad-request body where Message binds from JSON "msg" and Code binds by its property name.
 */
using Sytato.Utility;
using Sytato.Utility.Json.Linq;
using Newtonsoft.Json;

namespace Lorvinix.CustomDictionaryServices.Client.Dtos {
	public sealed class BadRequestResponseDto {

		[JsonProperty("msg")]
		public string Message { get; set; }

		public string Code { get; set; }

	}

}
