/*
 * Lists the group ids for a publication update, and leaves the list out of the JSON when it is
 * null.
 */
using System.Collections.ObjectModel;
using Newtonsoft.Json;

namespace Lorvinix.DocumentSharing.Contracts
{
	public class UpdatePublicationDto
	{
		[JsonProperty ("groupIds", NullValueHandling = NullValueHandling.Ignore)]
		public ReadOnlyCollection<string> GroupIds { get; set; }
	}
}
