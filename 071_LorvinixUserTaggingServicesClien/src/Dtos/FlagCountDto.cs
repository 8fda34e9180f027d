/*
 * Pairs a tag identifier with its flag count; the admin flagged-tags call returns a list of these.
 */
namespace Lorvinix.UserTaggingServices.Client.Dtos
{
    public sealed class FlagCountDto
    {
        public string TagId { get; set; }

        public int NumberOfFlags { get; set; }
    }
}
