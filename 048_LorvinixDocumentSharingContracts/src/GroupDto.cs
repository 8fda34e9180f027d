/*
 * Identifies a group by a string id, left out of the JSON when null.
 */
using Sytato.Utility;
using Newtonsoft.Json;

namespace Lorvinix.DocumentSharing.Contracts
{
	[ObjectiveCVisible]
	public class GroupDto
	{
		[JsonProperty ("id", NullValueHandling = NullValueHandling.Ignore)]
		public string GroupId { get; set; }
	}
}
