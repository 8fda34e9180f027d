/*
 * Keeps per-document metadata (tags, description, language) from a document sharing client in a
 * cache that holds one lazy download per document id, and writes changes back by replacing each
 * document's whole item set. Readers go through GetMetadata, which shares the cached download;
 * GetMetadataWhenAvailable adds a shared, reference-counted poll with backoff for documents not
 * yet known to the service. AttachToDocumentManager listens for added documents whose ids were
 * enabled through EnableAutoSetLanguage, waits for their metadata, then writes a default language.
 * Every download and poll is tied to one manager-wide cancellation source that Dispose cancels
 * before waiting for the outstanding work to settle.
 */
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.Logging;
using Sytato.Utility.Net;
using Lorvinix.Documents.Contracts;
using Lorvinix.DocumentSharing.Client;
using Lorvinix.DocumentSharing.Client.Dtos;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Sytato.DigitalLibrary.Documents.Metadata
{
    public sealed class DocumentMetadataManager : IDisposable
    {
        private static readonly Logger Log = LogManager.GetLogger("DocumentMetadataManager");

        /// <summary>
        /// Raised with the affected ids after a poll finds metadata; LanguageChanged is also raised
        /// after UpdateLanguage finishes.
        /// </summary>
        private EventHandler<IReadOnlyList<string>> TagsChanged;
        private EventHandler<IReadOnlyList<string>> LanguageChanged;
        private EventHandler<IReadOnlyList<string>> DescriptionChanged;

        public DocumentMetadataManager(DocumentSharingClient documentSharingClient)
        {
            Client = documentSharingClient;
            Cache = new ConcurrentDictionary<string, Lazy<Task<CachedDocumentMetadata>>>();
            PollingTasks = new ConcurrentDictionary<string, (int refCount, CancellationTokenSource cts, Lazy<Task<DocumentMetadata>> task)>();
            CTS = new CancellationTokenSource();
            AutoSetLanguageDocumentIdWhitelist = new HashSet<string>();
        }

        /// <summary>
        /// The task list is built with ToList before CTS.Cancel, so every cached download and poll
        /// that exists now is awaited. Cancellations caused by the matching token are swallowed,
        /// and any other exception propagates out of Dispose.
        /// </summary>
        public void Dispose()
        {
            var waitUntilTasksSettle =
                Cache.Select(kvp => (CTS.Token, AsTask(kvp.Value.Value)))
                .Concat(PollingTasks.Select(kvp => (kvp.Value.cts.Token, AsTask(kvp.Value.task.Value))))
                .Select(async tokenAndTask =>
                {
                    (var token, Task task) = tokenAndTask;
                    try
                    {
                        await task.ConfigureAwait(false);
                    }
                    catch (OperationCanceledException) when (token.IsCancellationRequested)
                    {
                    }
                }).ToList();
            CTS.Cancel();
            Task.WhenAll(waitUntilTasksSettle).GetAwaiter().GetResult();
            CTS.Dispose();

            // Drops the result type so downloads and polls can be awaited as one list of plain
            // tasks.
            async Task AsTask<T>(Task<T> source)
            {
                await source.ConfigureAwait(false);
            }
        }

        public IDisposable EnableAutoSetLanguage(string documentId)
        {
            // Normalizes the id to the lowercase, dash-free GUID form that the DocumentChanged
            // handler uses as its lookup key.
            var guidStringDocumentId = GuidUtility.ToLowerNoDashString(DocumentSyncUtility.ConvertDocumentIdToGuid(documentId));
            lock (AutoSetLanguageDocumentIdWhitelist)
            {
                AutoSetLanguageDocumentIdWhitelist.Add(guidStringDocumentId);
            }
            // The set keeps no count: enabling the same id twice and disposing one of the scopes
            // removes it for both.
            return Scope.Create(() =>
            {
                lock (AutoSetLanguageDocumentIdWhitelist)
                {
                    AutoSetLanguageDocumentIdWhitelist.Remove(guidStringDocumentId);
                }
            });
        }

        public IDisposable AttachToDocumentManager(DocumentManager documentManager, LanguageName defaultLanguage, Action<Func<CancellationToken, Task>, CancellationToken> dispatch)
        {
            Scope link = null;
            var disposables = new Disposables();
            // Teardown can start from three places: manager cancellation, the document manager
            // disposing, or the returned scope; all of them go through the same link.
            disposables.Add(CTS.Token.Register(() => { link.Transfer().Dispose(); }));
            EventHandler onDisposing = (sender, e) => { link.Transfer().Dispose(); };
            documentManager.Disposing += onDisposing;
            disposables.Add(Scope.Create(() => { documentManager.Disposing -= onDisposing; }));

            // Cancelled when document manager is disposing, or this object is disposing.
            var linkedCTS = CancellationTokenSource.CreateLinkedTokenSource(CTS.Token);
            disposables.Add(Scope.Create(() => { linkedCTS.Cancel(); linkedCTS.Dispose(); }));
            // Each document has its own cancellation token, for PollRepeatedly.
            var documentIdToCTS = new ConcurrentDictionary<string, CancellationTokenSource>();
            // Disposes each per-document source on teardown.
            disposables.Add(Scope.Create(() => { documentIdToCTS.Values.ForEach(x => x.Dispose()); }));

            var attachScope = documentManager.AttachDocumentMetadataManager(this);
            EventHandler<DocumentChangedEventArgs> onDocumentChanged = (object sender, DocumentChangedEventArgs e) =>
            {
                // Only additions and deletions matter; every other operation is ignored.
                if (e.Operation != DocumentChangedOperation.Added && e.Operation != DocumentChangedOperation.Deleted)
                {
                    return;
                }
                var documentId = GuidUtility.ToLowerNoDashString(DocumentSyncUtility.ConvertDocumentIdToGuid(e.DocumentInfo.DocumentId));
                if (e.Operation == DocumentChangedOperation.Deleted)
                {
                    // Cancelling stops the dispatched wait for a deleted document.
                    if (documentIdToCTS.TryGetValue(documentId, out var cts))
                    {
                        cts.Cancel();
                    }
                }
                else if (e.Operation == DocumentChangedOperation.Added)
                {
                    bool autoSetLanguageEnabled = false;
                    lock (AutoSetLanguageDocumentIdWhitelist)
                    {
                        autoSetLanguageEnabled = AutoSetLanguageDocumentIdWhitelist.Contains(documentId);
                    }
                    if (autoSetLanguageEnabled)
                    {
                        // Linked to linkedCTS, so the poll also ends when the attachment or this
                        // manager is torn down.
                        var pollCancellationSource = CancellationTokenSource.CreateLinkedTokenSource(linkedCTS.Token);
                        documentIdToCTS.GetOrAdd(documentId, pollCancellationSource);
                        // The dispatcher runs the work with the per-document token; the language
                        // is written only if metadata arrived, since a null result means the poll
                        // was cancelled.
                        dispatch(async (token) =>
                        {
                            var situation = await GetMetadataWhenAvailable(documentId, token).ConfigureAwait(false);
                            if (situation != null)
                            {
                                await UpdateLanguage(new Dictionary<string, LanguageName>()
                                {
                                    { documentId, defaultLanguage }
                                }, token).ConfigureAwait(false);
                            }
                        }, pollCancellationSource.Token);
                    }
                }
            };
            documentManager.DocumentChanged += onDocumentChanged;
            disposables.Add(Scope.Create(() =>
            {
                documentManager.DocumentChanged -= onDocumentChanged;
                attachScope.Dispose();
            }));
            link = Scope.Create(() =>
            {
                disposables.Dispose();
            });
            return Scope.Create(() => { link.Transfer().Dispose(); });
        }

        /// <summary>
        /// Sends one Language item per document. UpdateMetadata keeps the existing tags and
        /// description, so only the language changes; the event fires once for all ids after every
        /// update has finished.
        /// </summary>
        public async Task UpdateLanguage(IReadOnlyDictionary<string, LanguageName> data, CancellationToken token)
        {
            await UpdateMetadata(
                documentIdToUpdates: data.ToDictionary(x => x.Key, x => (IReadOnlyList<DocumentMetadataItemDto>)new DocumentMetadataItemDto[]
                {
                    new DocumentMetadataItemDto()
                    {
                        Kind = "Language",
                        Language = new LanguageDto()
                        {
                            Value = x.Value.ToString()
                        }
                    }
                }),
                deleteTagsFromDocumentIds: null,
                deleteDescriptionFromDocumentIds: null,
                token
            ).ConfigureAwait(false);
            LanguageChanged?.Invoke(this, data.Keys.AsReadOnlyList());
        }

        /// <summary>
        /// Results keep the order of documentIds. The final check makes the call throw if the token
        /// was cancelled, even when every download has already finished.
        /// </summary>
        public async Task<IReadOnlyList<(DocumentMetadata data, bool notFound)>> GetMetadata(IReadOnlyList<string> documentIds, CancellationToken token)
        {
            var results = await Task.WhenAll(documentIds.Select(x => GetMetadataTask(x, token)).AsReadOnlyList()).ConfigureAwait(false);
            token.ThrowIfCancellationRequested();
            return results;
        }

        /// <summary>
        /// Returns at once when the cached lookup finds the document. Otherwise it joins the poll
        /// for this id that all callers share, and returns null if that poll is cancelled while the
        /// caller's own token is not, for example when this manager is disposed.
        /// </summary>
        public async Task<DocumentMetadata> GetMetadataWhenAvailable(string documentId, CancellationToken token)
        {
            var ids = new[] { documentId };
            var (metadata, notFound) = (await GetMetadata(ids, token).ConfigureAwait(false)).First();
            if (!notFound)
            {
                return metadata;
            }
            // Throws before a polling entry is created if the manager is already shutting down.
            CTS.Token.ThrowIfCancellationRequested();
            (var linkedToken, var task) = AddRefAndGetTask(token);
            DocumentMetadata availableMetadataOrNullIfInvalidated = null;
            try
            {
                // Waiting on Task.WhenAny lets this caller stop waiting when its token fires
                // without faulting the shared poll task.
                await Task.WhenAny(task, Task.Delay(Int32.MaxValue, linkedToken)).ConfigureAwait(false);
                linkedToken.ThrowIfCancellationRequested();
                availableMetadataOrNullIfInvalidated = await task.ConfigureAwait(false);
            }
            catch (OperationCanceledException) when (linkedToken.IsCancellationRequested)
            { }
            // Turns the swallowed cancellation back into an exception when it came from the
            // caller's own token.
            token.ThrowIfCancellationRequested();
            return availableMetadataOrNullIfInvalidated;

            (int refCount, CancellationTokenSource cts, Task<DocumentMetadata> task) AdjustRefCountAndGetTask(int refCountAdjustment)
            {
                // The add path always starts the count at 1 whatever the adjustment is; the update
                // path adds the adjustment. When the entry's source is cancelled, its registration
                // removes the entry and disposes the source, so a later caller starts a fresh
                // poll.
                var result = PollingTasks
                    .AddOrUpdate(
                        key: documentId,
                        addValueFactory: (key) =>
                        {
                            var cts = CancellationTokenSource.CreateLinkedTokenSource(CTS.Token);
                            cts.Token.Register(() =>
                            {
                                if (PollingTasks.TryRemove(documentId, out var _))
                                {
                                    cts.Dispose();
                                }
                            });
                            return
                            (
                                refCount: 1,
                                cts,
                                task: new Lazy<Task<DocumentMetadata>>(
                                    () => PollRepeatedly(cts.Token)
                                )
                            );
                        },
                        updateValueFactory: (key, current) =>
                        (
                            refCount: current.refCount + refCountAdjustment,
                            current.cts,
                            current.task
                        )
                    );
                // Reading Lazy.Value starts PollRepeatedly the first time the entry is used.
                return (result.refCount, result.cts, result.task.Value);
            }

            (CancellationToken token, Task<DocumentMetadata> task) AddRefAndGetTask(CancellationToken callerToken)
            {
                var (_, pollingCts, pollingTask) = AdjustRefCountAndGetTask(1);
                // Each caller releases its reference when its token fires; the last one to leave
                // cancels the shared poll.
                callerToken.Register(() =>
                {
                    if (AdjustRefCountAndGetTask(-1).refCount == 0)
                    {
                        pollingCts.Cancel();
                    }
                });
                return (CancellationTokenSource.CreateLinkedTokenSource(pollingCts.Token, callerToken).Token, pollingTask);
            }

            // Runs until metadata is found or pollToken is cancelled. Service errors are logged
            // and retried.
            async Task<DocumentMetadata> PollRepeatedly(CancellationToken pollToken)
            {
                int waitTime = 2;
                while (true)
                {
                    try
                    {
                        // Removes the cached entry first so each attempt downloads again instead
                        // of reusing the cached not-found result.
                        InvalidateKeys(ids);
                        var (polledMetadata, polledNotFound) = await GetMetadataTask(documentId, pollToken).ConfigureAwait(false);
                        if (!polledNotFound && polledMetadata != null)
                        {
                            DescriptionChanged?.Invoke(this, ids);
                            TagsChanged?.Invoke(this, ids);
                            LanguageChanged?.Invoke(this, ids);
                            return polledMetadata;
                        }
                    }
                    catch (WebServiceException ex)
                    {
                        Log.Error(ex, $"Error getting document metadata.");
                    }
                    await Task.Delay(waitTime * 1000, pollToken);
                    pollToken.ThrowIfCancellationRequested();
                    // Waits in seconds: 2, 3, ..., 9, 10, then 20, 40, 60, and 60 from then on.
                    waitTime = (waitTime < 10) ? (waitTime + 1) : Math.Min(60, waitTime * 2);
                }
            }
        }

        /// <summary>
        /// The download runs on the manager token, not on the caller's token, so one caller giving
        /// up does not cancel a download that other callers share.
        /// </summary>
        private async Task<(DocumentMetadata data, bool notFound)> GetMetadataTask(string documentId, CancellationToken token)
        {
            var cancellationToken = CTS.Token;
            cancellationToken.ThrowIfCancellationRequested();
            // The Lazy wrapper stops concurrent GetOrAdd calls from starting more than one
            // download for the same id.
            var cachedTask = Cache.GetOrAdd(documentId, (key) => new Lazy<Task<CachedDocumentMetadata>>(() => DownloadMetadataAsync())).Value;
            await Task.WhenAny(cachedTask, Task.Delay(Int32.MaxValue, token)).ConfigureAwait(false);
            token.ThrowIfCancellationRequested();
            var metadata = await cachedTask.ConfigureAwait(false);
            if (metadata == null)
            {
                // A null cached value (the response had no Ok body) comes back as no data and not
                // "not found".
                return (null, false);
            }
            return (new DocumentMetadata
            {
                DocumentId = metadata.DocumentId,
                Language = metadata.Language == null ? default(LanguageName) : new LanguageName(metadata.Language),
                // Store clone so the cached object doesn't care when callers mutate its state.
                Tags = metadata.Tags?.WhereNotNull().AsReadOnlyList(),
                Description = metadata.Description,
            }, metadata.NotFound);

            async Task<CachedDocumentMetadata> DownloadMetadataAsync()
            {
                try
                {
                    // Guid.Parse expects the id in a GUID-parsable form, such as the normalized
                    // form produced in AttachToDocumentManager.
                    var result = await Client.GetDocumentMetadataAsync(Guid.Parse(documentId), CTS.Token).ConfigureAwait(false);
                    if (result.NotFound)
                    {
                        return new CachedDocumentMetadata
                        {
                            DocumentId = documentId,
                            NotFound = true,
                        };
                    }
                    // Folds the items into one record; a later Language or Description item
                    // overrides an earlier one.
                    return result.Ok?.Items.EmptyIfNull().Aggregate(new CachedDocumentMetadata()
                    {
                        DocumentId = documentId,
                        Tags = new List<string>(),
                    },
                    (acc, v) =>
                    {
                        acc.Language = v.Language?.Value ?? acc.Language;
                        acc.Tags.Add(v.Tag?.Value);
                        acc.Description = v.Description?.Value ?? acc.Description;
                        return acc;
                    });
                }
                catch (WebServiceException ex)
                {
                    Log.Error(ex, $"Error getting document metadata.");
                    return new CachedDocumentMetadata()
                    {
                        DocumentId = documentId,
                        NotFound = true,
                    };
                }
            }
        }

        private void InvalidateKeys(IReadOnlyList<string> keys)
        {
            foreach (var key in keys)
            {
                // If we removed the lazy task, reduce the chance of an unobserved exception by a continuation.
                if (Cache.TryRemove(key, out var availableTask))
                {
                    // Reading Value starts the download if it has not started yet. The
                    // continuation runs only when the task faults, and it ends the process with
                    // the first inner exception.
                    availableTask.Value.ContinueWith(x =>
                    {
                        ApplicationUtility.FailFast("Unhandled exception in async work", x.Exception.Flatten().InnerExceptions.First());
                    }, TaskContinuationOptions.ExecuteSynchronously | TaskContinuationOptions.NotOnRanToCompletion | TaskContinuationOptions.NotOnCanceled);
                }
            }
        }

        /// <summary>
        /// Each target document's items are replaced as a whole, so every kind that is not being
        /// changed must be sent again from the current metadata.
        /// </summary>
        private async Task UpdateMetadata(
            IReadOnlyDictionary<string, IReadOnlyList<DocumentMetadataItemDto>> documentIdToUpdates,
            HashSet<string> deleteTagsFromDocumentIds,
            HashSet<string> deleteDescriptionFromDocumentIds,
            CancellationToken token)
        {
            // A null or empty map returns without any network call.
            if (documentIdToUpdates.IsNullOrEmpty())
            {
                return;
            }
            var documentIds = documentIdToUpdates.Keys.AsReadOnlyList();
            var existingMetadata = await GetMetadata(documentIds, token).ConfigureAwait(false);
            // Documents reported as not found are skipped. Their data is never null here, because
            // not found is only reported with a record.
            var notFound = existingMetadata.Where(x => x.notFound).Select(x => x.data.DocumentId).ToSet();

            await Task.WhenAll(documentIdToUpdates.Where(kvp => !notFound.Contains(kvp.Key)).Select(async kvp =>
            {
                var (documentId, itemsToAdd) = (kvp.Key, kvp.Value);
                var (tags, description, language) = existingMetadata.Where(x => x.data?.DocumentId == documentId).Select(x => (x.data.Tags, x.data.Description, x.data.Language)).FirstOrDefault();
                var response = await Client.UpdateDocumentMetadataAsync(
                    Guid.Parse(documentId),
                    new CollectionChangeSetDto<DocumentMetadataItemDto>()
                    {
                        Replace = new IEnumerable<DocumentMetadataItemDto>[]
                        {
                            (!(deleteTagsFromDocumentIds?.Contains(documentId) ?? false) && !itemsToAdd.Any(x => x.Kind == "Tag")) ?
                                (tags?.Select(x => new DocumentMetadataItemDto
                                {
                                    Kind = "Tag",
                                    Tag = new TagDto
                                    {
                                        Value = x,
                                    }
                                })) :
                                (itemsToAdd.Where(x => x.Kind == "Tag").AsReadOnlyList()),
                            new[]
                            {
                                itemsToAdd.Where(x => x.Kind == "Description").SingleOrDefault() ??
                                ((deleteDescriptionFromDocumentIds?.Contains(documentId) ?? false) || description == null ? null : new DocumentMetadataItemDto
                                {
                                    Kind = "Description",
                                    Description = new DescriptionDto
                                    {
                                        Value = description,
                                    }
                                })
                            },
                            new[]
                            {
                                itemsToAdd.Where(x => x.Kind == "Language").SingleOrDefault() ?? new DocumentMetadataItemDto
                                {
                                    Kind = "Language",
                                    Language = new LanguageDto
                                    {
                                        Value = (language != default(LanguageName) ? language : Culture.Current.LanguageName).ToString(),
                                    }
                                }
                            },
                        }.SelectMany(x => x).WhereNotNull().ToReadOnlyCollection()
                    }, token).ConfigureAwait(false);
                // A bad request is logged and reported but not thrown, so the other documents'
                // updates continue.
                if (response != null && response.BadRequest != null)
                {
                    Log.Error($"Error updating document metadata for {documentId}");
                    ApplicationUtility.LogAndReportError(response.BadRequest.Message);
                }
            })).ConfigureAwait(false);
            // Invalidates every requested id, skipped ones included, so the next read downloads
            // fresh data.
            InvalidateKeys(documentIds);
        }

        private DocumentSharingClient Client { get; }
        /// <summary>
        /// One lazy download per normalized document id; entries stay until InvalidateKeys removes
        /// them.
        /// </summary>
        private ConcurrentDictionary<string, Lazy<Task<CachedDocumentMetadata>>> Cache { get; }
        /// <summary>
        /// One shared poll per document id; refCount counts the callers waiting, and cancelling cts
        /// removes the entry.
        /// </summary>
        private ConcurrentDictionary<string, (int refCount, CancellationTokenSource cts, Lazy<Task<DocumentMetadata>> task)> PollingTasks { get; }
        /// <summary>
        /// Lifetime of the manager: cancelled in Dispose, and linked into every poll and
        /// attachment.
        /// </summary>
        private CancellationTokenSource CTS { get; }
        /// <summary>
        /// Ids allowed to get a default language; guarded by locking on the set itself.
        /// </summary>
        private HashSet<string> AutoSetLanguageDocumentIdWhitelist { get; }

        private sealed class CachedDocumentMetadata
        {
            public string DocumentId { get; set; }

            /// <summary>
            /// Also set when the download failed with a service error.
            /// </summary>
            public bool NotFound { get; set; }

            public string Description { get; set; }

            /// <summary>
            /// May contain nulls, one for each non-tag item; readers filter them out.
            /// </summary>
            public List<string> Tags { get; set; }

            public string Language { get; set; }
        }
    }
}
