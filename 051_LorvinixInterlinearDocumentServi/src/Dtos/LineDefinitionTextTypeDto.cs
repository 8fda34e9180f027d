/*
 * Text settings of a line type: language, gloss source list and regex string.
 */
namespace Lorvinix.InterlinearDocumentServices.Client.Dtos
{
	public sealed class LineDefinitionTextTypeDto
	{
		public string Language { get; set; }
		public ResourceListDto GlossSource { get; set; }
		public string Regex { get; set; }
	}
}
