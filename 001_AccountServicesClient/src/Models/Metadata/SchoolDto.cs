/*
 * School metadata item: a name plus an address held as one string.
 */
namespace AccountServices.Models.Metadata
{
    public sealed class SchoolDto
    {
        public string Name { get; set; }
        public string Address { get; set; }
    }
}
