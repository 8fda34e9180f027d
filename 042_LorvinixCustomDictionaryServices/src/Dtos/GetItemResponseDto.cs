/*
 * Data holder for a response carrying one sync item, a milestone, a partial flag, one upload
 * result and a requests string.
 */
using Sytato.Utility;
using Sytato.Utility.Json.Linq;
using Lorvinix.Sync.V3;
using Lorvinix.Sync.V3.Responses;

namespace Lorvinix.CustomDictionaryServices.Client.Dtos {
	public sealed class GetItemResponseDto {

		public string Milestone { get; set; }

		public bool Partial { get; set; }

		public SyncItemDto Item { get; set; }

		public UploadResultDto Uploads { get; set; }

		public string Requests { get; set; }

	}

}
