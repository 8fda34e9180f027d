using System.Collections.Generic;
using System.Collections.ObjectModel;
using Sytato.Utility;

namespace Lorvinix.InterlinearDocumentServices
{
	/// <summary>
	/// Represents the result of the submit item operation.
	/// </summary>
	public sealed class SubmitItemsResult
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="SubmitItemsResult"/> class.
		/// </summary>
		/// <param name="successfulItems">List of successful items.</param>
		/// <param name="conflictingItems">List of conflicting items.</param>
		/// <param name="errorItems">List of error items.</param>
		public SubmitItemsResult(IEnumerable<SyncItemSuccess> successfulItems, IEnumerable<SyncItemConflict> conflictingItems, IEnumerable<SyncItemError> errorItems)
		{
			// Each list is left null when null is passed rather than replaced with an empty list,
			// so callers must tell "none supplied" apart from "empty". Non-null inputs are copied
			// into read-only collections.
			m_errorItems = (errorItems == null) ? null : errorItems.ToReadOnlyCollection();
			m_confictingItems = (conflictingItems == null) ? null : conflictingItems.ToReadOnlyCollection();
			m_successfulItems = (successfulItems == null) ? null : successfulItems.ToReadOnlyCollection();
		}

		/// <summary>
		/// Gets a read-only collection of items where the server ran into an error.
		/// </summary>
		public ReadOnlyCollection<SyncItemError> ErrorItems
		{
			get { return m_errorItems; }
		}

		/// <summary>
		/// Gets a read-only collection of items which conflicted with server.
		/// </summary>
		public ReadOnlyCollection<SyncItemConflict> ConfictingItems
		{
			// The property and field keep the name as spelled; renaming the public property would
			// change the API.
			get { return m_confictingItems; }
		}

		/// <summary>
		/// Gets a read-only collection of items which synced successfully.
		/// </summary>
		public ReadOnlyCollection<SyncItemSuccess> SuccessfulItems
		{
			get { return m_successfulItems; }
		}

		private readonly ReadOnlyCollection<SyncItemError> m_errorItems;
		private readonly ReadOnlyCollection<SyncItemConflict> m_confictingItems;
		private readonly ReadOnlyCollection<SyncItemSuccess> m_successfulItems;
	}
}
