/*
 * Fragment payload of a sync item: a status and translation text.
 */
namespace Lorvinix.InterlinearDocumentServices.Client.Dtos
{
	public sealed class FragmentDto
	{
		public string Status { get; set; }
		public string Translation { get; set; }
	}
}
