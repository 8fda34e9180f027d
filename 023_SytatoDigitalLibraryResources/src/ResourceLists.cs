using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.DataTypes;
using Sytato.DigitalLibrary.Resources.Events;
using Sytato.DigitalLibrary.Resources.LorvinixControlledVocabulary;
using Sytato.DigitalLibrary.Resources.People;
using Sytato.DigitalLibrary.Resources.PericopeSets;
using Sytato.DigitalLibrary.Resources.PhraseConcordance;
using Sytato.DigitalLibrary.Resources.PreachingThemes;
using Sytato.DigitalLibrary.Resources.Places;
using Sytato.DigitalLibrary.Resources.ReferentDatabase;
using Sytato.DigitalLibrary.Resources.ThematicOutlines;
using Sytato.DigitalLibrary.Resources.Things;
using Sytato.DigitalLibrary.Resources.WordSenses;
using Sytato.Utility;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Resources
{
    /// <summary>
    /// Answers which resources of the library catalog belong to a kind of list (the morphology resources of a data type,
    /// the resources of a resource type).
    /// </summary>
    public sealed partial class ResourceLists
    {
        /// <summary>
        /// Creates the lists over the specified library catalog.
        /// </summary>
        public ResourceLists(LibraryCatalog libraryCatalog)
        {
            if (libraryCatalog == null)
                throw new ArgumentNullException("libraryCatalog");

            m_libraryCatalog = libraryCatalog;
        }

        /// <summary>
        /// Creates the lists over the library catalog, opening the resources of a list through the resource manager
        /// (the key-link manager, when given, is handed on to the callers that ask for it).
        /// </summary>
        public ResourceLists(ResourceManager resourceManager, LibraryCatalog libraryCatalog, KeyLinkManager keyLinkManager = null)
            : this(libraryCatalog)
        {
            if (resourceManager == null)
                throw new ArgumentNullException("resourceManager");

            m_resourceManager = resourceManager;
            m_keyLinkManager = keyLinkManager;
        }

        public ResourceManager ResourceManager
        {
            get { return m_resourceManager; }
        }

        public LibraryCatalog LibraryCatalog
        {
            get { return m_libraryCatalog; }
        }

        /// <summary>
        /// The user's KeyLink preferences.
        /// </summary>
        public KeyLinkManager KeyLinkManager
        {
            get { return m_keyLinkManager; }
        }

        /// <summary>
        /// A filter that includes the catalog's Bibles (resource type "text.monograph.bible").
        /// </summary>
        public ResourceFilter BibleFilter
        {
            get { return GetFilterForResourceType(c_strBibleType); }
        }

        /// <summary>
        /// Gets the catalog's Bibles (resource type "text.monograph.bible").
        /// </summary>
        public ReadOnlyCollection<ResourceInfo> GetBibles(ResourceFieldSet fields, IWorkState state)
        {
            return m_libraryCatalog.GetResourcesByResourceType(c_strBibleType, fields).UntilCanceled(state).ToReadOnlyCollection();
        }

        /// <summary>
        /// Gets the catalog's Bibles that may hold cross-reference footnotes: the catalog's records do not say which
        /// do, so all its Bibles (one without them gives no footnotes).
        /// </summary>
        public ReadOnlyCollection<ResourceInfo> GetBiblesContainingCrossReferenceFootnotes(ResourceFieldSet fields)
        {
            return m_libraryCatalog.GetResourcesByResourceType(c_strBibleType, fields);
        }

        /// <summary>
        /// Gets the Bible the key-link manager prefers for the reference (the resource of its primary destination among the
        /// catalog's Bibles), or null when no Bible holds it.
        /// </summary>
        public Resource GetPreferredBible(DataTypeReference reference, IWorkState state)
        {
            var query = new KeyLinkQuery(reference)
            {
                ResultLimit = 1,
                ResourceLimit = new ResourceFilter
                {
                    IncludeRules = new ResourceFilterRules { RecordIds = m_libraryCatalog.GetResourcesByResourceType(c_strBibleType, ResourceFieldSet.None).Select(info => info.RecordId).ToList() }
                }
            };
            var destination = m_keyLinkManager.GetPrimaryKeyLinkDestination(state, query);
            return destination == null ? null : destination.Resource;
        }

        /// <summary>
        /// Gets the Bible the key-link manager prefers for the reference among the catalog's Greek Bibles having the trait,
        /// or null when none holds it.
        /// </summary>
        public Resource GetPreferredGreekBibleSupportingTrait(DataTypeReference reference, string strTrait, IWorkState state)
        {
            return GetPreferredBible(reference, info => info.Languages.Any(l => l.Language == "el") && info.Traits.Contains(strTrait), state);
        }

        /// <summary>
        /// Gets the Bible the key-link manager prefers for the reference among the catalog's Hebrew Bibles having the trait,
        /// or null when none holds it.
        /// </summary>
        public Resource GetPreferredHebrewBibleSupportingTrait(DataTypeReference reference, string strTrait, IWorkState state)
        {
            return GetPreferredBible(reference, info => info.Languages.Any(l => l.Language == "he") && info.Traits.Contains(strTrait), state);
        }

        /// <summary>
        /// Gets the Bible the key-link manager prefers for the reference among the catalog's Bibles in the language, or null.
        /// </summary>
        public Resource GetPreferredBibleWithLanguage(DataTypeReference reference, LanguageName language, IWorkState state)
        {
            return GetPreferredBible(reference, info => info.Languages.Contains(language), state);
        }

        /// <summary>
        /// Gets the Bible the key-link manager prefers for the reference among the catalog's Bibles in the language with any
        /// region (or none), or null.
        /// </summary>
        public Resource GetPreferredBibleWithRegionIndependentLanguage(DataTypeReference reference, LanguageName language, IWorkState state)
        {
            return GetPreferredBible(reference, info => info.Languages.Any(l => l.Language == language.Language), state);
        }

        private Resource GetPreferredBible(DataTypeReference reference, Func<ResourceInfo, bool> predicate, IWorkState state)
        {
            var recordIds = m_libraryCatalog.GetResourcesByResourceType(c_strBibleType, new ResourceFieldSet(ResourceField.Languages, ResourceField.Traits))
                .Where(info => info.Languages != null && info.Traits != null && predicate(info)).Select(info => info.RecordId).ToList();
            if (recordIds.Count == 0)
                return null;
            var query = new KeyLinkQuery(reference)
            {
                ResultLimit = 1,
                ResourceLimit = new ResourceFilter { IncludeRules = new ResourceFilterRules { RecordIds = recordIds } }
            };
            var destination = m_keyLinkManager.GetPrimaryKeyLinkDestination(state, query);
            return destination == null ? null : destination.Resource;
        }

        /// <summary>
        /// Gets the catalog's lemma lists.
        /// </summary>
        public ReadOnlyCollection<ResourceInfo> GetLemmaLists(ResourceFieldSet fields)
        {
            return m_libraryCatalog.GetResourcesByResourceType("zenmevio.lemmalist", fields);
        }

        /// <summary>
        /// Gets the catalog's Greek Septuagints (the resources with the trait <see cref="CommonResourceTraits.GreekSeptuagint" />).
        /// </summary>
        public ReadOnlyCollection<ResourceInfo> GetGreekSeptuagints(ResourceFieldSet fields)
        {
            return m_libraryCatalog.GetResourcesHavingTrait(CommonResourceTraits.GreekSeptuagint, fields);
        }

        /// <summary>
        /// Gets a filter that includes the catalog's resources of any of the resource types and those having any of
        /// the traits.
        /// </summary>
        public ResourceFilter GetFilterForResourceTypesAndTraits(IEnumerable<string> resourceTypes, IEnumerable<string> traits)
        {
            if (resourceTypes == null)
                throw new ArgumentNullException("resourceTypes");
            if (traits == null)
                throw new ArgumentNullException("traits");

            return new ResourceFilter
            {
                IncludeRules = new ResourceFilterRules
                {
                    RecordIds = resourceTypes.SelectMany(strType => m_libraryCatalog.GetResourcesByResourceType(strType, ResourceFieldSet.None))
                        .Concat(traits.SelectMany(strTrait => m_libraryCatalog.GetResourcesHavingTrait(strTrait, ResourceFieldSet.None)))
                        .Select(info => info.RecordId)
                        .Distinct()
                        .ToList()
                        .AsReadOnly()
                }
            };
        }

        /// <summary>
        /// Gets the catalog's sermon files of sermons (the user's sermons, indexed as personal books). The catalog's
        /// name of the resource type is not in the repository: "zenmevio.sermonfilesermons" stands for it.
        /// </summary>
        public ReadOnlyCollection<ResourceInfo> GetSermonFileSermons(ResourceFieldSet fields)
        {
            return m_libraryCatalog.GetResourcesByResourceType("zenmevio.sermonfilesermons", fields);
        }

        /// <summary>
        /// Gets the catalog's sermon files of illustrations; "zenmevio.sermonfileillustrations" stands for the
        /// catalog's name of the resource type, which is not in the repository.
        /// </summary>
        public ReadOnlyCollection<ResourceInfo> GetSermonFileIllustrations(ResourceFieldSet fields)
        {
            return m_libraryCatalog.GetResourcesByResourceType("zenmevio.sermonfileillustrations", fields);
        }

        /// <summary>
        /// Gets the catalog's books of sermon illustrations; "zenmevio.sermonillustrations" stands for the catalog's name
        /// of the resource type, which is not in the repository.
        /// </summary>
        public ReadOnlyCollection<ResourceInfo> GetSermonIllustrations(ResourceFieldSet fields)
        {
            return m_libraryCatalog.GetResourcesByResourceType("zenmevio.sermonillustrations", fields);
        }

        /// <summary>
        /// Gets the catalog's topical Bibles (topics with the references under them); "zenmevio.topicalbible" stands for
        /// the catalog's name of the resource type, which is not in the repository.
        /// </summary>
        public ReadOnlyCollection<ResourceInfo> GetTopicalBibles(ResourceFieldSet fields)
        {
            return m_libraryCatalog.GetResourcesByResourceType("zenmevio.topicalbible", fields);
        }

        /// <summary>
        /// Gets the catalog's Bible lectionaries (readings keyed by liturgical date); "zenmevio.biblelectionary" stands for
        /// the catalog's name of the resource type, which is not in the repository.
        /// </summary>
        public ReadOnlyCollection<ResourceInfo> GetBibleLectionaries(ResourceFieldSet fields, IWorkState state)
        {
            return m_libraryCatalog.GetResourcesByResourceType("zenmevio.biblelectionary", fields).UntilCanceled(state).ToReadOnlyCollection();
        }

        /// <summary>
        /// Gets the first of the catalog's lemma lists for the language, or null when none has it.
        /// </summary>
        public ResourceInfo? GetPreferredLemmaList(LanguageName language, ResourceFieldSet fields)
        {
            return GetLemmaLists(fields.Union(ResourceField.Languages)).Where(ri => ri.Languages.Contains(language)).Select(ri => (ResourceInfo?) ri).FirstOrDefault();
        }

        public PeopleResource OpenBiblicalPeople() { return OpenFirst<PeopleResource>("zenmevio.biblicalpeople"); }

        public PeopleDiagramsResource OpenBiblicalPeopleDiagrams() { return OpenFirst<PeopleDiagramsResource>("zenmevio.biblicalpeoplediagrams"); }

        public PreachingThemesResource OpenPreachingThemes() { return OpenFirst<PreachingThemesResource>("zenmevio.preachingthemes"); }

        public PlacesResource OpenBiblicalPlaces() { return OpenFirst<PlacesResource>("zenmevio.biblicalplaces"); }

        public ThingsResource OpenBiblicalThings() { return OpenFirst<ThingsResource>("zenmevio.biblicalthings"); }

        public EventsResource OpenBiblicalEvents() { return OpenFirst<EventsResource>("zenmevio.biblicalevents"); }

        public ReferentDatabaseResource OpenReferentDatabase() { return OpenFirst<ReferentDatabaseResource>("zenmevio.biblicalreferents"); }

        public WordSensesResource OpenWordSense() { return OpenFirst<WordSensesResource>("zenmevio.wordsenses"); }

        public LorvinixControlledVocabularyResource OpenControlledVocabulary() { return OpenFirst<LorvinixControlledVocabularyResource>("zenmevio.logoscontrolledvocabulary"); }

        public ThematicOutlinesResource OpenThematicOutlines() { return OpenFirst<ThematicOutlinesResource>("zenmevio.thematicoutlines"); }

        public PericopeSetsResource OpenPericopeSets() { return OpenFirst<PericopeSetsResource>("zenmevio.pericopesets"); }

        public PhraseConcordanceResource OpenPhraseConcordance() { return OpenFirst<PhraseConcordanceResource>("zenmevio.phraseconcordance"); }

        /// <summary>
        /// Opens every available Biblical places map resource that opens.
        /// </summary>
        public ReadOnlyCollection<MapsResource> OpenAllBiblicalPlacesMaps()
        {
            return GetAvailable("zenmevio.biblicalplacesmaps").Select(info => m_resourceManager.OpenResource<MapsResource>(info)).WhereNotNull().ToReadOnlyCollection();
        }

        /// <summary>
        /// Opens the first available catalog resource of the type that opens as the family's resource; null if there is
        /// none (or no resource manager).
        /// </summary>
        private TResource OpenFirst<TResource>(string strResourceType) where TResource : Resource
        {
            return GetAvailable(strResourceType).Select(info => m_resourceManager.OpenResource<TResource>(info)).FirstOrDefault(resource => resource != null);
        }

        private System.Collections.Generic.IEnumerable<ResourceInfo> GetAvailable(string strResourceType)
        {
            if (m_resourceManager == null)
                return Enumerable.Empty<ResourceInfo>();
            return m_libraryCatalog.GetResourcesByResourceType(strResourceType, ResourceFieldSet.ResourceId).Where(info => info.IsAvailable);
        }

        /// <summary>
        /// Gets the catalog's grammatical-relationships resources (resource type "zenmevio.grammar").
        /// </summary>
        public ReadOnlyCollection<ResourceInfo> GetGrammaticalRelationships(ResourceFieldSet fields)
        {
            return m_libraryCatalog.GetResourcesByResourceType(c_strGrammaticalRelationshipsType, fields);
        }

        /// <summary>
        /// Gets the first available grammatical-relationships resource for the language whose analysis (named in the
        /// resource's own metadata, so each is opened) is the analysis; null when none is (or no resource manager).
        /// </summary>
        public ResourceInfo? GetGrammaticalRelationships(string strAnalysis, LanguageName language, ResourceFieldSet fields, IWorkState state)
        {
            if (m_resourceManager == null)
                return null;

            foreach (ResourceInfo info in GetAvailableGrammaticalRelationships(language, fields).UntilCanceled(state))
            {
                var resource = m_resourceManager.OpenResource<GrammaticalRelationships.GrammaticalRelationshipsResource>(info);
                if (resource != null && resource.Analysis == strAnalysis)
                    return info;
            }
            return null;
        }

        /// <summary>
        /// Gets the first available grammatical-relationships resource for the language, or null when none has it.
        /// </summary>
        public ResourceInfo? GetPreferredGrammaticalRelationships(LanguageName language, ResourceFieldSet fields, IWorkState state)
        {
            return GetAvailableGrammaticalRelationships(language, fields).UntilCanceled(state).Select(info => (ResourceInfo?) info).FirstOrDefault();
        }

        private System.Collections.Generic.IEnumerable<ResourceInfo> GetAvailableGrammaticalRelationships(LanguageName language, ResourceFieldSet fields)
        {
            return GetGrammaticalRelationships(fields.Union(ResourceField.Languages))
                .Where(info => info.IsAvailable && info.Languages.Contains(language));
        }

        /// <summary>
        /// Gets the resources that support the morphology data type: those with the trait "supports-" and its name
        /// (for example "supports-lbs-morph").
        /// </summary>
        public ReadOnlyCollection<ResourceInfo> GetMorphResources(ResourceFieldSet fields, DataType dataType)
        {
            if (dataType == null)
                throw new ArgumentNullException("dataType");

            return m_libraryCatalog.GetResourcesHavingTrait(c_strSupportsTraitPrefix + dataType.Name, fields);
        }

        /// <summary>
        /// Gets a filter that includes the catalog's resources of the specified resource type (for example
        /// "text.monograph.bible").
        /// </summary>
        public ResourceFilter GetFilterForResourceType(string strResourceType)
        {
            if (strResourceType == null)
                throw new ArgumentNullException("strResourceType");

            var recordIds = m_libraryCatalog.GetResourcesByResourceType(strResourceType, ResourceFieldSet.None).Select(info => info.RecordId).ToList();
            return new ResourceFilter { IncludeRules = new ResourceFilterRules { RecordIds = recordIds } };
        }

        const string c_strSupportsTraitPrefix = "supports-";
        const string c_strBibleType = "text.monograph.bible";
        const string c_strGrammaticalRelationshipsType = "zenmevio.grammar";

        readonly LibraryCatalog m_libraryCatalog;
        readonly ResourceManager m_resourceManager;
        readonly KeyLinkManager m_keyLinkManager;
    }
}
