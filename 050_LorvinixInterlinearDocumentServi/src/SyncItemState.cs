namespace Lorvinix.InterlinearDocumentServices
{
    /// <summary>
    /// Tracks an item's local progress through submitting to the server; the two error states end a
    /// sync attempt.
    /// </summary>
    public enum SyncItemState
    {
        None,       // The item has yet to be modified or submitted.
        Modified,   // The item has been modified and needs to be submitted.
        Submitting, // The item is being submitted.
        Submitted,  // The item has been submitted and is awaiting confirmation of being synced.
        Synced,     // The item has been synced and should have the current version.
        SubmitError,// The item failed to submit e.g. validation error.
        DownloadError, // The item failed to download.
        Deleted,    // The item has been deleted and the deletion is synced.
        PendingDeletion, // The item has been deleted locally and the deletion awaits submitting.

        // The names 020's interlinear manager uses.
        New = Modified,             // A new item is submitted like a modified one.
        Error = SubmitError,
        NotSynced = None,           // Written from the server with no upload of ours: nothing to submit.
        UploadSucceeded = Synced,   // Written from the server in answer to our own upload.
        Incomplete = Submitted,     // Deleted in answer to our upload; synced once that upload settles.
        Unknown = None,             // No local row.
        AwaitingDependency = None,  // A placeholder row waiting for its heading; never submitted.
    }
}
