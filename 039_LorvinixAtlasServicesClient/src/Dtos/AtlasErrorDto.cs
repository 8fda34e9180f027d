/*
 * Wraps one AtlasErrorCode; several responses here use it as their NotFound value.
 */
namespace Lorvinix.AtlasServices.Client.Dtos
{
	public sealed class AtlasErrorDto
	{
		public AtlasErrorCode Error { get; set; }
	}
}
