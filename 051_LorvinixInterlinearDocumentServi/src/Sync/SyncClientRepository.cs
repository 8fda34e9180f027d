namespace Lorvinix.InterlinearDocumentServices.Client.Sync {
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using Sytato.Utility;
    using Lorvinix.InterlinearDocumentServices.Client.Dtos;
    
    /// <summary>
    /// Provides synchronization data access services to <see cref="SyncClient"/>.
    /// </summary>
    public abstract class SyncClientRepository : IDisposable {
        /// <summary>
        /// Gathers items to submit during sync.
        /// </summary>
        /// <returns>The items to submit.</returns>
        protected abstract IEnumerable<SyncItem> GatherItemsToSubmitCore(bool includeErrorItems);
        
        /// <summary>
        /// Gets the IDs of items that failed to validate on download.
        /// </summary>
        /// <returns>The IDs of download errors.</returns>
        protected abstract ReadOnlyCollection<SyncId> GetDownloadErrorItemIdsCore();
        
        /// <summary>
        /// Gets the requested items.
        /// </summary>
        /// <param name="syncIds">The sync IDs to gather.</param>
        /// <returns>The sync items.</returns>
        protected abstract ReadOnlyCollection<SyncItem> GetRequestedItemsCore(IEnumerable<SyncId> syncIds);
        
        /// <summary>
        /// Sets the items as <see cref="SyncItemState.SubmitError"/>.
        /// <param name="syncIds">The sync IDs.</param>
        /// <param name="uploadId">The upload ID.</param>
        /// </summary>
        protected abstract void SetItemsAsSubmitErrorCore(IEnumerable<SyncId> syncIds, string uploadId);
        
        /// <summary>
        /// Sets the items as requiring upload if their epoch does not match that provided (indicating
        /// they are local changes).
        /// </summary>
        /// <param name="epoch">Epoch to compare against. Can be null for no-match criteria.</param>
        protected abstract void SetItemsAsModifiedAfterEpochCore(int? epoch);
        
        /// <summary>
        /// Determines whether items with the given state exist.
        /// </summary>
        /// <param name="state">The state to check.</param>
        /// <returns>A value indicating whether any items exist with the given state.</returns>
        protected abstract bool HasItemsWithStateCore(SyncItemState state);
        
        /// <summary>
        /// Determines whether the document of the given id exists.
        /// </summary>
        /// <param name="docId">The document ID to test.</param>
        /// <returns>A value indicating whether the document exists.</returns>
        protected abstract bool HasDocumentCore(string docId);
        
        /// <summary>
        /// Integrates the item into the repository.
        /// </summary>
        /// <param name="item">The item to integrate.</param>
        /// <param name="uploadId">The upload ID. Can be null.</param>
        protected abstract void IntegrateItemCore(SyncItem item, string uploadId);
        
        /// <summary>
        /// Gets documents that have no ID.
        /// </summary>
        /// <returns>All documents that have no ID.</returns>
        protected abstract ReadOnlyCollection<CreateDocumentRequestItem> GetDocumentsWithoutIdCore();
        
        /// <summary>
        /// Gets line definitions that have no ID.
        /// </summary>
        /// <returns>All line definitions that have no ID.</returns>
        protected abstract ReadOnlyCollection<CreateLineDefinitionRequestItem> GetLinesWithoutIdCore();
        
        /// <summary>
        /// Sets the version string and sync ID for an item.
        /// </summary>
        /// <param name="internalId">The internal ID.</param>
        /// <param name="syncId">The sync ID.</param>
        /// <param name="version">The version.</param>
        protected abstract void SetSyncIdForItemCore(int internalId, SyncId syncId, long version);
        
        /// <summary>
        /// Sets the item as synced.
        /// </summary>
        /// <param name="syncId">The sync id.</param>
        /// <param name="version">The version.</param>
        /// <param name="epoch">The epoch.</param>
        /// <param name="uploadId">The upload ID. Can be null.</param>
        /// <returns>The resolved typed of <see cref="SyncItemType.Conflict"/>, if it exists.</returns>
        protected abstract SyncItemState SetItemAsSyncedCore(SyncId syncId, long version, int epoch, string uploadId);
        
        /// <summary>
        /// Stores the upload.
        /// </summary>
        /// <param name="uploadId">The upload ID.</param>
        /// <param name="syncIds">The sync IDs.</param>
        /// <param name="time">The time of upload.</param>
        protected abstract void StoreUploadCore(string uploadId, IEnumerable<SyncId> syncIds, DateTimeOffset time);
        
        /// <summary>
        /// Deletes the specified upload.
        /// </summary>
        /// <param name="uploadId">The upload ID.</param>
        protected abstract void DeleteUploadCore(string uploadId);
        
        /// <summary>
        /// Gathers uploads.
        /// </summary>
        /// <param name="olderThan">Whether to restrict the gather to uploads that are older than a certain date.</param>
        /// <returns>The uploads.</returns>
        protected abstract ReadOnlyCollection<string> GetUploadsCore(DateTimeOffset? olderThan);

        /// <summary>
        /// Gets the ID of the server.
        /// </summary>
        /// <returns>The server ID.</returns>
        protected abstract string GetServerIdCore();
        
        /// <summary>
        /// Sets the server ID.
        /// </summary>
        /// <param name="serverId">The server ID.</param>
        protected abstract void SetServerIdCore(string serverId);
        
        /// <summary>
        /// Gets the client ID.
        /// </summary>
        /// <returns>The client ID.</returns>
        protected abstract string GetClientIdCore();
        
        /// <summary>
        /// Sets the client ID.
        /// </summary>
        /// <param name="clientId">The client ID.</param>
        protected abstract void SetClientIdCore(string clientId);
        
        /// <summary>
        /// Gets the milestone.
        /// </summary>
        /// <returns>The milestone.</returns>
        protected abstract string GetMilestoneCore();
        
        /// <summary>
        /// Sets the milestone.
        /// </summary>
        /// <param name="milestone">The milestone.</param>
        protected abstract void SetMilestoneCore(string milestone);
        
        /// <summary>
        /// Gets the server revision.
        /// </summary>
        /// <returns>The server revision.</returns>
        protected abstract string GetServerRevisionCore();
        
        /// <summary>
        /// Sets the server revision.
        /// </summary>
        /// <param name="serverRevision">The server revision.</param>
        protected abstract void SetServerRevisionCore(string serverRevision);
        
        /// <summary>
        /// Gathers items to submit during sync.
        /// </summary>
        /// <param name="includeErrorItems">Whether or not items that raised an error at submission are gathered.</param>
        /// <returns>The items to submit.</returns>
        public IEnumerable<SyncItem> GatherItemsToSubmit(bool includeErrorItems) {
            // Like every public member of this class, this forwards to its protected Core
            // counterpart with no checks of its own. Argument validation and storage rules
            // therefore live entirely in the derived class. The result is an IEnumerable rather
            // than a collection, so it may be lazy, and enumerating it twice may query the store
            // twice.
            return this.GatherItemsToSubmitCore(includeErrorItems);
        }
        
        /// <summary>
        /// Gets the modified items to submit, in their upload form; items that raised an error at
        /// submission are left out.
        /// </summary>
        /// <returns>The items to submit.</returns>
        public IEnumerable<SyncItemDto> GetItemsToSubmit() {
            return this.GatherItemsToSubmitCore(false).Select(SyncItemUtility.MapForUpload);
        }

        /// <summary>
        /// Gets the items that raised an error at submission.
        /// </summary>
        /// <returns>The upload error items.</returns>
        public ReadOnlyCollection<SyncItem> GetUploadErrorItems() {
            var modifiedIds = new HashSet<SyncId>(this.GatherItemsToSubmitCore(false).Select(x => x.SyncId));
            return this.GatherItemsToSubmitCore(true).Where(x => !modifiedIds.Contains(x.SyncId)).ToReadOnlyCollection();
        }

        /// <summary>
        /// Prepares an upload error item to be submitted again; it keeps its error state until the
        /// server's answer sets it as synced or as a submit error.
        /// </summary>
        /// <param name="item">The upload error item.</param>
        /// <returns>The item to submit.</returns>
        public SyncItem PrepareItemsToRetry(SyncItem item) {
            return item;
        }

        /// <summary>
        /// Gets the IDs of items that failed to validate on download.
        /// </summary>
        /// <returns>The IDs of download errors.</returns>
        public ReadOnlyCollection<SyncId> GetDownloadErrorItemIds() {
            return this.GetDownloadErrorItemIdsCore();
        }
        
        /// <summary>
        /// Gets the requested items.
        /// </summary>
        /// <param name="syncIds">The sync IDs to gather.</param>
        /// <returns>The sync items.</returns>
        public ReadOnlyCollection<SyncItem> GetRequestedItems(IEnumerable<SyncId> syncIds) {
            // The returned collection is read-only through this reference, so callers cannot add
            // or remove items in it.
            return this.GetRequestedItemsCore(syncIds);
        }
        
        /// <summary>
        /// Determines whether items with the given state exist.
        /// </summary>
        /// <param name="state">The state to check.</param>
        /// <returns>A value indicating whether any items exist with the given state.</returns>
        public bool HasItemsWithState(SyncItemState state) {
            return this.HasItemsWithStateCore(state);
        }
        
        /// <summary>
        /// Determines whether the document of the given id exists.
        /// </summary>
        /// <param name="docId">The document ID to test.</param>
        /// <returns>A value indicating whether the document exists.</returns>
        public bool HasDocument(string docId) {
            // A null or unknown document ID is passed straight through, and the implementation
            // decides the answer.
            return this.HasDocumentCore(docId);
        }
        
        /// <summary>
        /// Integrates the item into the repository.
        /// </summary>
        /// <param name="item">The item to integrate.</param>
        /// <param name="uploadId">The upload ID. Can be null.</param>
        public void IntegrateItem(SyncItem item, string uploadId = null) {
            // The upload ID defaults to null so callers can omit it. Implementations of
            // IntegrateItemCore must therefore accept a null upload ID.
            this.IntegrateItemCore(item, uploadId);
        }
        
        /// <summary>
        /// Gets documents that have no ID.
        /// </summary>
        /// <returns>All documents that have no ID.</returns>
        public ReadOnlyCollection<CreateDocumentRequestItem> GetDocumentsWithoutId() {
            return this.GetDocumentsWithoutIdCore();
        }
        
        /// <summary>
        /// Gets line definitions that have no ID.
        /// </summary>
        /// <returns>All line definitions that have no ID.</returns>
        public ReadOnlyCollection<CreateLineDefinitionRequestItem> GetLinesWithoutId() {
            return this.GetLinesWithoutIdCore();
        }
        
        /// <summary>
        /// Sets the version string and sync ID for an item.
        /// </summary>
        /// <param name="internalId">The internal ID.</param>
        /// <param name="syncId">The sync ID.</param>
        /// <param name="version">The version.</param>
        public void SetSyncIdForItem(int internalId, SyncId syncId, long version) {
            this.SetSyncIdForItemCore(internalId, syncId, version);
        }
        
        /// <summary>
        /// Sets the item as synced.
        /// </summary>
        /// <param name="syncId">The sync id.</param>
        /// <param name="version">The version.</param>
        /// <param name="epoch">The epoch.</param>
        /// <param name="uploadId">The upload ID. Can be null if this item was created in a response.</param>
        /// <returns>The resolved typed of <see cref="SyncItemType.Conflict"/>, if it exists.</returns>
        public SyncItemState SetItemAsSynced(SyncId syncId, long version, int epoch, string uploadId) {
            // Null is allowed for the upload ID when the item came from a response rather than
            // from an upload. The returned state is passed back exactly as the implementation
            // produced it.
            return this.SetItemAsSyncedCore(syncId, version, epoch, uploadId);
        }
        
        /// <summary>
        /// Sets the items as <see cref="SyncItemState.SubmitError"/>.
        /// <param name="syncIds">The sync IDs.</param>
        /// <param name="uploadId">The upload ID.</param>
        /// </summary>
        public void SetItemsAsSubmitError(IEnumerable<SyncId> syncIds, string uploadId) {
            // The syncIds sequence is not enumerated here. A lazy query passed in runs only inside
            // the implementation.
            this.SetItemsAsSubmitErrorCore(syncIds, uploadId);
        }
        
        /// <summary>
        /// Sets the items as requiring upload if their epoch does not match that provided (indicating
        /// they are local changes).
        /// </summary>
        /// <param name="epoch">Epoch to compare against. Can be null for no-match criteria.</param>
        public void SetItemsAsModifiedAfterEpoch(int? epoch) {
            // A null epoch is forwarded as is. By the documented contract it matches no item, so
            // every item is treated as a local change needing upload.
            this.SetItemsAsModifiedAfterEpochCore(epoch);
        }
        
        /// <summary>
        /// Stores an upload.
        /// </summary>
        /// <param name="uploadId">The upload ID.</param>
        /// <param name="syncIds">The sync IDs.</param>
        /// <param name="time">The time of upload.</param>
        public void StoreUpload(string uploadId, IEnumerable<SyncId> syncIds, DateTimeOffset time) {
            // The time is supplied by the caller rather than read here. GetExpiredUploads later
            // compares stored times against local now minus one day, so a time far from
            // DateTimeOffset.Now shifts when the upload counts as expired. DateTimeOffset values
            // compare by UTC instant, so differing offsets do not change the outcome.
            this.StoreUploadCore(uploadId, syncIds, time);
        }
        
        /// <summary>
        /// Deletes the specified upload.
        /// </summary>
        /// <param name="uploadId">The upload Id.</param>
        public void DeleteUpload(string uploadId) {
            // No existence check is made here. What happens for an unknown upload ID is decided by
            // DeleteUploadCore.
            this.DeleteUploadCore(uploadId);
        }
        
        /// <summary>
        /// Gathers IDs of uploads that are over 1 day old.
        /// </summary>
        /// <returns>The uploads.</returns>
        public ReadOnlyCollection<string> GetExpiredUploads() {
            // The cutoff is taken from DateTimeOffset.Now on every call and moved back one day.
            // For example, a call at 10:00 passes 10:00 of the previous day as olderThan, so the
            // result depends on when it is called. Two calls a moment apart can differ.
            return this.GetUploadsCore(DateTimeOffset.Now.AddDays(-1));
        }

        /// <summary>
        /// Gathers IDs of all uploads.
        /// </summary>
        /// <returns>The uploads.</returns>
        public ReadOnlyCollection<string> GetUploads() {
            // Null lifts the age restriction of the shared GetUploadsCore, so every stored upload
            // is returned, expired or not.
            return this.GetUploadsCore(null);
        }
        
        /// <summary>
        /// Gets the ID of the server.
        /// </summary>
        /// <returns>The server ID.</returns>
        public string GetServerId() {
            return this.GetServerIdCore();
        }

        /// <summary>
        /// Sets the server ID.
        /// </summary>
        /// <param name="serverId">The server ID.</param>
        public void SetServerId(string serverId) {
            this.SetServerIdCore(serverId);
        }
        
        /// <summary>
        /// Gets the ID of the client.
        /// </summary>
        /// <returns>The client ID.</returns>
        public string GetClientId() {
            return this.GetClientIdCore();
        }

        /// <summary>
        /// Sets the client ID.
        /// </summary>
        /// <param name="clientId">The client ID.</param>
        public void SetClientId(string clientId) {
            this.SetClientIdCore(clientId);
        }
        
        /// <summary>
        /// Gets the milestone of the sync database.
        /// </summary>
        /// <returns>The milestone.</returns>
        public string GetMilestone() {
            return this.GetMilestoneCore();
        }

        /// <summary>
        /// Sets the milestone.
        /// </summary>
        /// <param name="milestone">The milestone.</param>
        public void SetMilestone(string milestone) {
            this.SetMilestoneCore(milestone);
        }
        
        /// <summary>
        /// Gets the server revision.
        /// </summary>
        /// <returns>The server revision.</returns>
        public string GetServerRevision() {
            return this.GetServerRevisionCore();
        }
        
        /// <summary>
        /// Sets the server revision.
        /// </summary>
        /// <param name="serverRevision">The server revision.</param>
        public void SetServerRevision(string serverRevision) {
            this.SetServerRevisionCore(serverRevision);
        }
        
        /// <summary>
        /// Disposes the instance.
        /// </summary>
        public void Dispose() {
            // Passing true tells overrides they are called from Dispose rather than from a
            // finalizer, so other managed objects may still be used. The base Dispose(bool) is
            // empty, so any resource a derived class holds is released only if it overrides that
            // method.
            this.Dispose(true);

            // This is skipped if Dispose(true) throws, in which case finalization stays enabled.
            // Otherwise a finalizer added by a derived class will not run after an explicit
            // dispose.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposes the instance.
        /// </summary>
        protected virtual void Dispose(bool disposing) {
        }
    }
}
