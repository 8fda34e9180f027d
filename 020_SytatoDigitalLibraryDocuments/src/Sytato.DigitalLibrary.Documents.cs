/*
 * Models library documents and their kinds. DocumentInfo is a fixed snapshot of one document's
 * metadata, and it can reopen the live document through its DocumentManager. DocumentKind supplies
 * a kind's localized titles, capability flags, licence-based availability and a factory for its
 * per-manager DocumentKindManager. Opening a document runs from DocumentInfo.Open to a fresh
 * lookup of the info by id, then to the kind manager's CreateDocument, and finally to
 * DocumentManager.LoadDocument. Availability is decided by a source object built for each query,
 * which reads the licence once when it is created.
 */
using Sytato.Utility;
using Sytato.Globalization;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Lorvinix.UserEvents.Manager;
using Sytato.DataTypes;
using Sytato.Utility.Threading;
using Sytato.Utility.Net;


namespace Sytato.DigitalLibrary.Documents
{
        [ObjectiveCVisibleAttribute]
        public sealed class DocumentInfo
    {
                public DocumentKind Kind { get; private set; }

                public String DocumentId { get; private set; }

                internal String ImportId { get; private set; }

                public string OwnerId { get; private set; }

                public String Title { get; private set; }

                /// <summary>
                /// The sequence passed to the constructor is copied into a new list, so later
                /// changes to it are not seen here. A null sequence makes ToList throw.
                /// </summary>
                public ReadOnlyCollection<DataTypeReference> References { get; private set; }

                public DateTime LastModified { get; private set; }

                public DateTime? Created { get; private set; }

                public DocumentManager DocumentManager { get; private set; }

                public bool IsDeleted { get; private set; }

                /// <summary>
                /// The result has no DocumentManager, creation date or owner, and it is not
                /// deleted. Open goes through the manager, so it needs an info created with a
                /// manager.
                /// </summary>
                public static DocumentInfo CreateUnmanaged(DocumentKind kind, string documentId, string title, string importId, IEnumerable<DataTypeReference> references, DateTime lastModified)
        {
            return new DocumentInfo(null, kind, documentId, title, importId, references, lastModified, null, false, null);
        }

                public DocumentInfo(DocumentManager manager, DocumentKind kind, string documentId, String title, String importId, IEnumerable<DataTypeReference> references, DateTime lastModified, DateTime? created, bool isDeleted, String ownerId)
        {
            DocumentManager = manager;
            Kind = kind;
            DocumentId = documentId;
            Title = title;
            ImportId = importId;
            References = references.ToList().AsReadOnly();
            LastModified = lastModified;
            IsDeleted = isDeleted;
            OwnerId = ownerId;
            Created = created;
        }

                public Document Open()
        {
            return Open(WorkState.None);
        }

                /// <summary>
                /// Looks up the info again by DocumentId instead of using this snapshot, so a
                /// document deleted since the snapshot was taken yields null, as does an id the
                /// manager no longer knows.
                /// </summary>
                public Document Open(IWorkState workState)
        {
            Document document = null;
            var info = DocumentManager.GetDocumentInfo(DocumentId);
            if (info != null && !info.IsDeleted)
            {
                // The kind is taken from the freshly fetched info, not from this snapshot.
                document = DocumentManager.GetDocumentKindManager(info.Kind).CreateDocument(info);
                DocumentManager.LoadDocument(document, workState);
                // If the work state was cancelled during loading, the partly loaded document is
                // handed to DisposableUtility.Dispose rather than returned open.
                if (workState.Canceled)
                    DisposableUtility.Dispose(ref document);
            }
            return document;
        }
    }

        [ObjectiveCVisibleAttribute]
    public abstract class DocumentKind
    {
                public abstract String Name { get; }

                public abstract Boolean SupportsPublication { get; }

                public abstract Boolean SupportsCollaboration { get; }

                /// <summary>
                /// The licence feature (resource id) that unlocks the kind's documents; null when none does.
                /// </summary>
                public string CommerceId { get; set; }

        /// <summary>
        /// Uses the current culture and title casing. GetSingularTitle can be called directly for
        /// another culture or case.
        /// </summary>
        public string SingularTitle { get { return GetSingularTitle(Culture.Current, DocumentTitleCase.Title); } }

        public string PluralTitle { get { return GetPluralTitle(Culture.Current, DocumentTitleCase.Title); } }

        public string NewDocumentTitle { get { return GetNewDocumentTitle(Culture.Current); } }

                public abstract string GetSingularTitle(Culture culture, DocumentTitleCase intent);

                public abstract string GetPluralTitle(Culture culture, DocumentTitleCase intent);

                public abstract string GetNewDocumentTitle(Culture culture);

                /// <summary>
                /// Builds a new availability source for each call and disposes it as soon as its
                /// answer is read.
                /// </summary>
                public bool IsAvailable(ILicenseChecker licenseChecker)
        {
            using (var source = GetFeatureAvailabilitySource(licenseChecker))
                return source.IsAvailable();
        }

                public FeatureAvailability.IFeatureAvailabilitySource GetFeatureAvailabilitySource(ILicenseChecker licenseChecker)
        {
            return m_createAvailabilitySource(licenseChecker);
        }

                public bool SupportsSearchResultPreviews
        {
            set { m_supportsSearchResultPreviews = value; }
        }
        private bool m_supportsSearchResultPreviews;

        /// <summary>
        /// Chosen once in the constructor. It is called for every GetFeatureAvailabilitySource and
        /// IsAvailable request.
        /// </summary>
        private readonly Func<ILicenseChecker, FeatureAvailability.IFeatureAvailabilitySource> m_createAvailabilitySource;

        /// <summary>
        /// A null settings object makes the kind available under every licence (or, for a kind with a CommerceId, where
        /// that id is unlocked). Otherwise each call builds a new source that checks the licence for the settings' resource.
        /// </summary>
        protected DocumentKind(DocumentKindFeatureAvailabilitySettings featureAvailabilitySettings)
        {
            // With null settings, CommerceId is read when a source is requested, not at
            // construction, so setting it later takes effect. For example, with CommerceId null
            // every call returns an always-available source. With CommerceId "x", the source uses
            // settings ("x", true, false), and its answer is IsFeatureUnlocked("x").
            m_createAvailabilitySource = (featureAvailabilitySettings == null)
                ? (Func<ILicenseChecker, FeatureAvailability.IFeatureAvailabilitySource>)
                    // A kind sold on its own (a CommerceId) is available only where the licence unlocks it.
                    (licenseChecker => CommerceId == null
                        ? (FeatureAvailability.IFeatureAvailabilitySource) new FeatureAvailability.AlwaysAvailableFeatureAvailabilitySource()
                        : new DocumentKindFeatureAvailabilitySource(new DocumentKindFeatureAvailabilitySettings(CommerceId, true, false), this, licenseChecker))
                : (
                    licenseChecker => new DocumentKindFeatureAvailabilitySource(featureAvailabilitySettings,
                        this, licenseChecker)
                );
        }

        /// <summary>
        /// Internal entry point that forwards to the kind-specific CreateManagerCore with the
        /// owning DocumentManager.
        /// </summary>
        internal DocumentKindManager CreateManager(DocumentManager documentManager)
        {
            return CreateManagerCore(documentManager);
        }

        protected abstract DocumentKindManager CreateManagerCore(DocumentManager documentManager);
    }

        /// <summary>
        /// Immutable settings: ResourceId is the licence feature checked, and the two flags are
        /// carried into each source built from them.
        /// </summary>
        public sealed class DocumentKindFeatureAvailabilitySettings
    {
                public string ResourceId { get; private set; }
                public bool CouldBecomeAvailable { get; private set; }
                public bool SupportsUnavailableFeatureView { get; private set; }

        public DocumentKindFeatureAvailabilitySettings(string resourceId, bool couldBecomeAvailable,
            bool supportsUnavailableFeatureView)
        {
            ResourceId = resourceId;
            CouldBecomeAvailable = couldBecomeAvailable;
            SupportsUnavailableFeatureView = supportsUnavailableFeatureView;
        }
    }

        /// <summary>
        /// Fixes availability when it is constructed. A licence change after that is not reflected,
        /// so callers build a new source to check again.
        /// </summary>
        public sealed class DocumentKindFeatureAvailabilitySource :
        FeatureAvailability.IFeatureAvailabilitySource
    {
        private readonly DocumentKind m_kind;
        private readonly bool m_couldBecomeAvailable;
        private readonly bool m_supportsUnavailableFeatureView;
        private readonly bool m_isAvailable;

        public DocumentKindFeatureAvailabilitySource(DocumentKindFeatureAvailabilitySettings settings,
            DocumentKind kind, ILicenseChecker licenseChecker)
        {
            m_kind = kind;
            m_couldBecomeAvailable = settings.CouldBecomeAvailable;
            m_supportsUnavailableFeatureView = settings.SupportsUnavailableFeatureView;
            // The only licence query. IsAvailable returns this stored result.
            m_isAvailable = licenseChecker.IsFeatureUnlocked(settings.ResourceId);
        }

        public bool IsAvailable()
        {
            return m_isAvailable;
        }

        /// <summary>
        /// Holds nothing that needs releasing, so disposing is a no-op. The using block in
        /// DocumentKind.IsAvailable is still needed for sources of other types.
        /// </summary>
        public void Dispose()
        {
        }
    }

        /// <summary>
        /// Per-kind service created by DocumentKind.CreateManager. It builds Document objects from
        /// infos and optionally supplies sync clients.
        /// </summary>
        public abstract class DocumentKindManager : DisposableService
    {
        private event EventHandler<GenericEventArgs<string>> SyncItemIntegrating;

                public abstract Document CreateDocument(DocumentInfo info);

                /// <summary>
                /// The default yields no clients, so a kind that does not override this takes no
                /// part in sync. As an iterator, its body runs only when the result is enumerated.
                /// </summary>
                public virtual IEnumerable<Lorvinix.Sync.Client.SyncClient> CreateSyncClients(WebServiceRequestSettings requestSettings, UserEventManager userEventManager, IServiceEndpointProvider serviceEndpointProvider)
        {
            yield break;
        }

                public virtual IEnumerable<Lorvinix.Sync.Client.ISyncClient> CreateSyncV3Clients(WebServiceRequestSettings requestSettings, UserEventManager userEventManager, IServiceEndpointProvider serviceEndpointProvider)
        {
            yield break;
        }

                /// <summary>
                /// Passes the given item id to handlers of the private SyncItemIntegrating event
                /// through the Raise helper.
                /// </summary>
                protected void RaiseSyncItemIntegrating(String id)
        {
            SyncItemIntegrating.Raise(this, id);
        }
    }
}
