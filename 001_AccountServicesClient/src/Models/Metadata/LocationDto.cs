/*
 * Location metadata item: a title plus an address held as one string.
 */
namespace AccountServices.Models.Metadata
{
    public sealed class LocationDto
    {
        public string Title { get; set; }
        public string Address { get; set; }
    }
}
