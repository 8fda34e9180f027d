using Sytato.DigitalLibrary.Resources;
using Sytato.Utility;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Utility.ReadingPlan
{
	/// <summary>
	/// Treats the whole resource as one block built from its contents entries. The range is passed
	/// through unchanged and is not used to narrow the block.
	/// </summary>
	public class ContentsEntryResourceAnalyzer : ResourceAnalyzer
	{
		/// <summary>
		/// Analyzes a resource.
		/// </summary>
		/// <param name="resource">The resource to analyze.</param>
		/// <param name="range">The parallel range for the resource.</param>
		/// <param name="resourceManager">The resource manager.</param>
		/// <param name="resourceLists">The resource lists.</param>
		/// <param name="versifiedResourceManager">The versified resource manager.</param>
		/// <param name="workState">The work state.</param>
		public override AnalyzedResource AnalyzeResource(Resource resource, ParallelRange range, ResourceManager resourceManager, ResourceLists resourceLists, VersifiedResourceManager versifiedResourceManager, IWorkState workState)
		{
			if (resource == null)
				throw new System.ArgumentNullException("resource");

			return new AnalyzedResource(resource.ResourceId, range, ListUtility.CreateReadOnlyCollection(new OrganizedBlock[] { new OrganizedContentsEntryBlock(resource, AsyncWorkItem.Current) }));
		}

		/// <summary>
		/// Whether the given resource can be analyzed.
		/// </summary>
		/// <param name="resource">The resource.</param>
		/// <param name="versifiedResourceManager">The versified resource manager.</param>
		/// <returns>Whether the resource is supported.</returns>
		public override bool Supports(Resource resource, VersifiedResourceManager versifiedResourceManager)
		{
			return resource != null && resource.HasContentsEntries;
		}

		/// <summary>
		/// Gets the index surrounding a resource.
		/// </summary>
		/// <param name="resource">The resource.</param>
		/// <param name="versifiedResourceManager">The versified resource manager.</param>
		/// <returns>The milestone index that surrounds the resource.</returns>
		public override ResourceMilestoneIndex IndexForResource(Resource resource, VersifiedResourceManager versifiedResourceManager)
		{
			// Contents entries are not located through a milestone index, so this always returns
			// null and Supports does not use it.
			return null;
		}
	}
}
