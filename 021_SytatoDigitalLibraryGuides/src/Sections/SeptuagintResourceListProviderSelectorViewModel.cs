/*
 * Supplies the resource choices for a Septuagint selector, limited to Greek Septuagints that have
 * at least one associated reverse interlinear resource. The current selection is read and written
 * only through the two delegates supplied by the caller, so this class keeps no selection of its
 * own. GenerateResourceListProvidersCore builds the list shown to the user, GetBestMatching maps a
 * requested provider onto an allowed one, and Select stores a choice only if CanSelect accepts it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sytato.DigitalLibrary.Resources;
using Sytato.DigitalLibrary.ViewModels.ResourceList;
using Sytato.Utility;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Guides.Sections
{
	[ObjectiveCVisible]
	public class SeptuagintResourceListProviderSelectorViewModel : FilteredResourceListProviderSelectorViewModel
	{
		private readonly ResourceLists m_resourceLists;
		private readonly ReverseInterlinearManager m_reverseInterlinearManager;
		private readonly Func<ResourceListProvider> m_getSelectedResources;
		private readonly Action<ResourceListProvider> m_setSelectedResources;
		private readonly ResourceListDefaultProvider m_defaultProvider;

		/// <summary>
		/// Only the delegates are checked for null; they back InitialSelectedItem and Select.
		/// </summary>
		public SeptuagintResourceListProviderSelectorViewModel(ResourceLists resourceLists, ReverseInterlinearManager reverseInterlinearManager, Func<ResourceListProvider> getSelectedResources, Action<ResourceListProvider> setSelectedResources)
		{
			if (getSelectedResources == null)
				throw new ArgumentNullException("getSelectedResources");
			if (setSelectedResources == null)
				throw new ArgumentNullException("setSelectedResources");

			m_resourceLists = resourceLists;
			m_reverseInterlinearManager = reverseInterlinearManager;
			m_getSelectedResources = getSelectedResources;
			m_setSelectedResources = setSelectedResources;
			// The default entry stays first in every generated list.
			m_defaultProvider = new ResourceListDefaultProvider(OurResources.DefaultResourceForSeptuagintTranslation);
		}

		public override ResourceListProvider InitialSelectedItem
		{
			get
			{
				// VerifyAccess runs before the caller's getter is invoked.
				VerifyAccess();
				return m_getSelectedResources();
			}
		}

		/// <summary>
		/// Returns the provider to use for a request, or null when nothing qualifies. A
		/// single-resource request is kept only if some qualifying Septuagint exists. A null
		/// request falls back to the first listed provider. Any other request becomes the first
		/// qualifying Septuagint.
		/// </summary>
		public override ResourceListProvider GetBestMatching(ResourceListProvider provider)
		{
			ResourceListProvider bestMatch = null;

			if (provider is ResourceListSingleProvider)
			{
				// The user is explicitly choosing to use a specific resource.
				// Verify there is a Septuagint with a reverse interlinear.
				ResourceInfo firstMatchingRi = m_resourceLists.GetGreekSeptuagints(ResourceListSingleProvider.RequiredFields).FirstOrDefault(info => m_reverseInterlinearManager.GetAssociatedReverseInterlinearResources(info.ResourceId).Count > 0);
				if (firstMatchingRi.Traits != null)
					bestMatch = provider;
			}
			else if (provider == null && ResourceListProviders != null)
			{
				// The user is resetting (clearing).
				bestMatch = ResourceListProviders.FirstOrDefault();
			}
			else
			{
				// Use the first Septuagint that has a reverse interlinear.
				ResourceInfo ri = m_resourceLists.GetGreekSeptuagints(ResourceListSingleProvider.RequiredFields).FirstOrDefault(item => m_reverseInterlinearManager.GetAssociatedReverseInterlinearResources(item.ResourceId).Count > 0);
				if (ri.HasFields)
					bestMatch = new ResourceListSingleProvider(ri);
			}

			return bestMatch;
		}

		/// <summary>
		/// There are no predefined entries; every choice comes from
		/// GenerateResourceListProvidersCore.
		/// </summary>
		protected override List<ResourceListProvider> GetPredefinedResourceListProvidersCore()
		{
			return new List<ResourceListProvider>();
		}

		protected override IEnumerable<AsyncAction> GenerateResourceListProvidersCore(ResourceListProviderSelectorViewModel model)
		{
			// Force this to run on the UI thread. Otherwise, we don't have a sync context for switching back.
			var resourceLists = ((SeptuagintResourceListProviderSelectorViewModel)model).m_resourceLists;

			yield return AsyncActions.SwitchToSyncContext;

			RaisePropertyChanged(InitialSelectedItemProperty);

			// Example: with two qualifying Septuagints the list has four entries: the default, a
			// separator, then the two single-resource providers in the order GetGreekSeptuagints
			// returns them.
			List<ResourceListProvider> resourceListProviders = new List<ResourceListProvider> { m_defaultProvider, new ResourceListSeparatorProvider(" ")};
			resourceListProviders.AddRange(resourceLists.GetGreekSeptuagints(ResourceListSingleProvider.RequiredFields).Where(item => m_reverseInterlinearManager.GetAssociatedReverseInterlinearResources(item.ResourceId).Count > 0).Select(r => new ResourceListSingleProvider(r)));

			yield return AsyncActions.Return(resourceListProviders.ToReadOnlyCollection());
		}

		protected override void Select(ResourceListProvider provider)
		{
			// A provider that CanSelect rejects is ignored without notice.
			if (CanSelect(provider))
			{
				m_setSelectedResources(provider);
			}
		}
	}
}
