/*
 * Geographic rectangle given by its upper-left and lower-right LocationDto corners.
 */
namespace Lorvinix.AtlasServices.Client.Dtos
{
	public sealed class BoundingBoxDto
	{
		public LocationDto UpperLeft { get; set; }
		public LocationDto LowerRight { get; set; }
	}
}
