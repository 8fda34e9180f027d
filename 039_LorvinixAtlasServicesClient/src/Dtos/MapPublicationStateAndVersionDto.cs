/*
 * Reports one map's resource id, map id, map version, publication state and server revision, all
 * as strings.
 */
namespace Lorvinix.AtlasServices.Client.Dtos
{
	public sealed class MapPublicationStateAndVersionDto
	{
		public string ResourceId { get; set; }

		public string MapId { get; set; }

		public string MapVersion { get; set; }

		public string PublicationState { get; set; }
		
		public string ServerRevision { get; set; }
	}
}
