/*
 * Occurrence rule: a source line side, a count and a kind.
 */
namespace Lorvinix.InterlinearDocumentServices.Client.Dtos
{
	public sealed class OccurrenceDto
	{
		public DocumentOrResourceLineDto Source { get; set; }
		public int Count { get; set; }
		public string Kind { get; set; }
	}
}
