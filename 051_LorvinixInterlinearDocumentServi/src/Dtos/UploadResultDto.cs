/*
 * Result of one upload, by id: items accepted with their versions, items in conflict, and items
 * that failed.
 */
using System.Collections.ObjectModel;

namespace Lorvinix.InterlinearDocumentServices.Client.Dtos
{
	public sealed class UploadResultDto
	{
		public string Id { get; set; }
		public ReadOnlyCollection<SuccessfulItemDto> Success { get; set; }
		public ReadOnlyCollection<ConflictingItemDto> Conflicts { get; set; }
		public ReadOnlyCollection<ErrorItemDto> Errors { get; set; }
	}
}
