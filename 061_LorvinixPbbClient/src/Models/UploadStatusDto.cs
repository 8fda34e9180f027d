/*
 * Enumerates the states an upload passes through, with explicit numeric values.
 */
namespace Lorvinix.Pbb.Client.Models
{
	public enum UploadStatusDto
	{
		Uploading = 0,
		Processing = 1,
		Reviewing = 2,
		Complete = 3,
		Failed = 4,
	}
}
