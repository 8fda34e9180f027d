using System.Linq;
using Sytato.DataTypes;
using Sytato.Utility;
using Sytato.Utility.Data;

namespace Sytato.DigitalLibrary.Utility
{
	/// <summary>
	/// Provides an enhanced KeyLink manager that can provide semantic disambiguity via the
	/// Lorvinix Controlled Vocabulary resource.
	/// </summary>
	/// <threadsafety static="true" instance="true"/>
	public sealed class EnhancedKeyLinkManager : KeyLinkManager
	{
		/// <summary>
		/// Create a EnhancedKeyLinkManager with a reference to a directory of KeyLink files.
		/// </summary>
		/// <param name="strKeyLinkManagerFolder">The path to the directory of KeyLink files.</param>
		/// <param name="documentsConnectorProviderFactory">Source of the IConnectorProvider objects that
		/// must be threaded through whenever loading information from a SytatoDataFormat.Data.dll</param>
		/// <param name="manager">The ResourceManager object to utilize when resolving references to resources.</param>
		/// <param name="collectionManager">The ResourceCollectionManager object to utilize when resolving references to
		/// resources located in collections.</param>
		/// <param name="catalog">The <see cref="LibraryCatalog"/> object to utilize when listing
		/// resources that may pertain to a given keylink.</param>
		/// <param name="licenseManager">The object that can be used to check license information.</param>
		public EnhancedKeyLinkManager(string strKeyLinkManagerFolder, IConnectorProviderFactory documentsConnectorProviderFactory, ResourceManager manager, ResourceCollectionManager collectionManager, LibraryCatalog catalog, LicenseManager licenseManager)
            : base(strKeyLinkManagerFolder, documentsConnectorProviderFactory, manager, collectionManager, catalog)
        {
        }

		/// <summary>
		/// This method is the primary way for enhancing the outgoing candidates from
		/// <see cref="IKeyLinkManager.FindCandidates" />.
		/// </summary>
		/// <param name="resource">The Resource against which the schema are being derived, if any.</param>
		/// <param name="query">The KeyLink query to build.</param>
		/// <remarks>
		/// This method is only called when <code>query.OverrideReference == null</code>.
		/// </remarks>
		protected override void EnhanceResourceMilestoneQueryCore(Resource resource, ResourceMilestoneQuery query)
		{
			// Skips queries that already carry a reference and those with no headword, so an
			// existing override is never replaced.
			if (query.OverrideReference == null && query.Headword != null)
			{
				// With no resource the lookup always runs; otherwise the resource needs a
				// BibleKnowledgebase milestone index.
				bool shouldLookUpConcept = resource == null || resource.MilestoneIndexes.Any(mi => mi.DataType == CommonDataTypes.BibleKnowledgebase);
				if (shouldLookUpConcept)
				{
					// The cast to a nullable type makes FirstOrDefault yield null rather than a
					// default struct when no controlled-vocabulary resource is listed.
					ResourceInfo? info = LibraryCatalog.GetResourcesByResourceType("zenmevio.logoscontrolledvocabulary", ResourceFieldSet.ResourceId).Cast<ResourceInfo?>().FirstOrDefault();
					var service = ResourceManager.OpenResource<Sytato.DigitalLibrary.Resources.LorvinixControlledVocabulary.LorvinixControlledVocabularyResource>(info);
					// A null service means the vocabulary resource could not be opened; the query
					// is then left unchanged.
					if (service != null)
					{
						// Only one exact text match in the headword's language is requested, so a
						// partial match never picks the concept.
						var conceptQuery = new Sytato.DigitalLibrary.Resources.LorvinixControlledVocabulary.ConceptQuery
						{
							Text = query.Headword,
							Language = query.HeadwordLanguage,
							MaxResults = 1,
							ExactTextMatchesOnly = true
						};
						var findConcepts = service.FindConcepts(conceptQuery, Sytato.Utility.Threading.WorkState.None);
						if (findConcepts.Count != 0)
						{
							// The first concept becomes the override reference, which tells apart
							// the meanings of the headword for later candidate lookup.
							query.OverrideReference = ((Sytato.DigitalLibrary.Resources.LorvinixControlledVocabulary.SemanticDataObject) findConcepts[0].Concept).CreateReference();
						}
					}
				}
			}
		}
	}
}
