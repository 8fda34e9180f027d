using Newtonsoft.Json;

namespace Lorvinix.Pbb.Client.Models
{
	/// <summary>
	/// State of one uploaded version and whether the client may upload it again.
	/// </summary>
	public class UploadDto
	{
		/// <summary>
		/// Gets or sets a value indicating whether the user can retry upload.
		/// </summary>
		/// <value>A value indicating whether the user can retry upload.</value>
		[JsonProperty("canRetryUpload")]
		public bool CanRetryUpload { get; set; }

		/// <summary>
		/// Gets or sets the status.
		/// </summary>
		/// <value>The status.</value>
		[JsonProperty("status")]
		public UploadStatusDto Status { get; set; }
	}
}
