/*
 * Per-line data of a word: values, with merge and note strings.
 */
using System.Collections.ObjectModel;

namespace Lorvinix.InterlinearDocumentServices.Client.Dtos
{
	public sealed class LineInfoDto
	{
		public ReadOnlyCollection<string> Values { get; set; }
		public string Merge { get; set; }
		public string Note { get; set; }
	}
}
