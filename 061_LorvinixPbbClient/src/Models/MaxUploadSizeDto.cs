using Newtonsoft.Json;

namespace Lorvinix.Pbb.Client.Models
{
	/// <summary>
	/// Largest upload the service accepts for this client.
	/// </summary>
	public class MaxUploadSizeDto
	{
		/// <summary>
		/// Gets or sets the max size allowed for a client, in bytes.
		/// </summary>
		/// <value>The max size, in bytes.</value>
		[JsonProperty("maxUploadSize")]
		public int MaxUploadSize { get; set; }
	}
}
