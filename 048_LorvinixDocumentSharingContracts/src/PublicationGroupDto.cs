/*
 * Pairs a group id with a nullable download count. Either value is left out when null, so a
 * missing count stays distinct from zero.
 */
using Newtonsoft.Json;

namespace Lorvinix.DocumentSharing.Contracts
{
	public class PublicationGroupDto
	{
		[JsonProperty ("id", NullValueHandling = NullValueHandling.Ignore, Order = -999)]
		public string GroupId { get; set; }

		[JsonProperty ("downloads", NullValueHandling = NullValueHandling.Ignore, Order = -999)]
		public int? DownloadCount { get; set; }
	}
}
