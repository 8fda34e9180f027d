/*
 * Holds the upload ID string returned after items are submitted.
 */
namespace Lorvinix.CustomDictionaryServices.Client.Dtos
{
    public sealed class SubmitItemsResponseDto
    {
        public string UploadId { get; set; }
    }
}
