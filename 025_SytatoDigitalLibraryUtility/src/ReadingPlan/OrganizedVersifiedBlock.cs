/*
 * Builds a section hierarchy and a list of reading units from a versified resource's reference
 * milestones, then merges each section's units into resource references. The constructor walks the
 * milestone references in order and settles each one's role only when the next one arrives. If the
 * next reference intersects it and is deeper or lies inside it, the reference becomes a section;
 * otherwise it becomes a unit, while a stack tracks the enclosing sections. A second pass turns
 * each SectionHelper into a Section with its first unit, priority and Next link. A third pass
 * attaches every unit to its enclosing sections. GenerateUniqueSessionReferenceRanges later slices
 * the units by section and lets the data type merge them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using Sytato.DataTypes;
using Sytato.DigitalLibrary.Documents.ReadingPlan;

namespace Sytato.DigitalLibrary.Utility.ReadingPlan
{
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    public class OrganizedVersifiedBlock : OrganizedBlock
    {
        private static readonly Sytato.Utility.Logging.Logger Log = Sytato.Utility.Logging.LogManager.GetLogger("OrganizedVersifiedBlock");

        /// <summary>
        /// Not readonly because Nullify clears it on cancellation.
        /// </summary>
        private List<DataTypeReferenceUnit> m_listUnits = null;


        /// <summary>
        /// Sections in the order their references were met; the Next links and the second pass
        /// follow this order.
        /// </summary>
        private readonly List<SectionHelper> m_listSections = null;
        private readonly ReadOnlyCollection<Unit> m_listUnitsReadOnly;
        /// <summary>
        /// Maps each reference classified as a unit to its unit. Together with m_dictRefToSection
        /// it is used to reject duplicate references.
        /// </summary>
        private readonly Dictionary<DataTypeReference, Unit> m_dictRefToUnit = null;
        /// <summary>
        /// Maps a section reference to its helper. It is used to follow nested sections down to a
        /// unit and to attach parent sections to units.
        /// </summary>
        private readonly Dictionary<DataTypeReference, SectionHelper> m_dictRefToSection;
        private readonly Resource m_resource;
        private readonly DataType m_dataType;
        
        
        /// <summary>
        /// Threading units (Chapter, Page, Etc) aggregated or otherwise based on the universe of DataTypeReference instances.
        /// </summary>
        public OrganizedVersifiedBlock(Resource resource, IEnumerable<DataTypeReference> listReferences, VersifiedResourceManager versifiedResourceManager, Sytato.Utility.Threading.IWorkState workState) 
        {
            if (resource == null) throw new ArgumentNullException("resource");

            if (listReferences == null) throw new ArgumentNullException("listReferences");

            m_resource = resource;

            // The index must be of reference kind and versified, have reference supersets, and be
            // reported as versified for this resource by the manager; otherwise construction
            // fails.
            ResourceMilestoneIndex milestoneIndex = IndexForResource(resource, versifiedResourceManager);
            if (milestoneIndex == null)
                throw new ArgumentException("There are no milestone indexes with a versified DataType for the resource: " + resource.ResourceId);

            m_dataType = milestoneIndex.DataType;


            // Deepest section nesting seen so far, later used to turn nesting depth into Priority.
            int nMaxSectionLevel = 0;
            m_listUnits = new List<DataTypeReferenceUnit>();
            m_listSections = new List<SectionHelper>();
            m_dictRefToUnit = new Dictionary<DataTypeReference, Unit>();
            m_dictRefToSection = new Dictionary<DataTypeReference, SectionHelper>();


            // Enclosing sections of the reference being processed, with the innermost on top.
            Stack<DataTypeReference> stackSectionParents = new Stack<DataTypeReference>();
            // The previous reference, whose role as section or unit is only settled once the
            // following reference is seen.
            NumericHierarchyReference nhrLast = null;
            
            foreach (DataTypeReference reference in listReferences)
            {
                foreach (ResourceMilestoneQueryResult resultMilestone in milestoneIndex.FindMilestones(new ResourceMilestoneQuery(reference)))
                {
                    foreach (ResourceMilestone milestone in resultMilestone.Range)
                    {
                        foreach (DataTypeReference reference2 in milestone.References)
                        {
                            // Only numeric hierarchy references are considered; others are passed
                            // over without a warning.
                            if (reference2 is NumericHierarchyReference)
                            {
                                NumericHierarchyReference nhrCur = (NumericHierarchyReference)reference2;

                                // A reference already classified, or equal to the previous one, is
                                // logged and skipped, so it never becomes a second unit or
                                // section.
                                if (this.m_dictRefToSection.ContainsKey(reference2)
                                    || this.m_dictRefToUnit.ContainsKey(reference2)
                                    || nhrCur == nhrLast)
                                {
                                    Log.Warn("Duplicate reference: {0}, resource: {1}", nhrCur.SaveToString(), resource.ResourceId);
                                    continue;
                                }

                                // The previous reference can only become a section if there is
                                // one, and not when the current reference has already left the
                                // innermost open section.
                                bool bNewSection = nhrLast != null;

                                if (stackSectionParents.Count > 0 && !nhrCur.Intersects(stackSectionParents.Peek()))
                                    bNewSection = false;

                                // The previous reference becomes a section when the current one
                                // intersects it and either has more levels at its start than the
                                // previous one has at its end, or has both ends inside it. For
                                // example, if chapter [2] is followed by an intersecting verse
                                // [2,1], then [2] becomes a section whose Child is [2,1].
                                bool bSection = bNewSection
                                            && nhrCur.Intersects(nhrLast)
                                            && (nhrCur.StartPoint.Values.Count > nhrLast.EndPoint.Values.Count
                                                || (nhrLast.Intersects(nhrCur.StartPoint) && nhrLast.Intersects(nhrCur.EndPoint)));

                                if (nhrLast != null)
                                {
                                    // Copied before the stack is popped for the current reference,
                                    // so it holds the previous reference's enclosing sections,
                                    // innermost first, as a Stack enumerates.
                                    List<DataTypeReference> parents = new List<DataTypeReference>(stackSectionParents);

                                    if (bSection)
                                    {
                                        // On a duplicate section no helper is recorded, yet the
                                        // reference is still pushed onto the stack below.
                                        if (this.m_dictRefToSection.ContainsKey(nhrLast))
                                        {
                                            Log.Warn("Duplicate section reference: {0}, resource: {1}", nhrLast.SaveToString(), resource.ResourceId);
                                        }
                                        else
                                        {

                                            SectionHelper section = new SectionHelper()
                                            {
                                                Child = nhrCur,
                                                Parents = parents,
                                                Self = nhrLast
                                            };

                                            this.m_listSections.Add(section);
                                            this.m_dictRefToSection.Add(nhrLast, section);
                                        }
                                    }
                                    else
                                    {
                                        if (this.m_dictRefToUnit.ContainsKey(nhrLast))
                                        {
                                            Log.Warn("Duplicate unit reference: {0}, resource: {1}", nhrLast.SaveToString(), resource.ResourceId);
                                        }
                                        else
                                        {
                                            // Index is the unit's position in m_listUnits, which
                                            // GetUnitReferences relies on.
                                            DataTypeReferenceUnit unit = new DataTypeReferenceUnit(m_listUnits.Count, nhrLast, parents);

                                            m_listUnits.Add(unit);
                                            this.m_dictRefToUnit.Add(nhrLast,  unit);
                                        }
                                    }
                                }

                                // Closes every open section the current reference does not
                                // intersect, before the previous reference may be pushed.
                                while (stackSectionParents.Count > 0 && !nhrCur.Intersects(stackSectionParents.Peek()))
                                    stackSectionParents.Pop();

                                if (bSection)
                                {
                                    // The new section becomes the innermost parent for the
                                    // references that follow, and nMaxSectionLevel records the
                                    // deepest stack.
                                    stackSectionParents.Push(nhrLast);
                                    if (stackSectionParents.Count > nMaxSectionLevel)
                                        nMaxSectionLevel = stackSectionParents.Count;
                                }

                                nhrLast = nhrCur;
                            }
                        }
                    }

                    // Cancellation is checked after each query result. The early return skips the
                    // remaining passes and leaves Units null.
                    if (workState.Canceled)
                    {
                        Nullify();
                        return;
                    }


                }
            }

            // The last reference has no successor to contain, so it ends as a unit whose parents
            // are the sections still open.
            if (nhrLast != null)
            {
                DataTypeReferenceUnit unit = new DataTypeReferenceUnit(m_listUnits.Count, nhrLast, new List<DataTypeReference>(stackSectionParents));
                m_listUnits.Add(unit);
                this.m_dictRefToUnit.Add(nhrLast, unit);
            }

   


            // Second pass, in list order, so each section can be set as the Next of the one before
            // it.
            for (int s = 0; s < this.m_listSections.Count; ++s)
            {
                SectionHelper section = this.m_listSections[s];

                Unit unitSection = null;
                // A section's child may itself be a section, so the Child links are followed until
                // they reach a reference that is not a section. That reference's unit is the
                // section's first unit.
                NumericHierarchyReference nhrChildCursor = section.Child;
                while (m_dictRefToSection.ContainsKey(nhrChildCursor))
                {
                    nhrChildCursor = this.m_dictRefToSection[nhrChildCursor].Child;
                }

                // If the chain ends at a reference that never became a unit, FirstUnit stays null
                // and only a warning is logged.
                if (this.m_dictRefToUnit.ContainsKey(nhrChildCursor))
                {
                    unitSection = m_dictRefToUnit[nhrChildCursor];
                }
                else
                    Log.Warn("Cannot find a non-section child for section: " + section.Self.SaveToString());

                // Priority counts down from the deepest nesting. With nMaxSectionLevel 2, a
                // top-level section gets 2 and a section inside it gets 1.
                section.SectionCast = new Section()
                {
                    FirstUnit = unitSection,
                    Priority = (nMaxSectionLevel - section.Parents.Count)
                };

                if (s > 0)
                    this.m_listSections[s - 1].SectionCast.Next = section.SectionCast;
            }

            // Third pass: each unit is attached to every section that encloses it, looked up by
            // the parent references captured during the walk.
            foreach (DataTypeReferenceUnit unit in this.m_listUnits)
            {
                foreach (DataTypeReference parent in unit.Parents)
                    unit.AddSection(this.m_dictRefToSection[parent].SectionCast);

            }
                        
            m_listUnitsReadOnly = m_listUnits.Cast<Unit>().ToList().AsReadOnly();
        }

        /// <summary>
        /// Returns the first index that meets all four conditions, or null when none does.
        /// </summary>
        public static ResourceMilestoneIndex IndexForResource(Resource resource, VersifiedResourceManager versifiedResourceManager)
        {
            if (resource == null)
                throw new ArgumentNullException("resource");

            return resource.MilestoneIndexes.Where(x =>
                x.Kind == ResourceMilestoneIndexKind.Reference
                && x.DataType.IsVersified
                && x.GetReferenceSupersets() != null
                && versifiedResourceManager.IsResourceVersifiedForDataType(resource.ResourceId, x.DataType))
                .FirstOrDefault();
        }

        
        public override ReadOnlyCollection<Unit> Units
        {
            get { return m_listUnitsReadOnly; }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1003:UseGenericEventHandlerInstances")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1820:TestForEmptyStringsUsingStringLength")]
        protected override ReadOnlyCollection<ReadOnlyCollection<ResourceReference>> GenerateUniqueSessionReferenceRanges(IList<Section> sections, Sytato.Utility.Threading.IWorkState workState)
        {
            // Each section covers the units from its FirstUnit.Index up to the next section's
            // FirstUnit.Index, or to the end of the list for the last section. Sorting and merging
            // are left to the data type's MergeReferences, and each merged reference is wrapped
            // for this resource. A section with an empty result is dropped, and cancellation stops
            // the loop.
            List<ReadOnlyCollection<ResourceReference>> listReferenceRangeLists = new List<ReadOnlyCollection<ResourceReference>>();

            // After cancellation, or when no unit was found, there is nothing to slice.
            if (m_listUnits == null || m_listUnits.Count == 0)
                return listReferenceRangeLists.AsReadOnly();

            for (int i = 0; !workState.Canceled && i < sections.Count; ++i)
            {
                int nStartIndex = sections[i].FirstUnit.Index;
                int nEndIndex = (i + 1 < sections.Count) ? sections[i + 1].FirstUnit.Index : m_listUnits.Count;

                // Sort and Merge Unit References and Convert to a ResourceReference IEnumerable
                ReadOnlyCollection<ResourceReference> listReferenceRanges = m_dataType.MergeReferences(GetUnitReferences(nStartIndex, nEndIndex))
                                                                                       .Select((dataTypeReference => (ResourceReference)new DataTypeResourceReference(m_resource, dataTypeReference)))
                                                                                       .ToList()
                                                                                       .AsReadOnly();

                if (listReferenceRanges.Count > 0)
                    listReferenceRangeLists.Add(listReferenceRanges);
            }

            return listReferenceRangeLists.AsReadOnly();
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
        /// Holds a section while the walk runs. Self is its reference and Child the reference that
        /// came right after it. Parents lists its enclosing sections, innermost first. SectionCast
        /// is the Section built for it in the second pass.
        /// </summary>
        private class SectionHelper
        {
            internal NumericHierarchyReference Self { get; set; }
            internal NumericHierarchyReference Child { get; set; }
            internal List<DataTypeReference> Parents { get; set; }
            internal Section SectionCast { get; set; }
        }



    }
}
