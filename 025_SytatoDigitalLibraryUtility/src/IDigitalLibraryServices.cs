using System.Linq;
using Sytato.Utility;
using Sytato.Utility.File;
using Sytato.DigitalLibrary.Resources;
using Sytato.DigitalLibrary.Resources.HighlightsAndNotes;
using Sytato.DigitalLibrary.Resources.RichText;
using Sytato.DigitalLibrary.Documents;
using Sytato.DigitalLibrary.PrintableLayout;
using Sytato.DigitalLibrary.RichText;
using Sytato.DigitalLibrary.GuideTransactions;
using Sytato.DigitalLibrary.Synchronization;
using Sytato.DigitalLibrary.VisualMarkup;
using Sytato.DigitalLibrary.PanelFeedback;
using Lorvinix.ResourceViewTracking.Client;
using Lorvinix.Sync.Client;

namespace Sytato.DigitalLibrary.Utility
{
    /// <summary>
    /// A place to fetch services from
    /// </summary>
    /// 
    /// <remarks>
    /// Fetch a service from a model's data store, or when a 
    /// DigitalLibraryServices instance is otherwise unavailable. Use 
    /// <see cref="IDigitalLibraryServicesProvider"/> as a property type on 
    /// a model.
    /// </remarks>
    /// 
    public interface IDigitalLibraryServices
    {
        /// <summary>
        /// Every member is a get-only property, so callers can fetch a service from this interface
        /// but never replace one through it.
        /// </summary>
        BibleIndex BibleIndex { get; }
        CopyBibleVersesManager CopyBibleVersesManager { get; }
        DataTypeLists DataTypeLists { get; }
        DeviceResourceManager DeviceResourceManager { get; }
        DocumentManager DocumentManager { get; }
        DownloadManager DownloadManager { get; }
        KeyLinkManager KeyLinkManager { get; }
        LibraryCatalog LibraryCatalog { get; }
        LibraryIndex LibraryIndex { get; }
        LicenseManager LicenseManager { get; }
        SyncManager SyncManager { get; }
        /// <summary>
        /// Two preference services are exposed side by side; OldUserPreferences returns a
        /// PreferencesManager, while UserPreferencesManager returns a LorvinixPreferencesManager.
        /// </summary>
        PreferencesManager OldUserPreferences { get; }
        PersonalBookIndex PersonalBookIndex { get; }
        PersonalBookManager PersonalBookManager { get; }
        ResourceCollectionManager ResourceCollectionManager { get; }
        ResourceLists ResourceLists { get; }
        ResourceManager ResourceManager { get; }
        ResourceViewTracker ResourceViewTracker { get; }
        ReverseInterlinearManager ReverseInterlinearManager { get; }
        RichTextContentExtractor RichTextContentExtractor { get; }
        GuideManager GuideManager { get; }
        TransliterationManager TransliterationManager { get; }
        UpdateManager UpdateManager { get; }
        /// <summary>
        /// Distinct from OldUserPreferences above, so a caller must pick the property whose type it
        /// needs.
        /// </summary>
        LorvinixPreferencesManager UserPreferencesManager { get; }
        VersifiedResourceManager VersifiedResourceManager { get; }
        VisualMarkupManager VisualMarkupManager { get; }
        PanelFeedbackManager PanelFeedbackManager { get; }

    }

    /// <summary>
    /// Provider of DigitalLibraryServices
    /// </summary>
    public interface IDigitalLibraryServicesProvider
    {
        /// <summary>
        /// Models hold this provider as a property type rather than the services object itself, so
        /// the services are fetched from it when needed.
        /// </summary>
        IDigitalLibraryServices DigitalLibraryServices { get; }
    }
}
