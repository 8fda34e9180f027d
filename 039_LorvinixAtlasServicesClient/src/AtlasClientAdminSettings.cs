/*
 * Internal settings holder exposing a single string for map publication state.
 */
namespace Lorvinix.AtlasServices.Client
{
	class AtlasClientAdminSettings
	{
		public string MapPublicationState { get; set; }
	}
}
