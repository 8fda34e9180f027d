using Sytato.DigitalLibrary.Resources;
using Sytato.Utility;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Utility.ReadingPlan
{
	/// <summary>
	/// Turns one resource into blocks that a reading plan can schedule. Each kind of resource has
	/// its own subclass, and Supports is checked first to choose which subclass analyses it.
	/// </summary>
	public abstract class ResourceAnalyzer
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
		public abstract AnalyzedResource AnalyzeResource(Resource resource, ParallelRange range, ResourceManager resourceManager, ResourceLists resourceLists, VersifiedResourceManager versifiedResourceManager, IWorkState workState);

		/// <summary>
		/// Whether the given resource can be analyzed.
		/// </summary>
		/// <param name="resource">The resource.</param>
		/// <param name="versifiedResourceManager">The versified resource manager.</param>
		/// <returns>Whether the resource is supported.</returns>
		public abstract bool Supports(Resource resource, VersifiedResourceManager versifiedResourceManager);

		/// <summary>
		/// Gets the index surrounding a resource.
		/// </summary>
		/// <param name="resource">The resource.</param>
		/// <param name="versifiedResourceManager">The versified resource manager.</param>
		/// <returns>The milestone index that surrounds the resource.</returns>
		public abstract ResourceMilestoneIndex IndexForResource(Resource resource, VersifiedResourceManager versifiedResourceManager);
	}
}
