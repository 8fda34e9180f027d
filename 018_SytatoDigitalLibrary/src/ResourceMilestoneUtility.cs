using System;
using System.Collections.Generic;
using System.Linq;
using Sytato.DataTypes;
using Sytato.Utility;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// Contains extension methods related to <see cref="ResourceMilestone"/>.
	/// </summary>
	public static class ResourceMilestoneUtility
	{
		/// <summary>
		/// Finds <see cref="ResourceMilestone"/> in <paramref name="resource"/> for <paramref name="reference"/>.
		/// </summary>
		/// <param name="resource">The resource to look for references in.</param>
		/// <param name="reference">The reference to find milestones for.</param>
		/// <param name="state">The state to use to indicate that searching should be canceled.</param>
		/// <returns>The milestones found, or an empty sequence.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="resource"/> is null.</exception>
		/// <exception cref="ArgumentNullException"><paramref name="reference" /> is null.</exception>
		public static IEnumerable<ResourceMilestone> FindMilestones(Resource resource, DataTypeReference reference, IWorkState state)
		{
			if (resource == null)
				throw new ArgumentNullException("resource");

			if (reference == null)
				throw new ArgumentNullException("reference");

			// note: some elements may have more than one index for the same type, so use the first one that has matches
			foreach (var index in GetCompatibleIndexesForDataType(resource, reference.DataType))
			{
				var milestones = DoFindMilestones(reference, index, state);
				// An index that converts the type but yields nothing must not hide a later index
				// that has matches, so only a non-empty result stops the search.
				if (!EnumerableUtility.IsNullOrEmpty(milestones))
					return milestones;
			}

			// If no compatible index matches, callers get an empty sequence, never null.
			return Enumerable.Empty<ResourceMilestone>();
		}

		/// <summary>
		/// Lazy iterator: nothing is queried until enumerated, and cancellation through the work
		/// state ends enumeration early instead of throwing.
		/// </summary>
		private static IEnumerable<ResourceMilestone> DoFindMilestones(DataTypeReference reference, ResourceMilestoneIndex index, IWorkState state)
		{
			// query the references

			foreach (var referenceRange in DataTypeUtility.ConvertIfNeeded(index.DataType, new[] { reference }).UntilCanceled(state))
			{
				// query database for elements with references within the range
				var elements = index.FindMilestones(new ResourceMilestoneQuery(referenceRange));

				// iterate over the elements' internal references and return enumerator for each that is within the range
				foreach (var element in elements.UntilCanceled(state))
				{
					// return all milestones in the element's range, but don't return them as a range because they are not contiguous
					ResourceMilestone cur = element.Range.First;
					// Walks from First to Last by NextMilestone, yielding every milestone in the
					// element's range; Last is yielded after the loop so a single-milestone range
					// (First equal to Last) still yields once.
					while (cur != element.Range.Last)
					{
						yield return cur;

						cur = cur.NextMilestone;
					}

					// returning the last is left to the end
					yield return cur;
				}
			}
		}

		/// <summary>
		/// An index is compatible when its data type matches exactly or can convert references to
		/// the requested type; indexes without a data type are skipped.
		/// </summary>
		private static IEnumerable<ResourceMilestoneIndex> GetCompatibleIndexesForDataType(Resource resource, DataType dtTo)
		{
			if (dtTo == null)
				throw new ArgumentNullException("dtTo");

			var indexes = from i in resource.MilestoneIndexes
			              where i.DataType != null && (i.DataType == dtTo || i.DataType.CanConvertReferencesTo(dtTo))
			              select i;

			return indexes;
		}
	}
}
