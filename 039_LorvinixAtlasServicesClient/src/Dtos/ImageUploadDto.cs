/*
 * One image upload: the raw bytes plus an external key string.
 */
namespace Lorvinix.AtlasServices.Client.Dtos
{
	public sealed class ImageUploadDto
	{
		public byte[] Image { get; set; }

		public string ExternalKey { get; set; }
	}
}
