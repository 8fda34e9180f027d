/*
 * Completion settings of a line definition: an all-words flag, an occurrence rule and a match
 * rule.
 */
namespace Lorvinix.InterlinearDocumentServices.Client.Dtos
{
	public sealed class LineDefinitionCompleteDto
	{
		public bool AllWords { get; set; }
		public OccurrenceDto Occurrence { get; set; }
		public MatchDto Match { get; set; }
	}
}
