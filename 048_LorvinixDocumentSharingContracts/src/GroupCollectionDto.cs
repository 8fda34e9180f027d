/*
 * Returns groups with a total count that is set on its own rather than taken from Groups, which is
 * left out when null.
 */
using System.Collections.ObjectModel;
using Newtonsoft.Json;

namespace Lorvinix.DocumentSharing.Contracts
{
	public class GroupCollectionDto
	{
		[JsonProperty ("totalCount", Order = -999)]
		public int TotalCount { get; set; }

		[JsonProperty ("groups", NullValueHandling = NullValueHandling.Ignore, Order = -999)]
		public ReadOnlyCollection<GroupDto> Groups { get; set; }
	}
}
