/*
 * Pairs a resource identifier with a count.
 */
namespace Lorvinix.UserTaggingServices.Client.Dtos
{
    public sealed class TagCountDto
    {
        public string ResourceId { get; set; }

        public int Count { get; set; }
    }
}
