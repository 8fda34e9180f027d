/*
 * Builds one immutable row of a Bible verse grid, with one cell per resource column, anchored on
 * the milestone reference of a search result. The constructor decides for each column whether the
 * cell has a milestone. That milestone is either the result's own or the nearest one found in that
 * column's milestone index, and range milestones are recorded into an array shared with the
 * caller. Rows never change after creation: the preview, reference and column-removal methods copy
 * the cells and return a new row with the same row reference.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.DataTypes;
using Sytato.DataTypes.Bible;
using Sytato.SearchEngine;
using Sytato.Utility;
using Sytato.Utility.Logging;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Searching
{
    public sealed class BibleVerseGridRow
    {
        /// <summary>
        /// references, indexes and aRangeMilestones are indexed by column and must each cover every
        /// column of references, and a null reference leaves its cell without a milestone.
        /// aRangeMilestones belongs to the caller and is filled across rows, one deduplicated list
        /// per column, created on first use.
        /// </summary>
        internal BibleVerseGridRow(IList<BibleReference> references, IList<ResourceMilestoneIndex> indexes,
            BibleReference refCellMilestone, int nCellMilestoneIndex, List<BibleReference>[] aRangeMilestones)
        {
            m_reference = refCellMilestone;

            BibleVerseGridCell[] aCells = new BibleVerseGridCell[references.Count];

            for (int i = 0; i < aCells.Length; i++)
            {
                bool bHasMilestone = false;

                BibleReference refOriginal = references[i];

                // if this cell intersects the first query reference (hence possibly not actually in the results)...
                if (refOriginal != null)
                {
                    BibleReference refMilestone = null;

                    // ...and this it the cell with the result...
                    if (i == nCellMilestoneIndex)
                    {
                        // ...just use the result specified
                        refMilestone = refCellMilestone;
                    }
                    // ...otherwise, we need to know the nearest milestone for this cell
                    else
                    {
                        // For any other column, that column's own index is asked for at most one
                        // milestone near its original reference.
                        ResourceMilestoneQuery query = new ResourceMilestoneQuery(refOriginal)
                        {
                            MaxResults = 1
                        };

                        ResourceMilestoneRange result = indexes[i].FindMilestones(query)
                            .Select(x => x.Range).FirstOrDefault();

                        // if there's a nearby milestone to use...
                        if (result != null)
                        {
                            // A one-result query can still return a range spanning two milestones;
                            // that case is logged, and the first reference of its first milestone
                            // is used.
                            if (result.First != result.Last)
                            {
                                if (Log.IsWarnEnabled)
                                {
                                    Log.Warn("{0} returned a milestone range ({1}-{2}) when querying for {3}.",
                                        result.Resource.ResourceId, result.First, result.Last,
                                        refOriginal.SaveToString());
                                }
                            }
                            refMilestone = (BibleReference) result.First.References.First();
                        }
                    }

                    // ...and the cell gets a milestone only if it's the cell with an actual search result (or if
                    // it's the cell with the result's user selected milestone); 'refMilestone' is just a
                    // convenient location to store their milestones (for hyperlinks, further range querying, etc.)
                    if (refMilestone != null)
                    {
                        bHasMilestone = true;
                        if (refMilestone.IsRange)
                        {
                            // Only range milestones are collected, and a range equal to one
                            // already stored for this column is not added again.
                            aRangeMilestones[i] = aRangeMilestones[i] ?? new List<BibleReference>();
                            if (!aRangeMilestones[i].Contains(refMilestone))
                            {
                                aRangeMilestones[i].Add(refMilestone);
                            }
                        }
                    }
                }

                // The cell keeps the original reference, not the milestone; the milestone only
                // sets the flag and feeds the range list.
                aCells[i] = new BibleVerseGridCell(refOriginal, bHasMilestone);
            } // for every cell

            m_collCells = ListUtility.AsReadOnly(aCells);
        } // ctor()

        internal BibleVerseGridRow SetCellPreview(int nIndex, IEnumerable<PreviewSegment> seqPreview)
        {
            // Copies the cell array so this row stays unchanged; the new row holds the same other
            // cells and the same row reference.
            BibleVerseGridCell[] aCells = m_collCells.ToArray();
            aCells[nIndex] = aCells[nIndex].SetPreview(ListUtility.AsReadOnly(seqPreview.ToArray()));
            return new BibleVerseGridRow(ListUtility.AsReadOnly(aCells), m_reference);
        }

        internal BibleVerseGridRow SetCellReference(int nIndex, BibleReference reference)
        {
            BibleVerseGridCell[] aCells = m_collCells.ToArray();
            aCells[nIndex] = aCells[nIndex].SetReference(reference);
            return new BibleVerseGridRow(ListUtility.AsReadOnly(aCells), m_reference);
        }

        internal BibleVerseGridRow RemoveColumns(int nRemovedColumns, IList<bool> listRemove)
        {
            // nRemovedColumns only sizes the new list and should equal the number of true flags,
            // one flag per column. Example: four cells with flags false, true, false, true and
            // nRemovedColumns 2 keep cells 0 and 2.
            var cells = new List<BibleVerseGridCell>(m_collCells.Count - nRemovedColumns);
            for (int i = 0; i < m_collCells.Count; ++i)
            {
                if (!listRemove[i]) cells.Add(m_collCells[i]);
            }
            return new BibleVerseGridRow(ListUtility.AsReadOnly(cells.ToArray()), m_reference);
        }

        /// <summary>
        /// Used by the copy methods to wrap a ready cell collection without repeating the milestone
        /// lookups.
        /// </summary>
        private BibleVerseGridRow(ReadOnlyCollection<BibleVerseGridCell> collCells, BibleReference reference)
        {
            m_collCells = collCells;
            m_reference = reference;
        }

        public ReadOnlyCollection<BibleVerseGridCell> Cells { get { return m_collCells; } }
        public BibleReference Reference { get { return m_reference; } }

        private readonly ReadOnlyCollection<BibleVerseGridCell> m_collCells;
        private readonly BibleReference m_reference;

        private static readonly Logger Log = LogManager.GetLogger("BibleVerseGrid");
    } // class BibleVerseGridRow
} // namespace Sytato.DigitalLibrary.Searching
