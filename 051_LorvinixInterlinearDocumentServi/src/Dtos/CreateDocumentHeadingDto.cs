/*
 * Request body for creating a document heading: resource id, references and external id.
 */
using System.Collections.ObjectModel;

namespace Lorvinix.InterlinearDocumentServices.Client.Dtos
{
	public sealed class CreateDocumentHeadingDto
	{
		public string ResourceId { get; set; }
		public ReadOnlyCollection<string> References { get; set; }
		public string ExternalId { get; set; }
	}
}
