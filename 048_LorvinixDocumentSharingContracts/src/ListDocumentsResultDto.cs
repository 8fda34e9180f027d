/*
 * Returns documents with a total count that is set on its own. The list is left out when null, and
 * both properties carry Order -999.
 */
using System.Collections.ObjectModel;
using Newtonsoft.Json;

namespace Lorvinix.DocumentSharing.Contracts
{
	public class ListDocumentsResultDto
	{
		[JsonProperty ("totalCount", Order = -999)]
		public int TotalCount { get; set; }

		[JsonProperty ("documents", NullValueHandling = NullValueHandling.Ignore, Order = -999)]
		public ReadOnlyCollection<DocumentDto> Documents { get; set; }
	}
}
