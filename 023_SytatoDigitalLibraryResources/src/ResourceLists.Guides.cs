using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.DataTypes;
using Sytato.DigitalLibrary.Resources.Excerpts;
using Sytato.DigitalLibrary.Resources.ReverseInterlinear;
using Sytato.Utility;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Resources
{
    /// <summary>
    /// The lists 021's word study asks for: the reverse interlinears (over the user's reverse-interlinear manager, which
    /// indexes their source texts, associated resources, languages and reference supersets), the morphology resources of
    /// any morphology data type and the original-language corpora of the textual searches.
    /// </summary>
    public sealed partial class ResourceLists
    {
        /// <summary>
        /// Creates the lists over the library catalog, opening resources through the resource manager and finding reverse
        /// interlinears through the reverse-interlinear manager.
        /// </summary>
        public ResourceLists(ResourceManager resourceManager, LibraryCatalog libraryCatalog, KeyLinkManager keyLinkManager, ReverseInterlinearManager reverseInterlinearManager)
            : this(resourceManager, libraryCatalog, keyLinkManager)
        {
            m_reverseInterlinearManager = reverseInterlinearManager;
        }

        /// <summary>
        /// The user's reverse-interlinear manager; null when the lists were made without one (then no reverse interlinear
        /// is found).
        /// </summary>
        public ReverseInterlinearManager ReverseInterlinearManager
        {
            get { return m_reverseInterlinearManager; }
        }

        /// <summary>
        /// Gets the reverse interlinears holding data for the reference (in any of the data types they use).
        /// </summary>
        public ReadOnlyCollection<ResourceInfo> GetReverseInterlinearsForReference(DataTypeReference reference, ResourceFieldSet fields, IWorkState state)
        {
            if (reference == null)
                throw new ArgumentNullException("reference");

            if (m_reverseInterlinearManager == null)
                return ListUtility.CreateReadOnlyCollection<ResourceInfo>();
            return m_libraryCatalog.GetResourceInfos(m_reverseInterlinearManager.GetReverseInterlinearsForReference(reference).UntilCanceled(state), fields);
        }

        /// <summary>
        /// Gets the first reverse interlinear over the source text (or a resource of an equivalent version) holding data
        /// for the reference, or null when none does.
        /// </summary>
        public ResourceInfo? GetReverseInterlinearForSourceTextIdAndReference(string strSourceTextResourceId, DataTypeReference reference, ResourceFieldSet fields, IWorkState state)
        {
            if (strSourceTextResourceId == null)
                throw new ArgumentNullException("strSourceTextResourceId");
            if (reference == null)
                throw new ArgumentNullException("reference");

            if (m_reverseInterlinearManager == null)
                return null;
            return m_reverseInterlinearManager.GetReverseInterlinearForSourceTextIdAndReference(strSourceTextResourceId, reference)
                .UntilCanceled(state)
                .Select(info => m_libraryCatalog.GetResourceInfo(info.ReverseInterlinearId, fields))
                .FirstOrDefault(info => info.HasValue);
        }

        /// <summary>
        /// Gets the reverse interlinears of the preferred resource among those reverse interlinears are associated with
        /// (the Bible the key-link manager prefers; without one, the first in the manager's order).
        /// </summary>
        public ReadOnlyCollection<ResourceInfo> GetPreferredReverseInterlinearSet(ResourceFieldSet fields, IWorkState state)
        {
            if (m_reverseInterlinearManager == null)
                return ListUtility.CreateReadOnlyCollection<ResourceInfo>();

            var associatedIds = m_reverseInterlinearManager.GetAllReverseInterlinears()
                .Select(strId => m_reverseInterlinearManager.GetAssociatedResourceForReverseInterlinear(strId));
            string strPreferredId = PrioritizeAssociatedResources(associatedIds, state).FirstOrDefault();
            if (strPreferredId == null)
                return ListUtility.CreateReadOnlyCollection<ResourceInfo>();
            return m_libraryCatalog.GetResourceInfos(m_reverseInterlinearManager.GetAssociatedReverseInterlinearResources(strPreferredId), fields);
        }

        /// <summary>
        /// Opens the reverse interlinear of the original language associated with the most preferred resource (the Bible
        /// the key-link manager prefers among those having one); null when none opens.
        /// </summary>
        public ReverseInterlinearResource OpenPreferredReverseInterlinear(LanguageName language, IWorkState state)
        {
            if (m_reverseInterlinearManager == null || m_resourceManager == null)
                return null;

            return PrioritizeAssociatedResources(m_reverseInterlinearManager.GetAssociatedResourceForReverseInterlinearLanguage(language), state)
                .SelectMany(strAssociatedId => m_reverseInterlinearManager.GetAssociatedReverseInterlinearResources(strAssociatedId, language))
                .UntilCanceled(state)
                .Select(strId => m_resourceManager.OpenResource<ReverseInterlinearResource>(strId))
                .FirstOrDefault(resource => resource != null);
        }

        /// <summary>
        /// The distinct resource ids in the key-link manager's order of preference for Bibles (those it does not name
        /// keep their order, after the named ones).
        /// </summary>
        private IEnumerable<string> PrioritizeAssociatedResources(IEnumerable<string> seqResourceIds, IWorkState state)
        {
            var resourceIds = seqResourceIds.WhereNotNull().Distinct().ToList();
            if (m_keyLinkManager == null || resourceIds.Count < 2)
                return resourceIds;

            var infos = resourceIds.Select(strId => m_libraryCatalog.GetResourceInfo(strId, ResourceFieldSet.ResourceId)).Where(info => info.HasValue).Select(info => info.Value);
            var prioritized = KeyLinkManagerUtility.PrioritizeResources(m_keyLinkManager, CommonDataTypes.Bible, infos, state).Select(info => info.ResourceId).ToList();
            return prioritized.Concat(resourceIds.Except(prioritized));
        }

        /// <summary>
        /// Gets the resources supporting any morphology data type (see <see cref="GetMorphResources(ResourceFieldSet, DataType)"/>).
        /// </summary>
        public ReadOnlyCollection<ResourceInfo> GetMorphResources(ResourceFieldSet fields)
        {
            return CommonResourceTraits.MorphDataTypeTraits
                .SelectMany(strTrait => m_libraryCatalog.GetResourcesHavingTrait(strTrait, fields))
                .DistinctBy(info => info.RecordId)
                .ToReadOnlyCollection();
        }

        /// <summary>
        /// The catalog's Hebrew Bibles: its Bibles in Hebrew.
        /// </summary>
        public ReadOnlyCollection<ResourceInfo> GetHebrewBibles(ResourceFieldSet fields) { return GetBiblesInLanguage("he", fields); }

        /// <summary>
        /// The catalog's Syriac Bibles (the Peshitta): its Bibles in Syriac.
        /// </summary>
        public ReadOnlyCollection<ResourceInfo> GetSyriacPeshittas(ResourceFieldSet fields) { return GetBiblesInLanguage("syr", fields); }

        /// <summary>
        /// The catalog's Greek New Testaments: its Bibles in Greek that are not Septuagints.
        /// </summary>
        public ReadOnlyCollection<ResourceInfo> GetGreekNewTestaments(ResourceFieldSet fields)
        {
            var septuagints = new HashSet<long>(GetGreekSeptuagints(ResourceFieldSet.None).Select(info => info.RecordId));
            return GetBiblesInLanguage("el", fields).Where(info => !septuagints.Contains(info.RecordId)).ToReadOnlyCollection();
        }

        // The corpora below are marked by a trait in the form of CommonResourceTraits.GreekSeptuagint; the catalog's names
        // of these traits are not in the repository, so these stand for them.
        public ReadOnlyCollection<ResourceInfo> GetHebrewDeadSeaScrolls(ResourceFieldSet fields) { return m_libraryCatalog.GetResourcesHavingTrait("hebrew-dead-sea-scrolls", fields); }

        public ReadOnlyCollection<ResourceInfo> GetHebrewBiblicalDeadSeaScrolls(ResourceFieldSet fields) { return m_libraryCatalog.GetResourcesHavingTrait("hebrew-biblical-dead-sea-scrolls", fields); }

        public ReadOnlyCollection<ResourceInfo> GetAramaicTargums(ResourceFieldSet fields) { return m_libraryCatalog.GetResourcesHavingTrait("aramaic-targums", fields); }

        public ReadOnlyCollection<ResourceInfo> GetAramaicBiblicalDeadSeaScrolls(ResourceFieldSet fields) { return m_libraryCatalog.GetResourcesHavingTrait("aramaic-biblical-dead-sea-scrolls", fields); }

        public ReadOnlyCollection<ResourceInfo> GetGreekBiblicalDeadSeaScrolls(ResourceFieldSet fields) { return m_libraryCatalog.GetResourcesHavingTrait("greek-biblical-dead-sea-scrolls", fields); }

        public ReadOnlyCollection<ResourceInfo> GetGreekApostolicFathers(ResourceFieldSet fields) { return m_libraryCatalog.GetResourcesHavingTrait("greek-apostolic-fathers", fields); }

        public ReadOnlyCollection<ResourceInfo> GetGreekNewTestamentApocryphas(ResourceFieldSet fields) { return m_libraryCatalog.GetResourcesHavingTrait("greek-new-testament-apocrypha", fields); }

        public ReadOnlyCollection<ResourceInfo> GetGreekPseudepigraphas(ResourceFieldSet fields) { return m_libraryCatalog.GetResourcesHavingTrait("greek-pseudepigrapha", fields); }

        public ReadOnlyCollection<ResourceInfo> GetGreekJosephus(ResourceFieldSet fields) { return m_libraryCatalog.GetResourcesHavingTrait("greek-josephus", fields); }

        public ReadOnlyCollection<ResourceInfo> GetGreekPhilo(ResourceFieldSet fields) { return m_libraryCatalog.GetResourcesHavingTrait("greek-philo", fields); }

        public ReadOnlyCollection<ResourceInfo> GetGreekClassics(ResourceFieldSet fields) { return m_libraryCatalog.GetResourcesHavingTrait("greek-classics", fields); }

        /// <summary>
        /// Gets the first of the catalog's lemma lists having the trait (an analysis group's trait, for example that of
        /// the Septuagint's Greek lemmas), or null when none has it.
        /// </summary>
        public ResourceInfo? GetLemmaList(string strTrait, ResourceFieldSet fields)
        {
            if (strTrait == null)
                throw new ArgumentNullException("strTrait");

            return GetLemmaLists(fields.Union(ResourceField.Traits)).Where(info => info.Traits != null && info.Traits.Contains(strTrait)).Select(info => (ResourceInfo?) info).FirstOrDefault();
        }

        /// <summary>
        /// Opens the first available excerpts resource ("zenmevio.excerpts"), or null.
        /// </summary>
        public ExcerptResource OpenExcerpts() { return OpenFirst<ExcerptResource>("zenmevio.excerpts"); }

        /// <summary>
        /// Gets the key-link manager's primary destination for the reference among the catalog's Bibles (the range of the
        /// preferred Bible holding it), or null when no Bible holds it.
        /// </summary>
        public ResourceMilestoneRange GetPrimaryBibleDestination(DataTypeReference reference, IWorkState state)
        {
            var query = new KeyLinkQuery(reference)
            {
                ResultLimit = 1,
                ResourceLimit = GetFilterForResourceType(c_strBibleType)
            };
            return m_keyLinkManager.GetPrimaryKeyLinkDestination(state, query);
        }

        private ReadOnlyCollection<ResourceInfo> GetBiblesInLanguage(string strLanguage, ResourceFieldSet fields)
        {
            return m_libraryCatalog.GetResourcesByResourceType(c_strBibleType, fields.Union(ResourceField.Languages))
                .Where(info => info.Languages != null && info.Languages.Any(l => l.Language == strLanguage))
                .ToReadOnlyCollection();
        }

        readonly ReverseInterlinearManager m_reverseInterlinearManager;
    }
}
