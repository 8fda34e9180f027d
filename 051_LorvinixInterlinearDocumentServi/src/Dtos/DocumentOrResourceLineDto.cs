/*
 * Names a line on either the document or the resource side.
 */
namespace Lorvinix.InterlinearDocumentServices.Client.Dtos
{
	public sealed class DocumentOrResourceLineDto
	{
		public string DocumentLine { get; set; }
		public string ResourceLine { get; set; }
	}
}
