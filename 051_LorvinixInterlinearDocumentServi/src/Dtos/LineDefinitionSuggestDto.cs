/*
 * Suggestion settings of a line definition: document and resource line strings and a list of
 * foldings.
 */
using System.Collections.ObjectModel;

namespace Lorvinix.InterlinearDocumentServices.Client.Dtos
{
	public sealed class LineDefinitionSuggestDto
	{
		public string DocumentLine { get; set; }
		public string ResourceLine { get; set; }

		public ReadOnlyCollection<string> Foldings { get; set; }
	}
}
