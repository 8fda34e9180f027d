/*
 * Pairs a group id with one plain bool; both take their defaults, zero and false, when absent.
 */
namespace AccountServices.Models.Groups
{
    public sealed class CanMessageGroupDto
    {
        public bool CanMessageGroup { get; set; }
        public int GroupId { get; set; }
    }
}
