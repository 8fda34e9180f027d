/*
 * Extension helpers for text ranges: a null-or-empty test, cutting a range down to a set number of
 * units from its start (optionally widened to whole words, with a flag saying whether a cut
 * happened), and gathering milestones. The word-boundary variant builds on RemoveAfter.
 */
using Sytato.Utility;
using System.Collections.ObjectModel;
using System.Linq;

namespace Sytato.DigitalLibrary.Resources
{
    public static class ResourceTextRangeUtility
    {
        public static bool IsNullOrEmpty(this ResourceTextRange tr)
        {
            return tr == null || tr.IsEmpty;
        }

        public static ResourceTextRange RemoveAfter(
            this ResourceTextRange trSource, ResourceTextUnit unit, int nUnitCount)
        {
            // Move shifts the start by nUnitCount units to form the pivot. If the source already
            // ends at or before the pivot's end, the source itself comes back; otherwise the
            // result runs from the source start to the pivot end.
            if (trSource.IsEmpty) return trSource;
            var trPivot = trSource.Start.Move(unit, nUnitCount);
            return trSource.End.CompareTo(trPivot.End) <= 0 ? trSource :
                trSource.Start.Union(trPivot.End);
        }

        public static ResourceTextRange RemoveAfterWordBoundary(
            this ResourceTextRange trSource, ResourceTextUnit unit, int nUnitCount)
        {
            bool bTrimmed;
            return RemoveAfterWordBoundary(trSource, unit, nUnitCount, out bTrimmed);
        }

        public static ResourceTextRange RemoveAfterWordBoundary(
            this ResourceTextRange trSource, ResourceTextUnit unit, int nUnitCount, out bool bTrimmed)
        {
            bTrimmed = false;
            if (!trSource.IsEmpty)
            {
                var trUnits = RemoveAfter(trSource, unit, nUnitCount);
                // RemoveAfter hands back trSource itself when nothing is cut, so a difference
                // means the range was shortened.
                bTrimmed = trSource != trUnits;
                if (bTrimmed)
                {
                    // Widening to word units keeps a cut from ending partway through a word.
                    trSource = trUnits.Expand(ResourceTextUnit.Word);
                }
            }
            return trSource;
        }

        public static ReadOnlyCollection<ResourceMilestoneRange> GetMilestones(this ResourceTextRange tr)
        {
            // Each milestone index of the range's resource is queried, and indexes that return
            // null are dropped.
            var milestones = tr.Resource.MilestoneIndexes
                .Select(index => index.GetMilestonesInTextRange(tr))
                .WhereNotNull()
                .ToList();
            return milestones.AsReadOnly();
        }
    }
}
