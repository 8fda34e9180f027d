/*
 * One accepted upload item with its new version and epoch.
 */
namespace Lorvinix.InterlinearDocumentServices.Client.Dtos
{
	public sealed class SuccessfulItemDto
	{
		public string Id { get; set; }
		public long Version { get; set; }
		public int Epoch { get; set; }
	}
}
