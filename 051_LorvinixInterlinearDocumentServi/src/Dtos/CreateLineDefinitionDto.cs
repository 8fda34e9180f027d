/*
 * Request body naming the kind of line definition to create.
 */
namespace Lorvinix.InterlinearDocumentServices.Client.Dtos
{
	public sealed class CreateLineDefinitionDto
	{
		public string Kind { get; set; }
	}
}
