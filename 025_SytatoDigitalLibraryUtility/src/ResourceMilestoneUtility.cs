using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using Sytato.DataTypes;
using Sytato.Utility;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Utility
{
	/// <summary>
	/// Finds milestones in a resource for a reference and lines up matching milestones across
	/// several resources, one row per aligned position.
	/// </summary>
	public static class ResourceMilestoneUtility
	{
		public static IEnumerable<ResourceMilestone> FindMilestones(Resource resource, DataTypeReference reference, IWorkState state)
		{
			if (resource == null)
				throw new ArgumentNullException("resource");
			if (reference == null)
				throw new ArgumentNullException("reference");

			// Indexes are tried in the order the resource lists them; the first index that yields
			// any milestone wins, so later indexes are never consulted once one matches.
			foreach (ResourceMilestoneIndex index in GetCompatibleIndexesForDataType(resource, reference.DataType))
			{
				IEnumerable<ResourceMilestone> seq = DoFindMilestones(reference, index, state);
				if (!seq.IsNullOrEmpty())
					return seq;
			}

			return Enumerable.Empty<ResourceMilestone>();
		}

		private static IEnumerable<ResourceMilestone> DoFindMilestones(DataTypeReference reference, ResourceMilestoneIndex index, IWorkState state)
		{
			// A reference of another data type may convert to several references; each is queried
			// in turn, and cancellation stops the walk between them.
			foreach (DataTypeReference refCurrent in ConvertReferenceTo(reference, index.DataType).UntilCanceled(state))
			{
				ReadOnlyCollection<ResourceMilestoneQueryResult> res = index.FindMilestones(new ResourceMilestoneQuery() { Reference = refCurrent });
				foreach (ResourceMilestoneQueryResult result in res.UntilCanceled(state))
				{
					ResourceMilestone milestone = result.Range.First;
					// Walks the linked milestones from First up to Last inclusive; the final yield
					// after the loop emits Last itself, so a single-milestone range still yields
					// one item.
					while (milestone != result.Range.Last)
					{
						yield return milestone;
						milestone = milestone.NextMilestone;
					}

					yield return milestone;
				}
			}
		}

		/// <summary>
		/// Arguments are checked here, outside the iterator, so a null argument throws at the call
		/// rather than on first enumeration.
		/// </summary>
		public static IEnumerable<ReadOnlyCollection<AlignedMilestone>> AlignMilestones(IList<DataTypeReference> listReferences, IList<Resource> listResources, IWorkState state)
		{
			if (listReferences == null)
				throw new ArgumentNullException("listReferences");
			if (listResources == null)
				throw new ArgumentNullException("listResources");
			if (state == null)
				throw new ArgumentNullException("state");

			return DoAlignMilestones(listReferences, listResources, state);
		}

		/// <summary>
		/// Aligns as <see cref="AlignMilestones"/> does, over the resources that actually hold a milestone for the
		/// references: before the first row, the others are removed from <paramref name="listResources"/>, so the
		/// rows have one entry per resource left there.
		/// </summary>
		public static IEnumerable<ReadOnlyCollection<AlignedMilestone>> AlignMilestonesWithActualAlignment(IList<DataTypeReference> listReferences, IList<Resource> listResources, IWorkState state)
		{
			if (listReferences == null)
				throw new ArgumentNullException("listReferences");
			if (listResources == null)
				throw new ArgumentNullException("listResources");
			if (state == null)
				throw new ArgumentNullException("state");

			return DoAlignMilestonesWithActualAlignment(listReferences, listResources, state);
		}

		private static IEnumerable<ReadOnlyCollection<AlignedMilestone>> DoAlignMilestonesWithActualAlignment(IList<DataTypeReference> listReferences, IList<Resource> listResources, IWorkState state)
		{
			for (int nResource = listResources.Count - 1; nResource >= 0; nResource--)
			{
				Resource resource = listResources[nResource];
				if (!listReferences.Any(reference => FindMilestones(resource, reference, state).Any()))
					listResources.RemoveAt(nResource);
			}

			return DoAlignMilestones(listReferences, listResources, state);
		}

		private static IEnumerable<ReadOnlyCollection<AlignedMilestone>> DoAlignMilestones(IList<DataTypeReference> listReferences, IList<Resource> listResources, IWorkState state)
		{
			foreach (DataTypeReference reference in listReferences)
			{
#line hidden

				if (state != null && state.Canceled)
					yield break;

#line default

				// One queue per resource, in the same order as listResources, so each row's column
				// index matches the resource index.
				List<Queue<AlignedMilestone>> listQueues = new List<Queue<AlignedMilestone>>(listResources.Count);
				foreach (Resource resource in listResources)
				{
#line hidden

					if (state != null && state.Canceled)
						yield break;

#line default

					Queue<AlignedMilestone> queue = new Queue<AlignedMilestone>();

					foreach (ResourceMilestone m in FindMilestones(resource, reference, state))
						queue.Enqueue(new AlignedMilestone(m, m.References.First()));

					listQueues.Add(queue);
				}

				// Each pass yields one row and dequeues at least the queue holding the minimum
				// reference, so the loop ends once every queue is drained.
				while (listQueues.Where(queue => queue.Count > 0).Any())
				{
#line hidden

					if (state != null && state.Canceled)
						yield break;
#line default

					// Read as: the minimum reference amongst the first reference in the first milestone for each queue.
					// To avoid combining sections over levels of hierarchy, the reference amongst each first milestone
					// was first converted to the same data type as the reference being queried.
					DataTypeReference dtrCurrent = (
						from queue in listQueues
                        where queue.Count > 0
                        from dtr in ConvertReferencesTo(queue.Peek().Milestone.References, reference.DataType)
                        where dtr != null
                        select dtr
					).Min();

					// Every row has exactly listResources.Count entries; a resource with nothing
					// at this position gets null, so rows stay aligned by column.
					List<AlignedMilestone> listCurrent = new List<AlignedMilestone>(listResources.Count);
					foreach (Queue<AlignedMilestone> queue in listQueues)
					{
#line hidden

						if (state != null && state.Canceled)
							yield break;
#line default

						// The reference is similarly converted back to the same data type.
						bool fAdded = false;
						if (queue.Count > 0)
						{
							IEnumerable<DataTypeReference> referencesCurrent = ConvertReferencesTo(queue.Peek().Milestone.References, reference.DataType);

							// Since the library's division of sections during canonical order will not line up with the order in the
							// resource in the case of any cross-references, we need to normalize by returning true if anything in the
							// current reference's range of values overlaps with anything in the queue's.
							if (referencesCurrent.Any(dtr => DataTypeUtility.NarrowlyIntersects(dtr, dtrCurrent) && DataTypeUtility.NarrowlyIntersects(dtrCurrent, dtr)))
							{
								listCurrent.Add(queue.Dequeue());
								fAdded = true;
							}
						}

						if (!fAdded)
							listCurrent.Add(null);
					}

					yield return listCurrent.AsReadOnly();
				}
			}
		}

		private static IEnumerable<DataTypeReference> ConvertReferencesTo(this IEnumerable<DataTypeReference> seqReferences, DataType dtTo)
		{
			return seqReferences.SelectMany(dtr => ConvertReferenceTo(dtr, dtTo));
		}

		/// <summary>
		/// Same-type references pass through unchanged as a one-item sequence; other types go
		/// through ConvertTo, which may yield zero or several.
		/// </summary>
		private static IEnumerable<DataTypeReference> ConvertReferenceTo(DataTypeReference dtr, DataType dtTo)
		{
			return (dtr.DataType != dtTo) ? dtr.ConvertTo(dtTo) : EnumerableUtility.Enumerate(dtr);
		}

		private static IEnumerable<ResourceMilestoneIndex> GetCompatibleIndexesForDataType(Resource resource, DataType dtTo)
		{
			if (dtTo == null)
				throw new ArgumentNullException("dtTo");

			// Indexes with no data type are skipped; the rest must match dtTo or be able to
			// convert references to it.
			return resource.MilestoneIndexes.Where(i => i.DataType != null && (i.DataType == dtTo || i.DataType.CanConvertReferencesTo(dtTo)));
		}

	}
}
