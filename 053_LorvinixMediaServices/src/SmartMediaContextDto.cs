/*
 * Mutable carrier of four unvalidated strings locating a resource for smart media.
 */
namespace Lorvinix.MediaServices
{
    public sealed class SmartMediaContextDto
    {
        public string ResourceId { get; set; }

        public string Reference { get; set; }

        public string ResourcePosition { get; set; }
        public string ResourceTextRange { get; set; }
    }
}
