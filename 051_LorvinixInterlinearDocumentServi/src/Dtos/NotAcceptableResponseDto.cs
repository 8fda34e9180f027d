/*
 * Not-acceptable error body listing the content types the server accepts.
 */
using System.Collections.ObjectModel;

namespace Lorvinix.InterlinearDocumentServices.Client.Dtos
{
	public sealed class NotAcceptableResponseDto
	{
		public ReadOnlyCollection<string> AcceptableTypes { get; set; }
	}
}
