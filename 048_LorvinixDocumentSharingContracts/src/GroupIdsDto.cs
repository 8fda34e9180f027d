/*
 * Carries a list of group ids as strings, and leaves the list out of the JSON when it is null.
 */
using System.Collections.ObjectModel;
using Newtonsoft.Json;

namespace Lorvinix.DocumentSharing.Contracts
{
	public sealed class GroupIdsDto
	{
		[JsonProperty ("groupIds", NullValueHandling = NullValueHandling.Ignore)]
		public ReadOnlyCollection<string> GroupIds { get; set; }
	}
}
