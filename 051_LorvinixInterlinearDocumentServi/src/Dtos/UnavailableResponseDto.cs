/*
 * Body of a service-unavailable reply holding a single code string.
 */
namespace Lorvinix.InterlinearDocumentServices.Client.Dtos
{
	public sealed class UnavailableResponseDto
	{
		public string Code { get; set; }
	}
}
