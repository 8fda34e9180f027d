/*
 * A guide section that lists grammar resources. With no collection chosen, it shows the catalog's
 * resources of the grammar resource type together with a fixed list of resource IDs, with
 * duplicates removed. With a collection, it uses the base class's logic. Copying builds a new
 * section from the same services and carries over the current collection.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.DigitalLibrary.Resources;
using Sytato.Utility;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Guides.Sections
{
    [ObjectiveCVisibleAttribute]
    public sealed class GrammarsSection : CollectionsSectionBase
    {
        // The list of hardcoded resource IDs to be included in the default displayed collection
        private static readonly ReadOnlyCollection<string> c_collHardcodedIds = ListUtility.CreateReadOnlyCollection(new[]
                                                                                                                          {
                                                                                                                              "LLS:46.20.11",
                                                                                                                              "LLS:46.20.13",
                                                                                                                              "LLS:46.20.17",
                                                                                                                              "LLS:46.20.2",
                                                                                                                              "LLS:46.20.4",
                                                                                                                              "LLS:46.20.1176"
                                                                                                                          });

        /// <summary>
        /// All services pass straight to the base class, which exposes them through the properties
        /// OnCopy reads.
        /// </summary>
        public GrammarsSection(ResourceManager resourceManager, LibraryCatalog libraryCatalog, LibraryIndex libraryIndex, LibraryIndex personalBookIndex, ResourceCollectionManager resourceCollectionManager, ResourceLists resourceLists, KeyLinkManager keyLinkManager)
            : base(resourceManager, libraryCatalog, libraryIndex, personalBookIndex, resourceCollectionManager, resourceLists, keyLinkManager)
        {
        }

        /// <summary>
        /// A fixed, non-localized name, unlike Title and SortTitle, which both use the same
        /// localized string.
        /// </summary>
        public override string Name
        {
            get { return "Grammars"; }
        }

        public override string Title
        {
            get { return OurResources.GuidePanelGrammarsSectionTitle; }
        }

        public override string SortTitle
        {
            get { return OurResources.GuidePanelGrammarsSectionTitle; }
        }

        public override string Description
        {
            get { return OurResources.GuidePanelGrammarsSectionDescription; }
        }

        /// <summary>
        /// True lets one template hold several instances of this section.
        /// </summary>
        public override bool SupportsManyPerTemplate
        {
            get { return true; }
        }

        /// <summary>
        /// Only the services and the collection are copied, so the copy starts from the same
        /// configuration as this section.
        /// </summary>
        protected override GuideSection OnCopy()
        {
            GrammarsSection gsect = new GrammarsSection(ResourceManager, LibraryCatalog, LibraryIndex, PersonalBookIndex, ResourceCollectionManager, ResourceLists,
                                                        KeyLinkManager);
            gsect.InitializeWithCollection(Collection);
            return gsect;
        }

        /// <summary>
        /// The default list depends only on the catalog, so the work state is used only when a
        /// collection is set.
        /// </summary>
        protected override ReadOnlyCollection<string> GetResourceIds(IWorkState workState)
        {
            if (Collection == null)
            {
                // Type matches come first and the fixed IDs follow. Distinct drops an ID that
                // appears in both, keeping its first position.
                return (from info in LibraryCatalog.GetResourcesByResourceType("text.monograph.grammar", ResourceFieldSet.ResourceId)
                            .Concat(LibraryCatalog.GetResourceInfos(c_collHardcodedIds, ResourceFieldSet.ResourceId))
                        select info.ResourceId).Distinct().ToList().AsReadOnly();
            }
            return base.GetResourceIds(workState);
        }
    }
}
