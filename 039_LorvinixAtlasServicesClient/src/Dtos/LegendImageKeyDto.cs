/*
 * Pairs a legend image key with a separate storage key string.
 */
namespace Lorvinix.AtlasServices.Client.Dtos
{
	public sealed class LegendImageKeyDto
	{
		public string ImageKey { get; set; }

		public string StorageKey { get; set; }
	}
}
