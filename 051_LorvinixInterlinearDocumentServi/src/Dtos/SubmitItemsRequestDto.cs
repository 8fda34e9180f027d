/*
 * Body of an upload request: the sync items to submit.
 */
using System.Collections.ObjectModel;

namespace Lorvinix.InterlinearDocumentServices.Client.Dtos
{
	public sealed class SubmitItemsRequestDto
	{
		public ReadOnlyCollection<SyncItemDto> Items { get; set; }
	}
}
