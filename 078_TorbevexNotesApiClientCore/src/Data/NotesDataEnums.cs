using System;
using System.Collections.Generic;
using System.Linq;
using Torbevex.NotesApi.v1;

namespace Torbevex.NotesApi.ClientCore.Data
{
	/// <summary>
	/// The sync state of a row of SyncItems (the same numbers as FacilitySyncState, with which it is compared).
	/// </summary>
	public enum SyncState
	{
		Normal = 0,
		Modified = 1,
		ReadyToUpload = 2,
		Uploading = 3,
		UploadError = 4,
		Submitting = 5,
		Submitted = 6,
		SubmitError = 7,
		Synced = 8,
		Conflict = 9,
		DownloadError = 10,
	}

	/// <summary>
	/// Why a sync item is written: a local create or update, or a download.
	/// </summary>
	public enum SyncItemPurpose
	{
		Create,
		Update,
		Download,
	}

	/// <summary>
	/// How much anchor data notes markup carries.
	/// </summary>
	public enum NoteAnchorPolicy
	{
		Minimal,
	}

	/// <summary>
	/// The format of notes markup.
	/// </summary>
	public enum NoteDataFormat
	{
		Html,
	}

	/// <summary>
	/// Maps note kinds to the numbers stored in Notes.Kind.
	/// </summary>
	public static class NoteKindIdMapper
	{
		/// <summary>
		/// The stored number of the kind.
		/// </summary>
		public static int Map(NoteKindId kind) => (int) kind;

		/// <summary>
		/// The kind of a stored number.
		/// </summary>
		public static NoteKindId Map(int kind) =>
			Enum.IsDefined(typeof(NoteKindId), kind) ? (NoteKindId) kind : throw new ArgumentException("kind is not a valid value", nameof(kind));
	}
}
