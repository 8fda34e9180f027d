using Sytato.DigitalLibrary.Resources;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Guides.Sections
{
	/// <summary>
	/// The resources of a chosen collection (all resources when none is chosen) that speak to the guide's passage,
	/// as links into them; <see cref="TopicCollectionsSection"/> is its topic-guide counterpart.
	/// </summary>
	[ObjectiveCVisible]
	public sealed class CollectionsSection : CollectionsSectionBase
	{
		public CollectionsSection(ResourceManager resourceManager, LibraryCatalog libraryCatalog, LibraryIndex libraryIndex,
			LibraryIndex personalBookIndex, ResourceCollectionManager resourceCollectionManager, ResourceLists resourceLists, KeyLinkManager keyLinkManager)
			: base(resourceManager, libraryCatalog, libraryIndex, personalBookIndex, resourceCollectionManager, resourceLists, keyLinkManager)
		{
			Subtitle = OurResources.CollectionsSelectorAllResources;
		}

		public override string Name
		{
			get { return "Collections"; }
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
			return kind == GuideKeyKind.BibleReference || kind == GuideKeyKind.SermonTheme;
		}

		protected override GuideSection OnCopy()
		{
			var section = new CollectionsSection(ResourceManager, LibraryCatalog, LibraryIndex, PersonalBookIndex, ResourceCollectionManager, ResourceLists,
				KeyLinkManager);
			section.InitializeWithCollection(Collection);
			return section;
		}

		protected override void SetCollectionCore(ResourceCollectionInfo info)
		{
			// The subtitle names the chosen collection; with none, the constructor's all-resources text stays.
			Subtitle = SelectedCollectionTitle;
		}
	}
}
