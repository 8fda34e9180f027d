/*
 * Holds a description as two settable strings, RawDescription and Description.
 */
namespace Lorvinix.AccountServices.OAuth.Client.Dtos
{
    public sealed class FullDescriptionDto
    {
        public string RawDescription { get; set; }
        public string Description { get; set; }
    }
}
