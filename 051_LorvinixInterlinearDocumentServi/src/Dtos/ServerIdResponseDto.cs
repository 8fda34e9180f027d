/*
 * Server id reply: the current id plus earlier ids with their epochs.
 */
using System.Collections.ObjectModel;

namespace Lorvinix.InterlinearDocumentServices.Client.Dtos
{
	public sealed class ServerIdResponseDto
	{
		public string ServerId { get; set; }
		public ReadOnlyCollection<PreviousServerIdDto> PreviousIds { get; set; }
	}
}
