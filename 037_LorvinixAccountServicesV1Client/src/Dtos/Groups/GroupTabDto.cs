/*
 * Describes one group tab by a string Id and a Name. IsHidden defaults to false when it is not
 * set.
 */
namespace Lorvinix.AccountServices.V1.Client.Dtos.Groups
{
    public sealed class GroupTabDto
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public bool IsHidden { get; set; }
    }
}
