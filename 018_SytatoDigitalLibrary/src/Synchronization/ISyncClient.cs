using System;
using System.Collections.Generic;

using Sytato.Utility;

namespace Sytato.DigitalLibrary.Synchronization
{
	/// <summary>
	/// An interface for connections to sync services for downloading/deleting items being managed.
	/// </summary>
	public interface ISyncClient
	{
		/// <summary>
		/// Gets the user ID this client assumes.
		/// </summary>
		string UserId { get; }
		/// <summary>
		/// A second user identity, separate from UserId; the sync feed carries it through
		/// UserIdExtension.
		/// </summary>
		string LorvinixUserId { get; }

		/// <summary>
		/// Gets all items from the server since dtSince, optionally limiting to non-deleted items only.
		/// </summary>
		/// <param name="dtSince">Only items synced on or after this date should be returned.</param>
		/// <param name="dtSinceCollaborating">Only collaborating items synced on or after this date should be returned.</param>
		/// <param name="seqIgnoreSyncDates">Schemas of these syncDate items should be ignored and the service should not flatten them.</param>
		/// <param name="bExcludeDeleted">If true, only return non-deleted items.</param>
		IEnumerable<ISyncItem> GetItems( DateTime dtSince, DateTime dtSinceCollaborating, IEnumerable<DateTime> seqIgnoreSyncDates, bool bExcludeDeleted );

		/// <summary>
		/// Sends items up to the server.
		/// </summary>
		/// <param name="seqTupleSyncItems">Items to be sent to the server, and how to handle conflict resoutions</param>
		/// <returns>Returns a list of items for which we should download more recent versions from the server.</returns>
		IEnumerable<ISyncItemResponse> UpdateItems( IEnumerable<TupleStruct<ISyncItem, ConflictResolutionStrategy>> seqTupleSyncItems );	
	}

	/// <summary>
	/// Represents the environment downloading a sync item from a download queue and its environment.
	/// </summary>
	public interface ISyncDownloadContext
	{
		/// <summary>
		/// Gets and sets a value indicating whether sync errors occurred in the transaction.
		/// </summary>
		bool SyncError { get; set; }

		/// <summary>
		/// Indicates that a new schema was detected.
		/// </summary>
		bool NewSchema { get; set; }

		/// <summary>
		/// Log a message for this download context.
		/// </summary>
		/// <param name="strMessage">Message optionally with format codes for the args.</param>
		/// <param name="aobjArgs">Format args for message.</param>
		void LogDebug( string strMessage, params object[] aobjArgs );

		/// <summary>
		/// Log a message for this download context.
		/// </summary>
		/// <param name="strMessage">Message optionally with format codes for the args.</param>
		/// <param name="aobjArgs">Format args for message.</param>
		void LogInfo( string strMessage, params object[] aobjArgs );

		/// <summary>
		/// Log a message for this download context.
		/// </summary>
		/// <param name="strMessage">Message optionally with format codes for the args.</param>
		/// <param name="aobjArgs">Format args for message.</param>
		void LogWarn( string strMessage, params object[] aobjArgs );

		/// <summary>
		/// Log a message for this download context.
		/// </summary>
		/// <param name="strMessage">Message optionally with format codes for the args.</param>
		/// <param name="aobjArgs">Format args for message.</param>
		void LogError( string strMessage, params object[] aobjArgs );
	}

	/// <summary>
	/// One synchronized record as exchanged with the sync service. The content is read through
	/// GetReader when HasContent is true.
	/// </summary>
	public interface ISyncItem
	{
		string Id { get; set; }

		string OwnerId { get; set; }

		string ItemType { get; set; }

		DateTime SyncDate { get; set; }

		string Title { get; set; }

		bool Deleted { get; set; }

		bool HasContent { get; }

		/// <summary>
		/// Length of the content that GetReader yields.
		/// </summary>
		long ContentLength { get; }

		System.Xml.XmlReader GetReader();
	}

	/// <summary>
	/// The server's answer to one uploaded item. SubmittedId links it back to the Id that was sent,
	/// which may differ after a conflict.
	/// </summary>
	public interface ISyncItemResponse : ISyncItem
	{
		string SubmittedId { get; set; }

		string ErrorMessage { get; set; }
	}
}
