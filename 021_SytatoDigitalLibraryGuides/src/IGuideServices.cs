/*
 * Gathers, behind one interface, the application-wide managers, indexes, catalogs, resource lists,
 * transliteration and reverse-interlinear services, and user preferences that guide code draws on.
 * A section can then reach library, licensing, document and Bible-text services from a single
 * object instead of many separate references. Besides these getters, it provides a
 * priority-ordered list of Bible data types, an online-work flag and bookstore services.
 */
using Sytato.DataTypes.Bible;
using Sytato.DigitalLibrary.Documents;
using Sytato.DigitalLibrary.Resources.RichText;
using Sytato.DigitalLibrary.RichText;
using Sytato.DigitalLibrary.ViewModels;
using Sytato.DigitalLibrary.ViewModels.ResourceList;
using Sytato.Utility;
using Sytato.Utility.Preferences;
using System.Collections.ObjectModel;

namespace Sytato.DigitalLibrary.Guides
{
    public interface IGuideServices
    {
        IApplicationFamilyProvider ApplicationFamilyProvider { get; }
        CopyBibleVersesManager CopyBibleVersesManager { get; }
        DocumentManager DocumentManager { get; }
        KeyLinkManager KeyLinkManager { get; }
        LibraryCatalog LibraryCatalog { get; }
        LibraryIndex LibraryIndex { get; }
        LicenseManager LicenseManager { get; }
        PersonalBookIndex PersonalBookIndex { get; }
        ResourceCollectionManager ResourceCollectionManager { get; }
        Sytato.DigitalLibrary.Resources.ResourceLists ResourceLists { get; }
        ResourceListProviderManager ResourceListProviderManager { get; }
        RichTextContentExtractor RichTextContentExtractor { get; }
        ResourceManager ResourceManager { get; }
        ResourceRichTextFontMappings ResourceRichTextFontMappings { get; }
        ReverseInterlinearManager ReverseInterlinearManager { get; }
        TransliterationManager TransliterationManager { get; }
        PreferencesSource UserPreferences { get; }
        VersifiedResourceManager VersifiedResourceManager { get; }

        /// <summary>
        /// The result is a ReadOnlyCollection, so callers can read the priority order but cannot
        /// change it through this reference.
        /// </summary>
        ReadOnlyCollection<BibleDataType> GetPriorityOrderedBibleDataTypes();

        /// <summary>
        /// True or false for online work, with no argument needed.
        /// </summary>
        bool WorkingOnline { get; }

        IBookstoreApplicationServices BookstoreApplicationServices { get; }
    }
}
