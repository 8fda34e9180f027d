/*
 * Phone metadata item: the number and its kind, both as strings.
 */
namespace AccountServices.Models.Metadata
{
    public sealed class PhoneDto
    {
        public string Number { get; set; }
        public string NumberKind { get; set; }
    }
}
