/*
 * Identifies a user by a string id, left out of the JSON when null.
 */
using Newtonsoft.Json;

namespace Lorvinix.DocumentSharing.Contracts
{
	public class UserDto
	{
		[JsonProperty ("id", NullValueHandling = NullValueHandling.Ignore)]
		public string UserId { get; set; }
	}
}
