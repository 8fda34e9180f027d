/*
 * A guide section that offers Septuagint translation data for Greek keys that carry a lemma, built
 * on TranslationSectionBase. It passes null and the guide services to the base constructor and
 * keeps the library index and key link manager for building translation sources. The resource
 * check and the resource selector are delegated to Septuagint-specific types. A copy is a fresh
 * instance built from the guide services.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Sytato.DataTypes.Specific;
using Sytato.DigitalLibrary.Resources;
using Sytato.DigitalLibrary.Resources.Phrases;
using Sytato.DigitalLibrary.Resources.ReverseInterlinear;
using Sytato.DigitalLibrary.Resources.Translation;
using Sytato.DigitalLibrary.ViewModels.ResourceList;
using Sytato.Utility;
using Sytato.Utility.Logging;
using Sytato.Utility.Threading;
using Sytato.DataTypes;

namespace Sytato.DigitalLibrary.Guides.Sections
{
	public sealed class SeptuagintTranslationSection : TranslationSectionBase
	{
		/// <summary>
		/// Compared with a key's language in OnSupportsKey; keys in any other language are
		/// rejected.
		/// </summary>
		private static readonly LanguageName s_languageGreek = new LanguageName("el");

		private readonly LibraryIndex m_libraryIndex;
		private readonly KeyLinkManager m_keyLinkManager;

		/// <summary>
		/// The library index and key link manager are stored here because CreateSourceForKey needs
		/// both for every source it builds.
		/// </summary>
		public SeptuagintTranslationSection( IGuideServices guideServices )
            : base( null, guideServices )
		{
		    m_libraryIndex = guideServices.LibraryIndex;
		    m_keyLinkManager = guideServices.KeyLinkManager;
		}

		/// <summary>
		/// The resource manager, the available type set and the work state are ignored;
		/// SeptuagintTranslationSource decides using only the catalog, the manager from resource
		/// lists, and the resource lists.
		/// </summary>
		public override bool HasRequiredResources( ResourceManager resourceManager, LibraryCatalog libraryCatalog, ResourceLists resourceLists, HashSet<string> availableResourceTypes, IWorkState workState )
		{
			return SeptuagintTranslationSource.HasRequiredResources(libraryCatalog, resourceLists.ReverseInterlinearManager, resourceLists);
		}

		public override string Name
		{
			get { return "SeptuagintTranslation"; }
		}

		public override string Title
		{
			get { return OurResources.GuidePanelSeptuagintTranslationSectionTitle; }
		}

		public override string Description
		{
			get { return OurResources.GuidePanelSeptuagintTranslationSectionDescription; }
		}

		public override string SortTitle
		{
			get { return OurResources.GuidePanelSeptuagintTranslationSectionTitle; }
		}

		public override int Version
		{
			get { return 1; }
		}

		public override bool HasSettings
		{
			get { return true; }
		}

		public override bool SupportsManyPerTemplate
		{
			get { return true; }
		}

		protected override Sytato.DigitalLibrary.ViewModels.ResourceList.ResourceListProviderSelectorViewModel CreateResourceSelector( LanguageName? language, IGuideServices guideServices, Func<Sytato.DigitalLibrary.ViewModels.ResourceList.ResourceListProvider> getSelectedResources, Action<Sytato.DigitalLibrary.ViewModels.ResourceList.ResourceListProvider> setSelectedResources )
		{
            return new SeptuagintResourceListProviderSelectorViewModel( guideServices.ResourceLists, guideServices.ReverseInterlinearManager, getSelectedResources, setSelectedResources );
		}

		/// <summary>
		/// The copy is rebuilt from guideServices alone; the reverse interlinear manager and
		/// catalog arguments go unused.
		/// </summary>
		protected override GuideSection OnCopyCore( ReverseInterlinearManager reverseInterlinearManager, LibraryCatalog libraryCatalog, IGuideServices guideServices )
		{
			return new SeptuagintTranslationSection( guideServices );
		}

        protected override bool OnSupportsKey( WordGuideKey key )
        {
            // A key qualifies only if it has a lemma and its language equals s_languageGreek, so a
            // Greek key without a lemma is rejected.
            return key.Lemma != null && key.Language == s_languageGreek;
        }

		protected override ITranslationSectionSource CreateSourceForKey( WordGuideKey key )
		{
			// The key is not used; each call returns a new source built from the same stored index
			// and key link manager.
			return new SeptuagintTranslationSource( m_libraryIndex, m_keyLinkManager );
		}
	}
}
