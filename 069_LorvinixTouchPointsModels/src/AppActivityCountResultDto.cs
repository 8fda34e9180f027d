/*
 * Holds one activity count for a single user, app and platform.
 */
namespace Lorvinix.TouchPoints.Models
{
	public sealed class AppActivityCountResultDto
	{
		public int UserId { get; set; }

		public string AppId { get; set; }

		public string Platform { get; set; }

		public long Count { get; set; }
	}
}
