/*
 * Distinguishes tile, legend and thumbnail images, as ImagesUploadDto uses it.
 */
namespace Lorvinix.AtlasServices.Client.Dtos
{
	public enum ImageKind
	{
		Tile,
		Legend,
		Thumbnail
	}
}
