using System.Collections.ObjectModel;
using Newtonsoft.Json.Linq;

namespace Lorvinix.Sync
{
	/// <summary>
	/// What the server did with the items of one submit that it didn't accept: the conflicts and the
	/// errors, as a store sees them before it integrates them.
	/// </summary>
	public sealed class SyncSubmitResult<T>
		where T : SyncItem
	{
		public SyncSubmitResult(ReadOnlyCollection<SyncConflict<T>> conflicts, ReadOnlyCollection<SyncSubmitError> errors)
		{
			Conflicts = conflicts;
			Errors = errors;
		}

		public ReadOnlyCollection<SyncConflict<T>> Conflicts { get; }

		public ReadOnlyCollection<SyncSubmitError> Errors { get; }
	}

	/// <summary>
	/// A submitted item that the server refused.
	/// </summary>
	public sealed class SyncSubmitError
	{
		public SyncSubmitError(string submittedItemId, string errorCode, string message, JToken details)
		{
			SubmittedItemId = submittedItemId;
			ErrorCode = errorCode;
			Message = message;
			Details = details;
		}

		public string SubmittedItemId { get; }

		public string ErrorCode { get; }

		public string Message { get; }

		/// <summary>
		/// What the service tells about the error beyond its code (e.g. the parts of a document it lacks); may be null.
		/// </summary>
		public JToken Details { get; }
	}

	/// <summary>
	/// A submitted item based on an older version than the server's: the server's version and the one
	/// it recommends keeping. A store that clears both before they are integrated turns the conflict
	/// into a submit error.
	/// </summary>
	public sealed class SyncConflict<T>
		where T : SyncItem
	{
		public SyncConflict(string submittedItemId, T conflictingItem, T recommendedItem, SyncConflictResolution recommendation)
		{
			SubmittedItemId = submittedItemId;
			ConflictingItem = conflictingItem;
			RecommendedItem = recommendedItem;
			Recommendation = recommendation;
		}

		public string SubmittedItemId { get; }

		/// <summary>
		/// The server's version.
		/// </summary>
		public T ConflictingItem { get; set; }

		/// <summary>
		/// The version the server recommends, based on its own version.
		/// </summary>
		public T RecommendedItem { get; set; }

		public SyncConflictResolution Recommendation { get; }
	}

	/// <summary>
	/// Which content the server recommends after a conflict.
	/// </summary>
	public enum SyncConflictResolution
	{
		/// <summary>Neither the submitted nor the server's content (e.g. a merge of both).</summary>
		Undetermined,
		/// <summary>The submitted content.</summary>
		ChooseOurs,
		/// <summary>The server's content.</summary>
		ChooseTheirs,
		TakeOurs = ChooseOurs,
	}
}
