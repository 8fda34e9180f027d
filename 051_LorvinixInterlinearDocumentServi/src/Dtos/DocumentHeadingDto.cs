/*
 * Document heading payload of a sync item: title, optional group id, resource id, references and
 * external id.
 */
using System.Collections.ObjectModel;

namespace Lorvinix.InterlinearDocumentServices.Client.Dtos
{
	public sealed class DocumentHeadingDto
	{
		public string Title { get; set; }
		public int? GroupId { get; set; }
		public string ResourceId { get; set; }
		public ReadOnlyCollection<string> References { get; set; }
		public string ExternalId { get; set; }
	}
}
