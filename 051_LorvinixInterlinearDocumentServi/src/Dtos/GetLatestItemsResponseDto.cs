/*
 * One sync/down result: a milestone string, a partial flag, the returned items, upload results and
 * request strings.
 */
using System.Collections.ObjectModel;

namespace Lorvinix.InterlinearDocumentServices.Client.Dtos
{
	public sealed class GetLatestItemsResponseDto
	{
		public string Milestone { get; set; }
		public bool Partial { get; set; }
		public ReadOnlyCollection<SyncItemDto> Items { get; set; }
		public ReadOnlyCollection<UploadResultDto> Uploads { get; set; }
		public ReadOnlyCollection<string> Requests { get; set; }
	}
}
