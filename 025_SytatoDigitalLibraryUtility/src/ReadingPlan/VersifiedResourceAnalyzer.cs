/*
 * Analyzes a resource that has a milestone index. Each group of references becomes an organized
 * versified block, and all the blocks are wrapped in an AnalyzedResource for the original range.
 * For an all-passages range, the reference groups come from the index's supersets instead of from
 * the range.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using Sytato.DataTypes;
using Sytato.Utility;
using Sytato.Utility.Threading;
using Sytato.DigitalLibrary.Resources;

namespace Sytato.DigitalLibrary.Utility.ReadingPlan
{
	public class VersifiedResourceAnalyzer : ResourceAnalyzer
	{
		public override AnalyzedResource AnalyzeResource(Resource resource, ParallelRange range, ResourceManager resourceManager, Resources.ResourceLists resourceLists, VersifiedResourceManager versifiedResourceManager, IWorkState workState)
		{
			if (resource == null)
			{
				throw new ArgumentNullException("resource");
			}
			var listOrganizedVersifiedBlocks = new List<OrganizedBlock>();

			var rgReferences = range.References;
			if (range.IsAllPassages)
			{
				var rmi = IndexForResource(resource, versifiedResourceManager);
				rgReferences = ListUtility.CreateReadOnlyCollection<ReadOnlyCollection<DataTypeReference>>(rmi.GetReferenceSupersets());
			}

			foreach (var references in rgReferences)
			{
				var organizedVersifiedBlock = new OrganizedVersifiedBlock(resource, references, versifiedResourceManager, AsyncWorkItem.Current);
				listOrganizedVersifiedBlocks.Add(organizedVersifiedBlock);

				// Cancellation is checked after each block is built. A cancelled run returns null,
				// which ReadingPlanCalculator treats as a failed analysis and may retry with all
				// passages.
				if (workState.Canceled)
				{
					return null;
				}
			}

			// The result keeps the caller's range, even when its references were replaced by the
			// index supersets.
			return new AnalyzedResource(resource.ResourceId, range, listOrganizedVersifiedBlocks.AsReadOnly());
		}

		public override bool Supports(Resource resource, VersifiedResourceManager versifiedResourceManager)
		{
			return resource != null &&
					IndexForResource(resource, versifiedResourceManager) != null;
		}

		public override ResourceMilestoneIndex IndexForResource(Resource resource, VersifiedResourceManager versifiedResourceManager)
		{
			return OrganizedVersifiedBlock.IndexForResource(resource, versifiedResourceManager);
		}
	}
}
