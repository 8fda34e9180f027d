/*
 * Line definition payload: a title, with type, suggestion and completion settings held in nested
 * objects.
 */
namespace Lorvinix.InterlinearDocumentServices.Client.Dtos
{
	public sealed class LineDefinitionDto
	{
		public string Title { get; set; }
		public LineDefinitionTypeDto Type { get; set; }
		public LineDefinitionSuggestDto Suggest { get; set; }
		public LineDefinitionCompleteDto Complete { get; set; }
	}
}
