/*
 * Builds one user's digital-library services and owns them. Each service is constructed after the
 * services it takes, so the catalog, resource manager and key-link manager already exist when
 * later services need them. Services passed through Add are recorded in m_listServices, and
 * Dispose tears them down in reverse order. CopyBibleVersesManager, PanelFeedbackManager,
 * ResourceLists, DataTypeLists and RichTextContentExtractor are never added, so Dispose leaves
 * them alone. Storage folders come from GetFolder, which roots each one under the user's data path
 * and creates it. Web requests from the download manager go through one forwarding factory whose
 * target is supplied later by SetHttpWebRequestFactory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.Json.Web;
using Sytato.Utility.Net;
using Sytato.DigitalLibrary.Documents;
using Sytato.DigitalLibrary.GuideTransactions;
using Sytato.DigitalLibrary.PanelFeedback;
using Sytato.DigitalLibrary.Resources;
using Sytato.DigitalLibrary.RichText;
using Sytato.DigitalLibrary.Synchronization;
using Sytato.DigitalLibrary.VisualMarkup;
using Lorvinix.ResourceViewTracking.Client;
using Lorvinix.ResourceViewTracking.Client.WebService;
using Sytato.DigitalLibrary.Resources.RichText;

namespace Sytato.DigitalLibrary.Utility
{
	/// <summary>
	/// The digital-library services of one user, each kept in its own folder under the user's data folder.
	/// </summary>
	public sealed class DigitalLibraryServices : IDigitalLibraryServices, IDisposable
	{
		/// <summary>
		/// Creates the services of the specified user, each after the services its constructor takes.
		/// </summary>
		public DigitalLibraryServices(User user)
		{
			// The check comes before any folder or service is created, so a null user leaves
			// nothing behind on disk.
			if (user == null)
				throw new ArgumentNullException("user");

			m_user = user;
			// Created before any service so the download manager can be handed it at construction;
			// until a real factory is set, every request falls through to the disabled factory.
			m_httpWebRequestFactory = new OurHttpWebRequestFactory();
			m_listServices = new List<IDisposable>();
			// GetFolder with no names returns the user's data folder itself. This database factory
			// is shared by KeyLinkManager and the resource view tracker's repository.
			ConnectorProviderFactory factory = ConnectorProviderFactory.CreateLocalFileDatabaseFactory(GetFolder());

			// Built first because the resource drivers, the update manager and the document
			// manager take it. The shared products path lies under the local data path rather than
			// the user's folder, and nothing here creates it.
			m_licenseManager = Add(new LicenseManager(GetFolder("LicenseManager"), PathUtility.Combine(CommonPaths.GetLocalDataPath(), "Shared", "Products")));
			// The older preference store, which the sync manager is later given.
			m_oldUserPreferences = Add(new PreferencesManager(GetFolder("PreferencesManager")));
			// Its UserPreferences are what the transliteration and copy-verses managers receive
			// below.
			m_userPreferencesManager = Add(new LorvinixPreferencesManager(ConnectorProviderFactory.CreateLocalFileDatabaseFactory(GetFolder("UserPreferences"))));
			m_deviceResourceManager = Add(new DeviceResourceManager());

			// The resources are discovered in the folder the update manager downloads them to.
			string strUpdateManagerFolder = GetFolder("UpdateManager");
			// GetFolder creates both the UpdateManager and Resources levels. The local keeps the
			// LocalResourceManager type, which AddResourceDriver needs, while the field holds it
			// as a ResourceManager.
			var resourceManager = Add(new LocalResourceManager(GetFolder("ResourceManager"), new[] { GetFolder("UpdateManager", "Resources") }));
			m_resourceManager = resourceManager;
			// Drivers are added in the order CreateResourceDrivers yields them, and before any
			// service that takes the resource manager is built. They are not passed to Add.
			foreach (ResourceDriver driver in CreateResourceDrivers(resourceManager, m_licenseManager))
				resourceManager.AddResourceDriver(driver);

			// The catalog is built before the collection, key-link, reverse-interlinear,
			// versified-resource and document managers that take it.
			m_libraryCatalog = Add(new LibraryCatalog(GetFolder("LibraryCatalog"), m_deviceResourceManager));
			m_libraryIndex = Add(new LibraryIndex(GetFolder("LibraryIndex")));
			m_bibleIndex = Add(new BibleIndex(GetFolder("BibleIndex")));
			m_personalBookIndex = Add(new PersonalBookIndex(GetFolder("PersonalBookIndex")));
			m_personalBookManager = Add(new PersonalBookManager(GetFolder("PersonalBooks")));
			m_resourceCollectionManager = Add(new ResourceCollectionManager(GetFolder("ResourceCollectionManager"), m_libraryCatalog));
			m_keyLinkManager = Add(new KeyLinkManager(GetFolder("KeyLinkManager"), factory, m_resourceManager, m_resourceCollectionManager, m_libraryCatalog));
			m_reverseInterlinearManager = Add(new ReverseInterlinearManager(GetFolder("ReverseInterlinearManager"), m_resourceManager, m_libraryCatalog));
			m_versifiedResourceManager = Add(new VersifiedResourceManager(m_libraryCatalog, m_resourceCollectionManager));
			m_transliterationManager = Add(new TransliterationManager(m_userPreferencesManager.UserPreferences));
			// Not passed to Add, so Dispose does not dispose it.
			m_copyBibleVersesManager = new CopyBibleVersesManager(new CopyBibleVersesStyleManager(GetFolder("CopyBibleVerses")), m_userPreferencesManager.UserPreferences, m_keyLinkManager, m_libraryCatalog);
			// Holds the forwarding factory, so it makes requests only after
			// SetHttpWebRequestFactory supplies a real factory.
			m_downloadManager = Add(new WindowsDownloadManager(GetFolder("DownloadManager"), m_httpWebRequestFactory));
			m_updateManager = Add(new UpdateManager(strUpdateManagerFolder, m_licenseManager, m_resourceManager));
			// The sync manager is given no item sources and an empty string array.
			m_syncManager = Add(SyncManager.CreateSyncManager(user, m_oldUserPreferences, new Func<ISyncItemSource>[0], new string[0]));
			m_guideManager = Add(new GuideManager(ConnectorProviderFactory.CreateLocalFileDatabaseFactory(GetFolder("GuideManager"))));
			m_visualMarkupManager = Add(new VisualMarkupManager(user, GetFolder("VisualMarkupManager")));
			// This and the three objects below are not passed to Add and are not disposed here.
			m_panelFeedbackManager = new PanelFeedbackManager();
			m_resourceLists = new ResourceLists(m_resourceManager, m_libraryCatalog, m_keyLinkManager, m_reverseInterlinearManager);
			m_dataTypeLists = new DataTypeLists(m_resourceLists);
			m_richTextContentExtractor = new RichTextContentExtractor(m_resourceManager, m_libraryCatalog, m_reverseInterlinearManager, m_resourceLists, m_transliterationManager);
			// IsFeatureUnlocked is passed as a delegate, so the document manager asks the license
			// manager each time rather than receiving a fixed answer.
			m_documentManager = Add(new DocumentManager(ConnectorProviderFactory.CreateLocalFileDatabaseFactory(GetFolder("Documents")), user.LorvinixId,
				m_licenseManager.IsFeatureUnlocked, m_resourceManager, s_documentKinds, m_libraryCatalog));
			// The repository shares the data-folder database factory. The web client's base URI
			// comes from GetServiceUri, and its requests carry the user's cookie manager.
			m_resourceViewTracker = Add(new ResourceViewTracker(new DatabaseResourceViewTrackerClientRepository(factory, m_deviceResourceManager),
				new WebServiceResourceViewTrackerClientService(new ResourceViewTrackingWebServiceClient(GetServiceUri("ResourceViewTrackingBaseUri", "resourceviewtracking/"),
					new JsonWebServiceClientSettings { RequestSettings = new WebServiceRequestSettings { CookieManager = user.CookieManager } }))));
		}

		/// <summary>
		/// Gives the services that make web requests the specified factory (until then they make none).
		/// </summary>
		public void SetHttpWebRequestFactory(IHttpWebRequestFactory factory)
		{
			// May be called any number of times, and each call replaces the target. Setting null
			// sends requests back to the disabled factory, because GetFactory falls back with ??.
			m_httpWebRequestFactory.Factory = factory;
		}

		public BibleIndex BibleIndex { get { return m_bibleIndex; } }
		public CopyBibleVersesManager CopyBibleVersesManager { get { return m_copyBibleVersesManager; } }
		public DataTypeLists DataTypeLists { get { return m_dataTypeLists; } }
		public DeviceResourceManager DeviceResourceManager { get { return m_deviceResourceManager; } }
		public DocumentManager DocumentManager { get { return m_documentManager; } }
		public DownloadManager DownloadManager { get { return m_downloadManager; } }
		public KeyLinkManager KeyLinkManager { get { return m_keyLinkManager; } }
		public LibraryCatalog LibraryCatalog { get { return m_libraryCatalog; } }
		public LibraryIndex LibraryIndex { get { return m_libraryIndex; } }
		public LicenseManager LicenseManager { get { return m_licenseManager; } }
		public SyncManager SyncManager { get { return m_syncManager; } }
		public PreferencesManager OldUserPreferences { get { return m_oldUserPreferences; } }
		public PersonalBookIndex PersonalBookIndex { get { return m_personalBookIndex; } }
		public PersonalBookManager PersonalBookManager { get { return m_personalBookManager; } }
		public ResourceCollectionManager ResourceCollectionManager { get { return m_resourceCollectionManager; } }
		public ResourceLists ResourceLists { get { return m_resourceLists; } }
		public ResourceManager ResourceManager { get { return m_resourceManager; } }
		public ResourceViewTracker ResourceViewTracker { get { return m_resourceViewTracker; } }
		public ReverseInterlinearManager ReverseInterlinearManager { get { return m_reverseInterlinearManager; } }
		public RichTextContentExtractor RichTextContentExtractor { get { return m_richTextContentExtractor; } }
		public GuideManager GuideManager { get { return m_guideManager; } }
		public TransliterationManager TransliterationManager { get { return m_transliterationManager; } }
		public UpdateManager UpdateManager { get { return m_updateManager; } }
		public LorvinixPreferencesManager UserPreferencesManager { get { return m_userPreferencesManager; } }
		public VersifiedResourceManager VersifiedResourceManager { get { return m_versifiedResourceManager; } }
		public VisualMarkupManager VisualMarkupManager { get { return m_visualMarkupManager; } }
		public PanelFeedbackManager PanelFeedbackManager { get { return m_panelFeedbackManager; } }

		/// <summary>
		/// Disposes the services, the last created first.
		/// </summary>
		public void Dispose()
		{
			// Walking backwards disposes later services before the earlier ones they were built
			// with. For example, UpdateManager is disposed before the LicenseManager and
			// ResourceManager it holds.
			for (int nIndex = m_listServices.Count - 1; nIndex >= 0; nIndex--)
				m_listServices[nIndex].Dispose();
			// With the list emptied, a second Dispose call disposes nothing.
			m_listServices.Clear();
		}

		/// <summary>
		/// The drivers of the resource kinds 022 (Lorvinix books) and 023 build; each takes the resource manager and the
		/// licence manager.
		/// </summary>
		private static IEnumerable<ResourceDriver> CreateResourceDrivers(ResourceManager resourceManager, LicenseManager licenseManager)
		{
			// The iterator is lazy, so each of the twenty-seven drivers is constructed only when
			// the foreach in the constructor reaches it.
			yield return new Lorvinix.LorvinixResourceDriver(resourceManager, licenseManager);
			yield return new Resources.Audio.AudioResourceDriver(resourceManager, licenseManager);
			yield return new Resources.BibleKnowledgebase.BibleKnowledgebaseResourceDriver(resourceManager, licenseManager);
			yield return new Resources.ClauseSearch.ClauseSearchResourceDriver(resourceManager, licenseManager);
			yield return new Resources.ClauseVisualizer.ClauseVisualizerResourceDriver(resourceManager, licenseManager);
			yield return new Resources.Events.EventsResourceDriver(resourceManager, licenseManager);
			yield return new Resources.GrammaticalRelationships.GrammaticalRelationshipsResourceDriver(resourceManager, licenseManager);
			yield return new Resources.InterlinearDatabase.InterlinearDatabaseResourceDriver(resourceManager, licenseManager);
			yield return new Resources.LemmaList.LemmaListResourceDriver(resourceManager, licenseManager);
			yield return new Resources.LiteraryTyping.LiteraryTypingResourceDriver(resourceManager, licenseManager);
			yield return new Resources.LorvinixControlledVocabulary.LorvinixControlledVocabularyResourceDriver(resourceManager, licenseManager);
			yield return new Resources.Places.MapsResourceDriver(resourceManager, licenseManager);
			yield return new Resources.People.PeopleDiagramsResourceDriver(resourceManager, licenseManager);
			yield return new Resources.PericopeSets.PericopeSetsResourceDriver(resourceManager, licenseManager);
			yield return new Resources.PericopeTextIndex.PericopeTextIndexResourceDriver(resourceManager, licenseManager);
			yield return new Resources.PhraseConcordance.PhraseConcordanceResourceDriver(resourceManager, licenseManager);
			yield return new Resources.PreachingThemes.PreachingThemesResourceDriver(resourceManager, licenseManager);
			yield return new Resources.Pronunciations.PronunciationsResourceDriver(resourceManager, licenseManager);
			yield return new Resources.ReferentDatabase.ReferentDatabaseResourceDriver(resourceManager, licenseManager);
			yield return new Resources.ReportedSpeech.ReportedSpeechResourceDriver(resourceManager, licenseManager);
			yield return new Resources.ReverseInterlinear.ReverseInterlinearResourceDriver(resourceManager, licenseManager);
			yield return new Resources.StudyTemplate.StudyTemplateResourceDriver(resourceManager, licenseManager);
			yield return new Resources.SyntaxDatabase.SyntaxDatabaseResourceDriver(resourceManager, licenseManager);
			yield return new Resources.ThematicOutlines.ThematicOutlinesResourceDriver(resourceManager, licenseManager);
			yield return new Resources.Timelines.TimelineResourceDriver(resourceManager, licenseManager);
			yield return new Resources.UniversalTimeline.UniversalTimelineResourceDriver(resourceManager, licenseManager);
			yield return new Resources.WordSenses.WordSensesResourceDriver(resourceManager, licenseManager);
		}

		/// <summary>
		/// The base URI of a web service: the appSettings value of the key, else the service's path on the service
		/// host (http://127.0.0.1:5000/ unless the appSettings key ServiceHostBaseUri names another).
		/// </summary>
		private static Uri GetServiceUri(string strKey, string strPath)
		{
			return ConfigurationUtility.GetUri(strKey) ?? new Uri(ConfigurationUtility.GetUri("ServiceHostBaseUri") ?? new Uri(c_strServiceHostBaseUri), strPath);
		}

		/// <summary>
		/// The user's data folder or a folder under it, created if missing.
		/// </summary>
		private string GetFolder(params string[] astrNames)
		{
			// Worked example: ("UpdateManager", "Resources") becomes [DataPath, "UpdateManager",
			// "Resources"]. Directory.CreateDirectory creates every missing level, returns quietly
			// when the folder exists, and FullName gives the absolute path.
			string[] astrParts = new string[astrNames.Length + 1];
			astrParts[0] = m_user.DataPath;
			astrNames.CopyTo(astrParts, 1);
			return Directory.CreateDirectory(PathUtility.Combine(astrParts)).FullName;
		}

		/// <summary>
		/// Returning the argument lets construction and registration share one assignment. The
		/// order of Add calls fixes the reverse order of disposal.
		/// </summary>
		private T Add<T>(T service) where T : IDisposable
		{
			m_listServices.Add(service);
			return service;
		}

		/// <summary>
		/// Hands each request to the factory last set; refuses requests until one is set.
		/// </summary>
		private sealed class OurHttpWebRequestFactory : IHttpWebRequestFactory
		{
			/// <summary>
			/// Read on every request rather than captured, so a later assignment takes effect for
			/// services that already hold this forwarder.
			/// </summary>
			public IHttpWebRequestFactory Factory { get; set; }

			public HttpWebRequest CreateHttpWebRequest(Uri uri)
			{
				return GetFactory().CreateHttpWebRequest(uri);
			}

			public HttpWebRequest CreateHttpWebRequest(Uri uri, HttpWebRequestSettings settings)
			{
				return GetFactory().CreateHttpWebRequest(uri, settings);
			}

			private IHttpWebRequestFactory GetFactory()
			{
				// With no factory set, requests go to the shared disabled factory.
				return Factory ?? s_disabledFactory;
			}

			static readonly IHttpWebRequestFactory s_disabledFactory = new DisabledHttpWebRequestFactory();
		}

		/// <summary>
		/// The fallback host, used only when the ServiceHostBaseUri setting is absent.
		/// </summary>
		const string c_strServiceHostBaseUri = "http://127.0.0.1:5000/";

		/// <summary>
		/// Read once when the type is initialized and passed to every DocumentManager this class
		/// creates.
		/// </summary>
		static readonly IEnumerable<DocumentKind> s_documentKinds = DocumentManager.AllDocumentKinds;

		readonly User m_user;
		readonly OurHttpWebRequestFactory m_httpWebRequestFactory;
		/// <summary>
		/// Disposable services in creation order; only Add appends to it, and only Dispose reads
		/// and clears it.
		/// </summary>
		readonly List<IDisposable> m_listServices;
		readonly BibleIndex m_bibleIndex;
		readonly CopyBibleVersesManager m_copyBibleVersesManager;
		readonly DataTypeLists m_dataTypeLists;
		readonly DeviceResourceManager m_deviceResourceManager;
		readonly DocumentManager m_documentManager;
		readonly DownloadManager m_downloadManager;
		readonly KeyLinkManager m_keyLinkManager;
		readonly LibraryCatalog m_libraryCatalog;
		readonly LibraryIndex m_libraryIndex;
		readonly LicenseManager m_licenseManager;
		readonly SyncManager m_syncManager;
		readonly PreferencesManager m_oldUserPreferences;
		readonly PersonalBookIndex m_personalBookIndex;
		readonly PersonalBookManager m_personalBookManager;
		readonly ResourceCollectionManager m_resourceCollectionManager;
		readonly ResourceLists m_resourceLists;
		readonly ResourceManager m_resourceManager;
		readonly ResourceViewTracker m_resourceViewTracker;
		readonly ReverseInterlinearManager m_reverseInterlinearManager;
		readonly RichTextContentExtractor m_richTextContentExtractor;
		readonly GuideManager m_guideManager;
		readonly TransliterationManager m_transliterationManager;
		readonly UpdateManager m_updateManager;
		readonly LorvinixPreferencesManager m_userPreferencesManager;
		readonly VersifiedResourceManager m_versifiedResourceManager;
		readonly VisualMarkupManager m_visualMarkupManager;
		readonly PanelFeedbackManager m_panelFeedbackManager;
	}
}
