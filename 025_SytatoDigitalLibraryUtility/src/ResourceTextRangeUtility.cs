/*
 * Extension helpers for ResourceTextRange. They test for null or empty, cut a range down to a
 * number of units counted from its start, and collect milestone ranges from the range's resource.
 * RemoveAfterWordBoundary builds on RemoveAfter, compares the result with the input to tell
 * whether anything was cut, and only then widens the end.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using Sytato.DigitalLibrary.Views;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Utility
{
    public static class ResourceTextRangeUtility
    {
        public static bool IsNullOrEmpty(this ResourceTextRange tr)
        {
            return tr == null || tr.IsEmpty;
        }

        public static ResourceTextRange RemoveAfter(this ResourceTextRange trSource, ResourceTextUnit unit, int nUnitCount)
        {
            if (trSource.IsEmpty)
                return trSource;

            // Moving the start by nUnitCount units gives a range whose End marks the cut point; if
            // the source already ends there or earlier, it is returned unchanged.
            ResourceTextRange trBeyond = trSource.Start.Move(unit, nUnitCount);
            if (trSource.End.CompareTo(trBeyond.End) <= 0)
                return trSource;

            // Joining the original start to the moved end gives the shortened range.
            return trSource.Start.Union(trBeyond.End);
        }

        public static ResourceTextRange RemoveAfterWordBoundary(this ResourceTextRange trSource, ResourceTextUnit unit, int nUnitCount)
        {
            bool bTrimmed;
            return trSource.RemoveAfterWordBoundary(unit, nUnitCount, out bTrimmed);
        }

        public static ResourceTextRange RemoveAfterWordBoundary(this ResourceTextRange trSource, ResourceTextUnit unit, int nUnitCount, out bool bTrimmed)
        {
            bTrimmed = false;
            if (!trSource.IsEmpty)
            {
                ResourceTextRange trTrimmed = trSource.RemoveAfter(unit, nUnitCount);
                // bTrimmed is true only when RemoveAfter returned a different range, and only then
                // is the result widened with Expand by Word.
                if (bTrimmed = (trSource != trTrimmed))
                    trSource = trTrimmed.Expand(ResourceTextUnit.Word);
            }

            return trSource;
        }

        public static ReadOnlyCollection<ResourceMilestoneRange> GetMilestones(this ResourceTextRange tr)
        {
            // Indexes that report no milestones for the range give null and are dropped.
            return tr.Resource.MilestoneIndexes.Select(index => index.GetMilestonesInTextRange(tr)).WhereNotNull().ToList().AsReadOnly();
        }
    }
}
