/*
 * Lines up milestones from several resources so that, for each requested reference, matching
 * positions come out side by side in rows. For each reference, the milestones each resource holds
 * are gathered into per-resource lists. Then the smallest reference at the front of any list,
 * converted to the requested reference's data type, is picked again and again, and each pick
 * yields a row holding, per resource, a milestone intersecting it or null. Rows are produced
 * lazily by iterators, and a canceled work state ends the sequence early.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.DataTypes;
using Sytato.DataTypes.Bible;
using Sytato.Utility;
using Sytato.Utility.Threading;
using System;

namespace Sytato.DigitalLibrary
{
	public static class AlignedMilestoneUtility
	{
		/// <summary>
		/// Arguments are checked here rather than in the iterator because iterator bodies run only
		/// when enumerated, so null arguments fail at the call. Each row has one entry per
		/// resource, in the order resources enumerates.
		/// </summary>
		public static IEnumerable<ReadOnlyCollection<AlignedMilestone>> AlignMilestones(
			IEnumerable<DataTypeReference> references,
			ICollection<Resource> resources,
			IEnumerable<DataTypeReference> ignoredReferences,
			IWorkState state)
		{
			if (references == null)
				throw new ArgumentNullException("references");

			if (resources == null)
				throw new ArgumentNullException("resources");

			if (ignoredReferences == null)
				throw new ArgumentNullException("ignoredReferences");

			if (state == null)
				throw new ArgumentNullException("state");

			return DoAlignMilestones(references, resources, ignoredReferences.ToReadOnlyCollection(), state);
		}

		/// <summary>
		/// Variant with no ignored references and no dropping of milestones followed by narrower
		/// ones, where only the front of each resource's queue may match a row.
		/// </summary>
		public static IEnumerable<ReadOnlyCollection<AlignedMilestone>> AlignMilestonesOld(
			this IList<DataTypeReference> listReferences,
			IList<Resource> listResources,
			IWorkState state)
		{
			if (listReferences == null)
				throw new ArgumentNullException("listReferences");

			if (listResources == null)
				throw new ArgumentNullException("listResources");

			if (state == null)
				throw new ArgumentNullException("state");

			return DoAlignMilestonesOld(listReferences, listResources, state);
		}
		
		private static IEnumerable<ReadOnlyCollection<AlignedMilestone>> DoAlignMilestones(
			IEnumerable<DataTypeReference> references,
			ICollection<Resource> resources,
			ReadOnlyCollection<DataTypeReference> ignoredReferences,
			IWorkState state)
		{
			foreach (var reference in references)
			{
				if (state != null && state.Canceled)
					yield break;

				List<List<AlignedMilestone>> queues = new List<List<AlignedMilestone>>(resources.Count);

				foreach (var resource in resources)
				{
					if (state != null && state.Canceled)
						yield break;

					var queue = new List<AlignedMilestone>();

					foreach (var milestone in ResourceMilestoneUtility.FindMilestones(resource, reference, state))
					{
						// A milestone is dropped when one of its references is a superset of one
						// of the next milestone's references, so the narrower following one stands
						// for that spot. It is also dropped when its first reference intersects an
						// ignored reference.
						var nextMilestone = milestone.NextMilestone;

						//don't add unless the milestone is different from the next one
						if (
							!(nextMilestone != null
							&& milestone.References.Any(left => nextMilestone.References.Any(right => left.CompareToRange(right).IsSuperset)))
							&& !ignoredReferences.Any(x => x.IntersectsWithConversion(milestone.References.First()))
							)
						{
							queue.Add(new AlignedMilestone(milestone, milestone.References.First()));
						}
					}

					queues.Add(queue);
				}

				while (queues.Any(queue => queue.Count > 0))
				{
					if (state != null && state.Canceled)
						yield break;

					var currentReference = queues.Where(queue => queue.Count > 0).SelectMany(queue => queue.First().Milestone.References.ConvertIfNeeded(reference.DataType)).Where(delegate(DataTypeReference dtr) { return dtr != null; }).Min();
					// Min over an empty sequence of references yields null, which happens when no
					// front reference converts; this ends the whole sequence, including references
					// not yet processed.
					if (currentReference == null)
						yield break;

					List<AlignedMilestone> currentResult = new List<AlignedMilestone>(resources.Count);

					foreach (var queue in queues)
					{
						if (state != null && state.Canceled)
							yield break;

						bool addedMilestone = false;

						if (queue.Count != 0)
						{
							// The whole queue is searched, not just its front, and at most one
							// milestone per resource is taken; RemoveAt is harmless because the
							// loop breaks right after.
							for (int i = 0; i < queue.Count; i ++)
							{
								if (queue[i].Milestone.References.ConvertIfNeeded(reference.DataType).Any(dtr => dtr != null && dtr.Intersects(currentReference)))
								{
									currentResult.Add(queue[i]);
									queue.RemoveAt(i);
									addedMilestone = true;
									break;
								}
							}
						}

						// Null holds the resource's slot so indexes stay aligned: with three
						// resources and matches only in the first and third, the row is [m1, null,
						// m3].
						if (!addedMilestone)
							currentResult.Add(null);
					}

					yield return currentResult.AsReadOnly();
				}
			}
		}

		private static IEnumerable<ReadOnlyCollection<AlignedMilestone>> DoAlignMilestonesOld(
			IList<DataTypeReference> listReferences,
			IList<Resource> listResources,
			IWorkState state)
		{
			foreach (var reference in listReferences)
			{
				if (state != null && state.Canceled)
					yield break;

				List<Queue<AlignedMilestone>> listQueues = new List<Queue<AlignedMilestone>>(listResources.Count);

				foreach (var resource in listResources)
				{
					if (state != null && state.Canceled)
						yield break;

					var queue = new Queue<AlignedMilestone>();

					foreach (ResourceMilestone milestone in ResourceMilestoneUtility.FindMilestones(resource, reference, state))
					{
						// Keeps non-Bible milestones, and Bible ones only when their start point
						// has a verse.
						if (!(milestone.References.First() is BibleReference bibleRef) || bibleRef.StartPoint.HasVerse)
							queue.Enqueue(new AlignedMilestone(milestone, milestone.References.First()));
					}

					listQueues.Add(queue);
				}

				while (listQueues.Any(queue => queue.Count > 0))
				{
					if (state != null && state.Canceled)
						yield break;

					//get the DataTypeReference of the next earliest milestone not yet output
					var dtrCurrent = listQueues.Where(queue => queue.Count > 0).SelectMany(queue => queue.Peek().Milestone.References.ConvertIfNeeded(reference.DataType).Where(dtr => dtr != null)).Min();
					// Unlike the other variant, a null minimum only abandons the current reference
					// and moves on to the next one.
					if (dtrCurrent == null)
						break;

					List<AlignedMilestone> listCurrentResult = new List<AlignedMilestone>(listResources.Count);

					foreach (var queue in listQueues)
					{
						if (state != null && state.Canceled)
							yield break;

						bool addedMilestone = false;

						if (queue.Count != 0)
						{
							// Only the queue's front is checked, so each resource's milestones are
							// emitted strictly in the order they were found.
							if (queue.Peek().Milestone.References.ConvertIfNeeded(reference.DataType).Any(dtr => dtr != null && dtr.Intersects(dtrCurrent)))
							{
								listCurrentResult.Add(queue.Dequeue());
								addedMilestone = true;
							}
						}

						if (!addedMilestone)
							listCurrentResult.Add(null);
					}

					yield return listCurrentResult.AsReadOnly();
				}
			}
		}
	}
}
