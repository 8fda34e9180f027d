/*
 * Upload acceptance reply carrying the id assigned to the upload.
 */
namespace Lorvinix.InterlinearDocumentServices.Client.Dtos
{
	public sealed class SubmitItemsResponseDto
	{
		public string UploadId { get; set; }
	}
}
