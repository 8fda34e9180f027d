/*
 * A search reference string with an integer priority, as listed by map definitions.
 */
namespace Lorvinix.AtlasServices.Client.Dtos
{
	public sealed class SearchReferenceDto
	{
		public string Reference { get; set; }

		public int Priority { get; set; }
	}
}
