using Sytato.DataTypes;
using Sytato.DigitalLibrary.Resources;
using Sytato.DigitalLibrary.Resources.PericopeSets;
using Sytato.Utility;
using Sytato.Utility.Threading;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace Sytato.DigitalLibrary.Utility.ReadingPlan
{
	/// <summary>
	/// Builds one block for each reference group in the range, using a thematic pericope set if one
	/// can be found.
	/// </summary>
	public class BibleResourceAnalyzer : ResourceAnalyzer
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

			List<OrganizedBlock> listBlocks = new List<OrganizedBlock>();

			ResourceMilestoneIndex index = IndexForResource(resource, versifiedResourceManager);
			DataType datatype = index.DataType;
			PericopeSet pericopeSet = null;

			PericopeSetsResource resourcePericopeSetsSet = resourceLists.OpenPericopeSets();
			if (resourcePericopeSetsSet != null)
			{
				// Only pericope sets whose source is an installed Bible and whose data type
				// matches or converts to the index type are considered. A set sourced from this
				// resource ranks first, and a set needing conversion ranks ahead of an exact type
				// match.
				pericopeSet = (
						from resID in
							from info in resourceLists.GetBibles(ResourceFieldSet.ResourceId, AsyncWorkItem.Current)
							join psSet in resourcePericopeSetsSet.ThematicBiblePericopeSets.Where(set => set.SourceResourceId != null) on info.ResourceId equals psSet.SourceResourceId
							select new { Set = psSet }
						where resID.Set.DataType == datatype || resID.Set.DataType.CanConvertReferencesTo(datatype)
						orderby resID.Set.SourceResourceId == resource.ResourceId descending, resID.Set.DataType == datatype ascending
						select resID.Set
					).FirstOrDefault();
			}

			// On cancellation the method returns null instead of a partial result, so callers must
			// check for null.
			if (workState.Canceled)
				return null;

			ReadOnlyCollection<ReadOnlyCollection<DataTypeReference>> listReferenceGroups = range.References;

			// For all passages, the range's own groups are replaced by a single group of the
			// index's reference supersets.
			if (range.IsAllPassages)
				listReferenceGroups = ListUtility.CreateReadOnlyCollection(new ReadOnlyCollection<DataTypeReference>[] { index.GetReferenceSupersets() });

			foreach (ReadOnlyCollection<DataTypeReference> listReferences in listReferenceGroups)
			{
				// Add each reference set into our block list
				listBlocks.Add(new OrganizedBibleBlock(resource, listReferences, pericopeSet, versifiedResourceManager, AsyncWorkItem.Current));

				if (workState.Canceled)
					return null;
			}

			return new AnalyzedResource(resource.ResourceId, range, listBlocks.AsReadOnly());
		}

		/// <summary>
		/// Whether the given resource can be analyzed.
		/// </summary>
		/// <param name="resource">The resource.</param>
		/// <param name="versifiedResourceManager">The versified resource manager.</param>
		/// <returns>Whether the resource is supported.</returns>
		public override bool Supports(Resource resource, VersifiedResourceManager versifiedResourceManager)
		{
			// A resource is supported only when a milestone index can be found for it;
			// AnalyzeResource relies on this index being non-null.
			return resource != null && IndexForResource(resource, versifiedResourceManager) != null;
		}

		/// <summary>
		/// Gets the index surrounding a resource.
		/// </summary>
		/// <param name="resource">The resource.</param>
		/// <param name="versifiedResourceManager">The versified resource manager.</param>
		/// <returns>The milestone index that surrounds the resource.</returns>
		public override ResourceMilestoneIndex IndexForResource(Resource resource, VersifiedResourceManager versifiedResourceManager)
		{
			return OrganizedBibleBlock.IndexForResource(resource, versifiedResourceManager);
		}
	}
}
