/*
 * Input for creating a tag on a resource; the indexed offset and length are nullable, so either
 * may be left unset.
 */
namespace Lorvinix.UserTaggingServices.Client.Dtos
{
    public sealed class CreateTagDto
    {
        public string DataTypeName { get; set; }

        public string DataTypeReference { get; set; }

        public string ResourceId { get; set; }

        public string ResourceVersion { get; set; }

        public int? IndexedOffset { get; set; }

        public int? IndexedLength { get; set; }
    }
}
