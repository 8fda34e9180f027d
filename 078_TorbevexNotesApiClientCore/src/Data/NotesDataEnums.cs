using System;
using System.Collections.Generic;
using System.Linq;
using Torbevex.NotesApi.v1;

namespace Torbevex.NotesApi.ClientCore.Data
{
	/// <summary>
	/// The sync states of a row of SyncItems, as numbers (the numbers of FacilitySyncState, with which they are
	/// compared; the upload names are the older names of the same states).
	/// </summary>
	public static class SyncState
	{
		public const int Normal = 0;
		public const int Synced = 0;
		public const int Modified = 1;
		public const int ReadyToUpload = 1;
		public const int Submitting = 2;
		public const int Uploading = 2;
		public const int Submitted = 3;
		public const int SubmitError = 4;
		public const int UploadError = 4;
		public const int DownloadError = 5;
		public const int Conflict = 6;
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
