/*
 * Query result row that pairs a user, app and platform with a long count.
 */
namespace Lorvinix.TouchPoints.Models.Query
{
    public sealed class AppActivityCountResultDto
    {
        public int UserId { get; set; }
        public string AppId { get; set; }
        public string Platform { get; set; }
        public long Count { get; set; }
    }
}
