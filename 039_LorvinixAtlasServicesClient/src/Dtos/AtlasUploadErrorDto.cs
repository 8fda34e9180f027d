/*
 * Wraps one AtlasUploadErrorCode; the upload result types use it for NotFound.
 */
namespace Lorvinix.AtlasServices.Client.Dtos
{
	public sealed class AtlasUploadErrorDto
	{
		public AtlasUploadErrorCode Error { get; set; }
	}
}
