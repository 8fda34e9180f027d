/*
 * Holds the same fields as CreateTagDto plus a TagId; the indexed offset and length stay nullable.
 */
namespace Lorvinix.UserTaggingServices.Client.Dtos
{
    public sealed class TagDto
    {
        public string TagId { get; set; }

        public string DataTypeName { get; set; }

        public string DataTypeReference { get; set; }

        public string ResourceId { get; set; }

        public string ResourceVersion { get; set; }

        public int? IndexedOffset { get; set; }

        public int? IndexedLength { get; set; }
    }
}
