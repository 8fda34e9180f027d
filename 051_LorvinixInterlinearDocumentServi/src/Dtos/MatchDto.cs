/*
 * Match rule: a source line side and a query string.
 */
namespace Lorvinix.InterlinearDocumentServices.Client.Dtos
{
	public sealed class MatchDto
	{
		public DocumentOrResourceLineDto Source { get; set; }
		public string Query { get; set; }
	}
}
