/*
 * Carries one boolean per document action, telling a client which actions are available for a
 * document, and covers the same actions that DocumentActionDto names. No property sets null or
 * default handling, so every flag is written to the JSON, including those that are false.
 */
using Newtonsoft.Json;

namespace Lorvinix.DocumentSharing.Contracts
{
	public class AvailableActionsDto
	{
		[JsonProperty ("duplicate")]
		public bool Duplicate { get; set; }

		[JsonProperty ("rename")]
		public bool Rename { get; set; }

		[JsonProperty ("delete")]
		public bool Delete { get; set; }

		[JsonProperty ("undelete")]
		public bool Undelete { get; set; }

		[JsonProperty ("collaborate")]
		public bool Collaborate { get; set; }

		[JsonProperty ("endCollaboration")]
		public bool EndCollaboration { get; set; }

		[JsonProperty ("connect")]
		public bool Connect { get; set; }

		[JsonProperty ("disconnect")]
		public bool Disconnect { get; set; }

		[JsonProperty ("publish")]
		public bool Publish { get; set; }

		[JsonProperty ("updatePublication")]
		public bool UpdatePublication { get; set; }

		[JsonProperty ("withdrawPublication")]
		public bool WithdrawPublication { get; set; }

		[JsonProperty ("copy")]
		public bool Copy { get; set; }

		[JsonProperty ("updateCopy")]
		public bool UpdateCopy { get; set; }
	}
}
