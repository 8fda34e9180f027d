/*
 * Type of a line definition: kind, value list, data type and optional text settings.
 */
using System.Collections.ObjectModel;

namespace Lorvinix.InterlinearDocumentServices.Client.Dtos
{
	public sealed class LineDefinitionTypeDto
	{
		public string Kind { get; set; }
		public ReadOnlyCollection<string> List { get; set; }
		public string DataType { get; set; }
		public LineDefinitionTextTypeDto Text { get; set; }
	}
}
