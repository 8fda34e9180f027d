// The namespace alias and import that the repository's files use without a using line of their own
// (Invariant.InvariantConvert, ServiceJsonUtility).
global using Invariant = Sytato.Utility.Invariant;
global using Facility.Core.Json;

// Namespaces that the repository imports (in `using` lines) but takes no type from: each holds one internal marker so
// that those lines resolve.
namespace Torbevex.NotesApi.ClientData.DataTransferObjects
{
	internal static class NamespaceMarker
	{
	}
}

namespace Torbevex.NotesApi.ClientData.DataTransferObjects.SyncStateData
{
	/// <summary>
	/// The sync states under the name that the integration half of the repository imports (the same numbers as
	/// <see cref="Torbevex.NotesApi.ClientCore.Data.SyncState"/>).
	/// </summary>
	internal static class SyncState
	{
		public const int Normal = ClientCore.Data.SyncState.Normal;
		public const int Synced = ClientCore.Data.SyncState.Synced;
		public const int Modified = ClientCore.Data.SyncState.Modified;
		public const int ReadyToUpload = ClientCore.Data.SyncState.ReadyToUpload;
		public const int Submitting = ClientCore.Data.SyncState.Submitting;
		public const int Uploading = ClientCore.Data.SyncState.Uploading;
		public const int Submitted = ClientCore.Data.SyncState.Submitted;
		public const int SubmitError = ClientCore.Data.SyncState.SubmitError;
		public const int UploadError = ClientCore.Data.SyncState.UploadError;
		public const int DownloadError = ClientCore.Data.SyncState.DownloadError;
		public const int Conflict = ClientCore.Data.SyncState.Conflict;
	}
}

namespace Torbevex.NotesApi.ClientData.Json
{
	internal static class NamespaceMarker
	{
	}
}

namespace Torbevex.NotesApi.ClientData.SchemaManager
{
	internal static class NamespaceMarker
	{
	}
}

namespace Sytato.Utility.Comparers
{
	internal static class NamespaceMarker
	{
	}
}
