/*
 * Social network metadata item: a handle and the service it belongs to.
 */
namespace AccountServices.Models.Metadata
{
    public sealed class SocialNetworkDto
    {
        public string Handle { get; set; }
        public string Service { get; set; }
    }
}
