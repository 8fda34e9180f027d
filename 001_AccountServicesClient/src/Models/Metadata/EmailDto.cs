/*
 * An email metadata item: the address and its kind, as strings.
 */
namespace AccountServices.Models.Metadata
{
    public class EmailDto
    {
        public string EmailAddress { get; set; }
        public string Kind { get; set; }
    }
}
