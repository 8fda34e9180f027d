/*
 * Turns the page milestones of a resource into a flat list of units, then merges each section's
 * units into page references and page ranges. The constructor queries the resource's page index
 * once per input reference and numbers each page reference it finds by its position, so a unit's
 * Index is its slot in m_listUnits. GenerateUniqueSessionReferenceRanges slices that list at the
 * first unit of each given section and sorts each slice. MergeAndConvert then folds consecutive
 * pages into ranges through MakeReferenceRange. Cancelling the constructor clears the unit list,
 * after which Units is null and no ranges are produced.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sytato.DataTypes;
using Sytato.DigitalLibrary.Documents.ReadingPlan;
using System.Collections.ObjectModel;

namespace Sytato.DigitalLibrary.Utility.ReadingPlan
{
    public class OrganizedPageNumberBlock : OrganizedBlock
    {
        private readonly ReadOnlyCollection<Unit> m_listUnitsReadOnly;
        private readonly Resource m_resource;
        private readonly DataType m_dataType;
        /// <summary>
        /// Not readonly because Nullify clears it on cancellation, and the null check in
        /// GenerateUniqueSessionReferenceRanges relies on that.
        /// </summary>
        private List<DataTypeReferenceUnit> m_listUnits = null;

        /// <summary>
        /// Threading units (Chapter, Page, Etc) aggregated or otherwise based on the universe of DataTypeReference instances.
        /// </summary>
        public OrganizedPageNumberBlock(Resource resource, IEnumerable<DataTypeReference> listReferences, Sytato.Utility.Threading.IWorkState workState)
        {
            if (resource == null) throw new ArgumentNullException("resource");

            if (listReferences == null) throw new ArgumentNullException("listReferences");

            m_resource = resource;

            // Without a page-kind index no unit can be found, so construction fails here with an
            // ArgumentException.
            ResourceMilestoneIndex milestoneIndex = IndexForResource(resource);
            if (milestoneIndex == null)
                throw new ArgumentException("There are no milestone indexes with a versified DataType for the resource: " + resource.ResourceId);

            m_dataType = milestoneIndex.DataType;


            m_listUnits = new List<DataTypeReferenceUnit>();

            foreach (DataTypeReference reference in listReferences)
            {
                foreach (ResourceMilestoneQueryResult resultMilestone in milestoneIndex.FindMilestones(new ResourceMilestoneQuery(reference)))
                {
                    foreach (ResourceMilestone milestone in resultMilestone.Range)
                    {
                        foreach (DataTypeReference reference2 in milestone.References)
                        {
                            // The running count becomes the new unit's index, so indices stay 0,
                            // 1, 2 and so on in insertion order, matching the positions
                            // GetUnitReferences reads. Every unit gets an empty parent list. A
                            // page found twice is kept as two units.
                            m_listUnits.Add(new DataTypeReferenceUnit(m_listUnits.Count, reference2, new List<DataTypeReference>()));
                        }
                    }
                    // Cancellation is checked once per query result, after all its milestones are
                    // added. Returning here leaves the read-only unit view unassigned.
                    if (workState.Canceled)
                    {
                        Nullify();
                        return;
                    }
                }
            }

            m_listUnitsReadOnly = m_listUnits.Cast<Unit>().ToList().AsReadOnly();

        }


        public override ReadOnlyCollection<Unit> Units
        {
            get { return m_listUnitsReadOnly; }
        }

        /// <summary>
        /// Returns the first page-kind milestone index whose data type name appears in
        /// PageNumberVisualFilter.PageDataTypes, or null when none matches.
        /// </summary>
        public static ResourceMilestoneIndex IndexForResource(Resource resource)
        {
            if (resource == null)
                throw new ArgumentNullException("resource");

            return resource.MilestoneIndexes.Where(index => (index.Kind == ResourceMilestoneIndexKind.Page && PageNumberVisualFilter.PageDataTypes.Any(dt => dt == index.DataType.Name)))
                .FirstOrDefault();
        }

        /// <summary>
        /// Each section covers the units from its FirstUnit.Index up to the next section's
        /// FirstUnit.Index, and the last section runs to the end of the list. For example, sections
        /// starting at units 0 and 4 over 10 units take the slices [0,4) and [4,10). A section
        /// whose slice yields no references is dropped. The loop stops early on cancellation and
        /// returns only what was built so far.
        /// </summary>
        protected override ReadOnlyCollection<ReadOnlyCollection<ResourceReference>> GenerateUniqueSessionReferenceRanges(IList<Section> sections, Sytato.Utility.Threading.IWorkState workState)
        {
            List<ReadOnlyCollection<ResourceReference>> listReferenceRangeLists = new List<ReadOnlyCollection<ResourceReference>>();

            // After cancellation, or when no page was found, there is nothing to slice.
            if (m_listUnits == null || m_listUnits.Count == 0)
                return listReferenceRangeLists.AsReadOnly();

            for (int i = 0; !workState.Canceled && i < sections.Count; ++i)
            {
                int nStartIndex = sections[i].FirstUnit.Index;
                int nEndIndex = (i + 1 < sections.Count) ? sections[i + 1].FirstUnit.Index : m_listUnits.Count;

                // Sort and Merge Unit References and Convert to a ResourceReference IEnumerable


                ReadOnlyCollection<ResourceReference> listReferenceRanges = MergeAndConvert(DataTypeUtility.Sort(GetUnitReferences(nStartIndex, nEndIndex))).ToList().AsReadOnly();

                if (listReferenceRanges.Count > 0)
                    listReferenceRangeLists.Add(listReferenceRanges);

            }

            return listReferenceRangeLists.AsReadOnly();
        }

        /// <summary>
        /// Merges a sorted run of page references into single references and ranges. It yields
        /// nothing when the sequence is empty or the index's data type is not a
        /// NumericHierarchyDataTypeBase. nhrEnd holds the last reference seen and nhrStart the
        /// start of an open range. A reference that cannot join the previous one flushes what is
        /// pending. For single-level pages 1, 2, 3, 7 the output is the range 1 to 3, followed by
        /// page 7.
        /// </summary>
        private IEnumerable<ResourceReference> MergeAndConvert(IEnumerable<DataTypeReference> seqReferences)
        {
            if (seqReferences != null && seqReferences.FirstOrDefault() != null && m_dataType is NumericHierarchyDataTypeBase)
            {
                NumericHierarchyReference nhrStart = null;
                NumericHierarchyReference nhrEnd = null;
                NumericHierarchyReference nhr;

                foreach (DataTypeReference reference in seqReferences)
                {
                    nhr = (NumericHierarchyReference)reference;

                    // A reference that compares equal to the previous one is skipped, so repeated
                    // pages do not break a run.
                    if (nhr == nhrEnd)
                        continue;

                    bool bCanJoin = false;

                    // Only two points with the same number of levels can join, so a range
                    // reference never joins.
                    if (nhrEnd != null && nhr is NumericHierarchyReferencePoint && nhrEnd is NumericHierarchyReferencePoint)
                    {
                        NumericHierarchyReferencePoint nhrpEnd = (NumericHierarchyReferencePoint)nhrEnd;
                        NumericHierarchyReferencePoint nhrpCur = (NumericHierarchyReferencePoint)nhr;

                        if (nhrpEnd.Values.Count == nhrpCur.Values.Count)
                        {
                            bCanJoin = true;
                            bool bMismatch = false;
                            for (int v = 0; v < nhrpEnd.Values.Count; ++v)
                            {
                                int nEndValue = nhrpEnd.Values[v];
                                int nCurrentValue = nhrpCur.Values[v];

                                // At a differing level the pair can still join when the current
                                // value is one more than the end value at the first difference, or
                                // two more at any difference. Any other difference ends the run.
                                // With end [3,4] and current [3,5] the pair joins; with current
                                // [3,7] it does not.
                                if (nEndValue != nCurrentValue)
                                {
                                    if (!bMismatch && nEndValue + 1 == nCurrentValue
                                        || nEndValue + 2 == nCurrentValue)
                                    {
                                        bMismatch = true;
                                    }
                                    else
                                    {
                                        bCanJoin = false;
                                        break;
                                    }
                                }
                            }

                            // The first joinable pair opens the range at the earlier reference.
                            if (bCanJoin && nhrStart == null)
                                nhrStart = nhrEnd;
                        }
                    }

                    // If the references are not equal (NOT) a match
                    if (nhrEnd != null && !bCanJoin)
                    {
                        // Emits what was pending before the current reference: a single page if no
                        // range was open, otherwise the range from nhrStart to nhrEnd.
                        yield return (nhrStart == null) ? new DataTypeResourceReference(m_resource, nhrEnd) : MakeReferenceRange(nhrStart, nhrEnd);
                        nhrStart = null;
                    }

                    nhrEnd = nhr;
                }

                // Flushes the final pending page or range once the loop ends.
                yield return (nhrStart == null) ? new DataTypeResourceReference(m_resource, nhrEnd) : MakeReferenceRange(nhrStart, nhrEnd);
            }
        }

        /// <summary>
        /// Lazily yields the references of units in [nStartIndex, nEndIndex); the end index is
        /// exclusive.
        /// </summary>
        private IEnumerable<DataTypeReference> GetUnitReferences(int nStartIndex, int nEndIndex)
        {
            for (int u = nStartIndex; u < nEndIndex; ++u)
                yield return m_listUnits[u].Reference;

        }

        private void Nullify()
        {
            m_listUnits = null;
        }

        /// <summary>
        /// The pages from the start point to the end point as one reference of the resource.
        /// </summary>
        private DataTypeResourceReference MakeReferenceRange(NumericHierarchyReference nhrStart, NumericHierarchyReference nhrEnd)
        {
            // Both ends are cast to points, and the range is created by the start reference's data
            // type.
            return new DataTypeResourceReference(m_resource, nhrStart.DataType.CreateReferenceRange((NumericHierarchyReferencePoint) nhrStart, (NumericHierarchyReferencePoint) nhrEnd));
        }



    }
}
