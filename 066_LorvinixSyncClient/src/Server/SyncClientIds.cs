using Newtonsoft.Json;

namespace Lorvinix.Sync.Server
{
	/// <summary>
	/// Who sends a request to a sync service: the server id the client knows and the client's id.
	/// </summary>
	public sealed class SyncClientIds
	{
		[JsonProperty("serverId")]
		public string ServerId { get; set; }

		[JsonProperty("clientId")]
		public string ClientId { get; set; }
	}
}
