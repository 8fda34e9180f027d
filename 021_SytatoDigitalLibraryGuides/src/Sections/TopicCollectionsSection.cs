/*
 * Guide section for topic keys that narrows results to one resource collection; the choice itself
 * is held by the base class. The subtitle shows the all-resources text until a collection is set,
 * then that collection's title. The choice is saved as a single selected-collection element and
 * restored from it, and copies carry it over.
 */
using System.Xml;
using System.Xml.Linq;
using Sytato.DigitalLibrary.Resources;
using Sytato.Utility;
using Sytato.Utility.IfNotNull;

namespace Sytato.DigitalLibrary.Guides.Sections
{
	[ObjectiveCVisible]
	public sealed class TopicCollectionsSection : CollectionsSectionBase
	{
		public TopicCollectionsSection(ResourceManager resourceManager, LibraryCatalog libraryCatalog, LibraryIndex libraryIndex,
			LibraryIndex personalBookIndex, ResourceCollectionManager resourceCollectionManager, ResourceLists resourceLists, KeyLinkManager keyLinkManager)
			: base(resourceManager, libraryCatalog, libraryIndex, personalBookIndex, resourceCollectionManager, resourceLists, keyLinkManager)
		{
			Subtitle = OurResources.CollectionsSelectorAllResources;
		}

		public override string Name
		{
			get { return "TopicCollections"; }
		}

		public override string Title
		{
			get { return OurResources.GuidePanelCollectionsSectionTitle; }
		}

		public override string SortTitle
		{
			get { return OurResources.GuidePanelCollectionsSectionTitle; }
		}

		public override string Description
		{
			get { return OurResources.GuidePanelCollectionsSectionDescription; }
		}

		public override bool SupportsManyPerTemplate
		{
			get { return true; }
		}

		protected override bool OnSupportsKind(GuideKeyKind kind)
		{
			// Only topic keys are accepted; every other kind is rejected.
			return kind == GuideKeyKind.Topic;
		}

		protected override GuideSection OnCopy()
		{
			var section = new TopicCollectionsSection(ResourceManager, LibraryCatalog, LibraryIndex, PersonalBookIndex, ResourceCollectionManager, ResourceLists,
				KeyLinkManager);
			// The copy is built from the same shared services and then takes this section's
			// collection, so its subtitle follows the same rule.
			section.InitializeWithCollection(Collection);
			return section;
		}

		protected override void SetCollectionCore(ResourceCollectionInfo info)
		{
			// Replaces the all-resources subtitle set in the constructor with the selected
			// collection's title.
			Subtitle = SelectedCollectionTitle;
		}

		protected override void InitializeFromXml(XmlReader reader)
		{
			// Steps onto the first node, expected to be the collections element; an empty reader
			// leaves the section at its defaults.
			if (!reader.Read()) // Move to the <collections> element
				return;

			// The whole element is read at once, so the child can be looked up by name.
			var collectionsElement = (XElement)XNode.ReadFrom(reader);

			var collectionName = collectionsElement.Element("selected-collection").IfNotNull(x => x.Value);
			if (collectionName != null)
			{
				// The stored name is resolved back to a collection through the collection manager.
				var collection = ResourceCollectionManager.GetResourceCollection(collectionName, false);

				// We don't really care if the section fails to initialize because we can
				// always default to showing everything
				InitializeWithCollection(collection);
			}
		}

		protected override void OnSave(XmlWriter writer, GuideSectionXmlOptions options)
		{
			// With no collection chosen nothing is written; loading that XML skips
			// InitializeWithCollection and keeps the all-resources subtitle.
			if (Collection != null)
				writer.WriteElement("selected-collection", Collection.Name);
		}
	}
}
