/*
 * Pairs a group Kind string with its DisplayName; the class does not check or require either one.
 */
namespace Lorvinix.AccountServices.V1.Client.Dtos.Groups
{
    public sealed class GroupKindDto
    {
        public string Kind { get; set; }
        public string DisplayName { get; set; }
    }
}
