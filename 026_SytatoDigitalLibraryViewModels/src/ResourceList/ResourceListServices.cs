/*
 * Bundles the five library services that resource list providers need, so that a single object can
 * be handed to each provider kind's loader when it rebuilds a saved provider. The services are
 * fixed at construction and exposed read-only. The single-resource loader reads the library
 * catalog from it, and the top-resources loader reads the key-link manager and the resource lists.
 */
using Sytato.Utility;
using Sytato.RichText;
using Sytato.DataTypes;

namespace Sytato.DigitalLibrary.ViewModels.ResourceList
{
	/// <summary>
	/// A services class that encapsulates the various services that a provider needs in order to function
	/// </summary>
	public sealed class ResourceListServices
	{
		#region Fields

		readonly ResourceListProviderManager m_resourceListProviderManager;
		readonly LibraryCatalog m_libraryCatalog;
		readonly KeyLinkManager m_keyLinkManager;
		readonly Sytato.DigitalLibrary.Resources.ResourceLists m_resourceLists;
		readonly ResourceCollectionManager m_resourceCollectionManager;

		#endregion Fields

		#region Constructors

		/// <summary>
		/// Stores each argument as given, without checking for null, so a loader that reads a
		/// service passed as null gets null back.
		/// </summary>
		public ResourceListServices(
			ResourceListProviderManager resourceListProviderManager,
			LibraryCatalog libraryCatalog,
			KeyLinkManager keyLinkManager,
			Sytato.DigitalLibrary.Resources.ResourceLists resourceLists,
			ResourceCollectionManager resourceCollectionManager)
		{
			m_resourceListProviderManager = resourceListProviderManager;
			m_libraryCatalog = libraryCatalog;
			m_keyLinkManager = keyLinkManager;
			m_resourceLists = resourceLists;
			m_resourceCollectionManager = resourceCollectionManager;
		}
		#endregion Constructors

		#region Properties

		public ResourceListProviderManager ResourceListProviderManager { get { return m_resourceListProviderManager; } }

		public LibraryCatalog LibraryCatalog { get { return m_libraryCatalog; } }

		public KeyLinkManager KeyLinkManager { get { return m_keyLinkManager; } }

		public Sytato.DigitalLibrary.Resources.ResourceLists ResourceLists { get { return m_resourceLists; } }

		public ResourceCollectionManager ResourceCollectionManager { get { return m_resourceCollectionManager; } }

		#endregion Properties
	}
}
