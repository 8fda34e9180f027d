using System.Collections.ObjectModel;
using Newtonsoft.Json.Linq;

namespace Lorvinix.Sync.V3.Responses
{
	/// <summary>
	/// One page of the server's changes since a milestone, the results of this client's uploads, and the
	/// ids of items the server asks this client for.
	/// </summary>
	public sealed class LatestItems
	{
		public ReadOnlyCollection<SyncItem> Items { get; set; }

		/// <summary>
		/// The milestone to ask from next time.
		/// </summary>
		public string Milestone { get; set; }

		/// <summary>
		/// True when more changes follow this page.
		/// </summary>
		public bool Partial { get; set; }

		public ReadOnlyCollection<string> Requests { get; set; }

		public ReadOnlyCollection<UploadResult> Uploads { get; set; }
	}

	/// <summary>
	/// The result of one upload: the items accepted, in conflict, or refused.
	/// </summary>
	public sealed class UploadResult
	{
		public string Id { get; set; }

		public ReadOnlyCollection<SuccessfulItem> Success { get; set; }

		public ReadOnlyCollection<ConflictingItem> Conflicts { get; set; }

		public ReadOnlyCollection<ErrorItem> Errors { get; set; }
	}

	/// <summary>
	/// An item the server accepted, with the version and epoch it now has.
	/// </summary>
	public sealed class SuccessfulItem
	{
		public string Id { get; set; }

		public long Version { get; set; }

		public int Epoch { get; set; }
	}

	/// <summary>
	/// An item submitted from an older version than the server's: the version it was based on, the
	/// server's, the submitted one, and the one the server recommends keeping.
	/// </summary>
	public sealed class ConflictingItem
	{
		public string Id { get; set; }

		public SyncItem Original { get; set; }

		public SyncItem Conflict { get; set; }

		public SyncItem Submitted { get; set; }

		public SyncItem Recommended { get; set; }
	}

	/// <summary>
	/// An item the server refused.
	/// </summary>
	public sealed class ErrorItem
	{
		public string Id { get; set; }

		public string ErrorCode { get; set; }

		public string Message { get; set; }

		/// <summary>
		/// What the service tells about the error beyond its code; may be null.
		/// </summary>
		public JToken Details { get; set; }
	}

	/// <summary>
	/// The server's id, and the ids it had before (a new id means it was restored from a backup).
	/// </summary>
	public sealed class ServerIdInfo
	{
		public string ServerId { get; set; }

		public ReadOnlyCollection<PreviousServerId> PreviousIds { get; set; }
	}

	/// <summary>
	/// An earlier server id and the epoch up to which its data survived.
	/// </summary>
	public sealed class PreviousServerId
	{
		public string ServerId { get; set; }

		public int Epoch { get; set; }
	}
}
