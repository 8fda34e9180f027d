/*
 * Builds a grid that lines up the same Bible passage across several resources, one row per verse
 * and one column per resource. Create first gives each distinct data type an index. It then walks
 * the search results, finds the milestone at each result's first hit, and expands it to verses.
 * For each verse it finds or inserts a row and stores a preview in that resource's cell.
 * Afterwards it drops rows with no hit cell and drops resource columns with no hits. It widens
 * cell references to the milestones collected in hitMilestones, then returns the rows with a
 * summary. listResourceIds[n] and indexes[n] must describe the same resource.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.SearchEngine;
using Sytato.DataTypes;
using Sytato.DataTypes.Bible;
using Sytato.Utility;
using Sytato.Utility.Logging;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Searching
{
    /// <summary>
    /// Holds an immutable list of <see cref="BibleVerseGridRow"/>
    /// </summary>
    public sealed class BibleVerseGridResults
    {
        /// <summary>
        /// Shared instance with no resources and no rows.
        /// </summary>
        public static readonly BibleVerseGridResults Empty = new BibleVerseGridResults();

        public ReadOnlyCollection<string> ResourceIds
        {
            get { return m_collResourceIds; }
        }

        public ReadOnlyCollection<BibleVerseGridRow> Rows
        {
            get { return m_collRows; }
        }

        /// <summary>
        /// Each result's DocumentId must be found in listResourceIds. A null return, with summary
        /// left null, means the work state was canceled.
        /// </summary>
        public static BibleVerseGridResults Create(IWorkState state, List<string> listResourceIds,
            List<ResourceMilestoneIndex> indexes, IList<SearchResult> listResults, out SearchResultSummary summary)
        {
            summary = null;

            // The first resource is the main column; while every row has a main cell, rows stay
            // sorted by that cell's reference.
            DataType dataTypeMain = indexes.Count == 0 ? null : indexes[0].DataType;
            bool bAllMainRows = true;
            // map each resource index to its data type index
            int[] resourceIndexToDataTypeIndex = new int[indexes.Count];
            List<BibleDataType> listVerseDataTypes = new List<BibleDataType>();
            {
                // For example, resources with data types A, B, A give the mapping [0, 1, 0] and
                // the list [A, B].
                for (int n = 0; n < indexes.Count; ++n)
                {
                    BibleDataType dt = (BibleDataType) indexes[n].DataType;
                    int nIndex = listVerseDataTypes.IndexOf(dt);
                    if (nIndex < 0)
                    {
                        nIndex = listVerseDataTypes.Count;
                        listVerseDataTypes.Add(dt);
                    }
                    resourceIndexToDataTypeIndex[n] = nIndex;
                }
            }

            List<BibleVerseGridRow> rows = new List<BibleVerseGridRow>();
            // One list slot per resource, handed to every new row and read after the rows are
            // final.
            List<BibleReference>[] hitMilestones = new List<BibleReference>[indexes.Count];

            int nArticles = 0;
            int nHitCount = 0;

            string strCurResourceId = null;
            Resource curResource = null;
            int nResourceIndex = -1;
            foreach (SearchResult result in listResults)
            {
                if (state.Canceled)
                    return null;
                string strResourceId = result.DocumentId;
                // The resource lookup is redone only when the document id changes, so consecutive
                // results from one resource reuse it.
                if (strResourceId != strCurResourceId)
                {
                    nResourceIndex = listResourceIds.IndexOf(strResourceId);
                    curResource = indexes[nResourceIndex].Resource;
                    strCurResourceId = strResourceId;
                }
                
                // Only the first hit's offset places the result in a milestone; all hits still
                // feed the preview.
                ResourcePosition posResult = curResource.CreatePositionFromIndexedOffset(result.Hits[0].Offset);
                Verify.IsNotNull(posResult);

                ResourceMilestone milestone = indexes[nResourceIndex].GetMilestoneAtPosition(posResult);
                if (milestone != null)
                {
                    if (milestone.References.Count != 1)
                        Log.Warn("Milestone at position '{0}' in '{1}' has '{2}' references: {3}",
                            result.Hits[0].Offset, strCurResourceId, milestone.References.Count,
                            StringUtility.Join(from r in milestone.References select r.SaveToString(), " "));

                    // When a milestone has several references, only the first is used.
                    BibleReference refMilestone = (BibleReference) milestone.References.First();
                    // A reference whose start has no verse is narrowed to its first verse before
                    // verses are enumerated.
                    if (!refMilestone.StartPoint.HasVerse)
                    {
                        refMilestone = refMilestone.FirstVerse;
                    }
                    foreach (BibleReference refMilestoneVerse in BibleReferenceUtility.EnumerateVerses(refMilestone, refMilestone))
                    {
                        if (state.Canceled)
                            return null;

                        int nRowIndex;
                        bool bFound;
                        // Binary search is only valid while all rows are keyed by the main column.
                        // A nonzero result means the row exists; otherwise nRowIndex is the
                        // insertion point.
                        if (refMilestoneVerse.DataType.Name == dataTypeMain.Name && bAllMainRows)
                        {
                            bFound = ListUtility.BinarySearchForKey(rows, refMilestoneVerse,
                                (BibleVerseGridRow row, BibleReference dtr) =>
                                    row.Cells[0].Reference.CompareTo(dtr),
                                out nRowIndex) != 0;
                        }
                        else
                        {
                            // we have to search the rows
                            nRowIndex = rows.FindIndex(row => row.Cells[nResourceIndex] != null &&
                                                              row.Cells[nResourceIndex].Reference == refMilestoneVerse);
                            // With a single data type every verse matches the main type and
                            // bAllMainRows never turns false. This linear branch therefore only
                            // runs with several types, where nRowIndex is not used for insertion.
                            bFound = nRowIndex >= 0;
                        }

                        if (!bFound)
                        {
                            if (listVerseDataTypes.Count == 1)
                            {
                                // All resources share one versification, so the same verse fills
                                // every column and the row goes at the binary-search position.
                                List<BibleReference> listRow = Enumerable.Repeat<BibleReference>(refMilestoneVerse,
                                    indexes.Count).ToList();
                                rows.Insert(nRowIndex,
                                            new BibleVerseGridRow(listRow, indexes, refMilestone, nResourceIndex,
                                                                  hitMilestones));
                                bFound = true;
                            }
                            else
                            {
                                // we need to create the milestone and its aligned milestones, in the proper ordering
                                BibleReference[] aCellReferences = new BibleReference[indexes.Count];
                                // SimpleAlignReferences returns a single row whose columns follow
                                // listVerseDataTypes; resourceIndexToDataTypeIndex copies each
                                // into the matching resource column.
                                foreach (BibleReference[] alignedRow in SimpleAlignReferences(listVerseDataTypes, refMilestoneVerse))
                                {
                                    indexes.ForEach((mi, nResource) =>
                                        aCellReferences[nResource] = alignedRow[resourceIndexToDataTypeIndex[nResource]]);
                                    // if the main resource has no cell in this row, then not all rows are main rows
                                    if (bAllMainRows && aCellReferences[0] == null)
                                        bAllMainRows = false;

                                    int nInsertIndex;
                                    // Rows without a main cell cannot use the sorted order, so a
                                    // linear search is used. The new row is always inserted, with
                                    // the search's return value added to the position.
                                    int nOldFoundInsertLocation = aCellReferences[0] == null ? ListUtility.LinearSearchForKey(rows,
                                        aCellReferences, CompareRows, out nInsertIndex) : ListUtility.BinarySearchForKey(rows,
                                        aCellReferences, CompareRows, out nInsertIndex);
                                    // okay, the insert location does not have the *exact* row, but put it here
                                    nInsertIndex += nOldFoundInsertLocation;
                                    BibleVerseGridRow row = new BibleVerseGridRow(aCellReferences, indexes, refMilestone,
                                        nResourceIndex, hitMilestones);
                                    rows.Insert(nInsertIndex, row);
                                    if (!bFound)
                                    {
                                        // Only the row whose cell in the hit's resource column
                                        // holds this exact verse receives the preview.
                                        if (row.Cells[nResourceIndex].Reference == refMilestoneVerse)
                                        {
                                            nRowIndex = nInsertIndex;
                                            bFound = true;
                                        }
                                    }
                                }
                            }
                        }

                        if (bFound)
                        {
                            {
                                // The preview runs from the section's first offset to its last one
                                // inclusive; for example, offset 100 with length 50 gives 100 to
                                // 149.
                                ReadOnlyCollection<PreviewSegment> preview = ResourceSearcherUtility.CreatePreviewFromHits(
                                    result.SectionOffset,
                                    result.SectionOffset + result.SectionLength - 1,
                                    Int32.MaxValue, // will not try to snap a preview to a non-existent end of section
                                    result.Hits);
                                // The row returned by SetCellPreview is stored back in place.
                                rows[nRowIndex] = rows[nRowIndex].SetCellPreview(nResourceIndex, preview);
                            }
                        }
                    }

                    // count the hits, whether or not we were able to place them in a cell
                    nArticles++;
                    nHitCount += result.HitCount;
                }
                else
                {
                    // Results without a milestone are logged and not counted in the summary.
                    Log.Warn("Could not load milestone for position {0}", posResult.SaveToString());
                }
            }

            // Walks backwards so RemoveAt does not shift rows not yet visited; rows added only for
            // alignment have no hit and are dropped.
            for (int n = rows.Count - 1; n >= 0; --n)
            {
                if (!rows[n].Cells.Any(cell => cell.Kind == BibleVerseGridCellKind.Hit))
                    rows.RemoveAt(n);
            }

            //calculate which resources are empty
            //if any are empty, remove the columns for those resources because they are empty
            //so do not draw their columns
            List<bool> listRemovedColumns = new List<bool>(listResourceIds.Count);
            // For example, three resources with hits only in the first and third give [false,
            // true, false] and one empty column.
            int emptyColumns = 0;
            {
                for (int nResource = 0; nResource < listResourceIds.Count; ++nResource)
                {
                    bool resourceContainsHits = rows.Any(r => r.Cells[nResource].Kind == BibleVerseGridCellKind.Hit);
                    listRemovedColumns.Add(!resourceContainsHits);
                    emptyColumns += resourceContainsHits ? 0 : 1;
                }
            }

            if (emptyColumns > 0)
            {
                //have to remove the columns in all the rows
                for (int nRow = 0; nRow < rows.Count; ++nRow)
                {
                    rows[nRow] = rows[nRow].RemoveColumns(emptyColumns, listRemovedColumns);
                }
                //run back through the removelist and remove entries for resources we have already removed
                listResourceIds = Enumerable.Range(0, listResourceIds.Count).Where(n => !listRemovedColumns[n])
                    .Select(n => listResourceIds[n]).ToList();
            }

            // Column index in the compacted rows, advanced only for kept resources. If resource 1
            // was removed, resource 2's milestones update column 1.
            int nMainFilterResultIndex = 0;
            for (int i = 0; i < hitMilestones.Length; i++)
            {
                if (!listRemovedColumns[i])
                {
                    List<BibleReference> listMilestones = hitMilestones[i];
                    foreach (BibleReference refMilestone in listMilestones.EmptyIfNull())
                    {
                        for (int nRow = 0; nRow < rows.Count; ++nRow)
                        {
                            BibleReference refCur = rows[nRow].Cells[nMainFilterResultIndex].Reference;
                            // A cell whose reference lies strictly inside a recorded milestone is
                            // widened to that whole milestone.
                            if (refCur != null && refCur.CompareToRange(refMilestone).IsStrictSubset)
                            {
                                rows[nRow] = rows[nRow].SetCellReference(nMainFilterResultIndex, refMilestone);
                            }
                        }
                    }
                    ++nMainFilterResultIndex;
                }
            }

            // The whole grid counts as one result, and the resource count covers only the columns
            // that remain.
            summary = new SearchResultSummary(1, nArticles, nHitCount, listResourceIds.Count);
            rows.TrimExcess();
            return new BibleVerseGridResults(listResourceIds, rows);
        }

        private static readonly Logger Log = LogManager.GetLogger("BibleVerseGrid");

        /// <summary>
        /// Splits a given reference into a number of rows corresponding to a list of
        /// data type proportions. The nth element of rows is the same data type as the
        /// nth element of seqDataTypes
        /// </summary>
        public static BibleReference[][] SimpleAlignReferences(IEnumerable<BibleDataType> seqDataTypes,
                                                               BibleReference input)
        {
            BibleDataType[] aDataTypes = seqDataTypes.ToArray();
            BibleReference[] row = new BibleReference[aDataTypes.Length];
            // Column of the input's own data type; every other column is filled by converting from
            // it.
            int nDataTypeIndex = aDataTypes.FindIndex(dt => dt.Name == input.DataType.Name);
            for (int i = 0; i < row.Length; ++i)
            {
                if (i == nDataTypeIndex)
                {
                    row[i] = input;
                }
                else
                {
                    BibleReference refConverted =
                        (BibleReference) aDataTypes[nDataTypeIndex].ConvertReferencesTo(aDataTypes[i], new DataTypeReference[] { input }).FirstOrDefault();
                    if (refConverted != null)
                        row[i] = BibleReferenceUtility.EnumerateVerses(refConverted, refConverted).First();
                }
            }

            return new[] { row };
        }

        /// <summary>
        /// Orders a row against a candidate row at the first column where both have a reference. If
        /// they share none, the one whose first filled column comes earlier sorts first: for
        /// example, a row starting at column 2 against a key starting at column 0 compares as
        /// greater.
        /// </summary>
        private static int CompareRows(BibleVerseGridRow row, BibleReference[] aCellReferences)
        {
            for (int i = 0; i < aCellReferences.Length; ++i)
            {
                BibleReference refCell = row.Cells[i].Reference;
                BibleReference refToCompare = aCellReferences[i];
                if (!ReferenceEquals(refCell, null) && !ReferenceEquals(refToCompare, null))
                    return refCell.CompareTo(refToCompare);
            }
            // tie-break on whoever has the most existing cells
            int nExisting = row.Cells.FindIndex(cell => cell.Reference != null);
            int nToCompare = Array.FindIndex(aCellReferences, r => r != null);
            return nExisting.CompareTo(nToCompare);
        }

        #region private helpers
        /// <summary>
        /// Exposes both lists read-only.
        /// </summary>
        private BibleVerseGridResults(IList<string> collResourceIds, IList<BibleVerseGridRow> collRows)
        {
            m_collResourceIds = collResourceIds.AsReadOnly();
            m_collRows = collRows.AsReadOnly();
        }

        private BibleVerseGridResults()
        {
            m_collResourceIds = new List<string>().AsReadOnly();
            m_collRows = new List<BibleVerseGridRow>().AsReadOnly();
        }

        private readonly ReadOnlyCollection<string> m_collResourceIds;
        private readonly ReadOnlyCollection<BibleVerseGridRow> m_collRows;
        #endregion
    }
}
