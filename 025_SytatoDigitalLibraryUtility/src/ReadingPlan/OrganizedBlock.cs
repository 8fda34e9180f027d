using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.DigitalLibrary.Documents.ReadingPlan;
using Sytato.Utility;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Utility.ReadingPlan {

    public abstract class OrganizedBlock
    {
        /// <summary>
        /// If a section in a unit with multiple sections [not the first] has been marked as important, then artificially bump its fitness weight by this factor.
        /// </summary>
        private const double c_isImportantWeightFactor = 10;

        public abstract ReadOnlyCollection<Unit> Units { get; }
        private ReadOnlyCollection<Section> m_listSessions = ListUtility.CreateReadOnlyCollection<Section>();

        protected abstract ReadOnlyCollection<ReadOnlyCollection<ResourceReference>> GenerateUniqueSessionReferenceRanges(IList<Section> sections, IWorkState workState);

        public ReadOnlyCollection<Section> Sessions
        {
            get { return m_listSessions; }
        }

        /// <summary>
        /// Divides the block into a fixed number of sessions.
        /// </summary>
        /// <remarks>
        /// The algorithm produces a ReadingPlan in a roughly logarithmic way.
        /// Find the midpoint of the book, then find the midpoint of that, then find the midpoint of that, etc
        /// 
        /// We start out with a handicap of the final results, and based on that handicap, we hunt within a range which is 'dispersed' throughout here.
        /// That dispersed range may include the Unit that's the pure midpoint.  But if throwing some cards around to the other side of the midpoint
        /// bumps up the "fitness" of the overall plan, then we do that.
        /// 
        /// If resources are spread close together, then this algorithm will be reluctant to split them up, as it will be thinking that fitness will be a
        /// lot worse because constraint #1 says that the grouping should be directly in the middle but now it's stretched out a ways, which will look like
        /// a high "gap" everything in between, so it will avoid doing that.
        /// 
        /// If resources are spread out, then this algorithm is more also likely to split them up, since that middle resource carries a lot of weight in
        /// terms of fitness score.  The algorithm then produces a 'fuzzy logic' type of result in that, the deeper they get into the subdivision process,
        /// the larger the "disperse" range is, since, as they go deeper, they have a bigger handicap when calculating fitness.
        /// 
        /// This handicap is handled by a SessionWorkConfiguration.  In the m_configurationList is a list of some pre-defined fitness handicaps which this method
        /// enumerates through so that it can find the best result.  When constructing this list we're forced to do some hard-coded/say-so construction in terms of 
        /// what percentages we want all of this handicapping to amount to.
        /// </remarks>
        public void DivideIntoSessions(int sessionCount, IWorkState workState)
        {
            // Zero sessions would divide by zero in the deviation and fitness calculations.
            if (sessionCount <= 0)
            {
                throw new ArgumentException("Session count must be > 0, but it was: " + sessionCount);
            }

            // List of Sessions
            List<Section> listSessions = new List<Section>(sessionCount);

            //if the block has no units, then generate empty sessions only
            if (Units.Count > 0)
            {
                double deviationPercent = 0.40;
                double dispersalPercentBase = .16;


                // Example: 100 units over 10 sessions gives maxUnitDeviation 4.0, so the scan
                // half-widths are 8, 6, 4, 3 and 2 units (the 0.8 multiple truncates 3.2 to 3).
                double maxUnitDeviation = deviationPercent * Units.Count / sessionCount;

                // With the same numbers this is 1.6 units. The distance floor keeps a unit sitting
                // right at the midpoint from scoring by 1/0.
                double minFitnessDistanceDeviation = dispersalPercentBase * Units.Count / sessionCount;

                List<SessionWorkConfiguration> m_configurationList = new List<SessionWorkConfiguration>();
                m_configurationList.Add(this.CreateWorkConfiguration((int)(maxUnitDeviation * 2.0), minFitnessDistanceDeviation));
                m_configurationList.Add(this.CreateWorkConfiguration((int)(maxUnitDeviation * 1.50), minFitnessDistanceDeviation));
                m_configurationList.Add(this.CreateWorkConfiguration((int)(maxUnitDeviation * 1.0), minFitnessDistanceDeviation));
                m_configurationList.Add(this.CreateWorkConfiguration((int)(maxUnitDeviation * 0.8), minFitnessDistanceDeviation));
                m_configurationList.Add(this.CreateWorkConfiguration((int)(maxUnitDeviation * 0.6), minFitnessDistanceDeviation));

                //Rerun algorithm with a different distance-change minFitnessDistanceDeviation.
                if (minFitnessDistanceDeviation > 2)
                {
                    minFitnessDistanceDeviation = minFitnessDistanceDeviation * 2; //The only change from the original parameterization

                    m_configurationList.Add(this.CreateWorkConfiguration((int)(maxUnitDeviation * 2.0), minFitnessDistanceDeviation));
                    m_configurationList.Add(this.CreateWorkConfiguration((int)(maxUnitDeviation * 1.50), minFitnessDistanceDeviation));
                    m_configurationList.Add(this.CreateWorkConfiguration((int)(maxUnitDeviation * 1.0), minFitnessDistanceDeviation));
                    m_configurationList.Add(this.CreateWorkConfiguration((int)(maxUnitDeviation * 0.8), minFitnessDistanceDeviation));
                    m_configurationList.Add(this.CreateWorkConfiguration((int)(maxUnitDeviation * 0.6), minFitnessDistanceDeviation));
                }

                double bestFitness = double.PositiveInfinity;
                List<Section> bestSessionList = null;
                foreach (SessionWorkConfiguration configuration in m_configurationList)
                {
                    // Create a clean configuration for this trial run
                    List<Section> workList = Enumerable.Repeat<Section>(null, sessionCount).ToList();

                    SessionWorkRange workRange = new SessionWorkRange { StartSessionIndex = 0, SessionCount = sessionCount, StartUnitIndex = 0, UnitCount = Units.Count };

                    // Cancellation abandons the whole division and leaves Sessions exactly as it
                    // was. Nothing partial is stored.
                    if (!this.GenerateSessionsByMidpoint(workState, workList, configuration, workRange))
                    {
                        return;
                    }

                    // Slots stay null when a sub-range ran out of units before sessions, so
                    // trimming them can leave fewer sessions than asked for.
                    workList.RemoveAll(delegate(Section section) { return section == null; });

                    double sessionFitness = this.GetPlanFitness(workList);

                    // Strict less-than keeps the earliest configuration on ties, so the wider
                    // search ranges listed first win.
                    if (sessionFitness < bestFitness)
                    {
                        bestSessionList = workList;
                        bestFitness = sessionFitness;
                    }
                }

                // Every configuration either returns early or sets bestSessionList, because the
                // first fitness is always below PositiveInfinity.
                Verify.IsNotNull(bestSessionList);
                ReadOnlyCollection<ReadOnlyCollection<ResourceReference>> units = this.GenerateUniqueSessionReferenceRanges(bestSessionList, workState);
                Verify.IsTrue(units.Count <= bestSessionList.Count);

                if (bestSessionList.Count < sessionCount)
                {
                    // Only reached when recursion left some slots null, so bestSessionList.Count
                    // is below sessionCount. If it were 1, this would be zero, but the loop below
                    // then has no ranges to place.
                    int sessionPartitions = bestSessionList.Count - 1;

                    listSessions.Add(new Section { ResourceReferences = units[0] });
                    for (int i = 1; i < sessionCount; ++i)
                    {
                        listSessions.Add(new Section());
                    }
                    for (int i = 1; i < units.Count; ++i)
                    {
                        // Spreads the extra unit ranges across all sessions: with sessionCount 10
                        // and bestSessionList.Count 4, sessionPartitions is 3 and ranges 1..3 go
                        // to indexes 3, 6 and 9. Index 0 always keeps units[0], and every session
                        // in between stays empty.
                        listSessions[(sessionCount - 1) * i / sessionPartitions].ResourceReferences = units[i];
                    }
                }
                else
                {
                    foreach (ReadOnlyCollection<ResourceReference> references in units)
                    {
                        listSessions.Add(new Section { ResourceReferences = references });
                    }
                }
            }
            else
            {
                for (int i = 0; i < sessionCount; ++i)
                {
                    listSessions.Add(new Section());
                }
            }
            // Replaced in one step, so readers never see a half-built list.
            m_listSessions = listSessions.AsReadOnly();
        }

        private class SessionWorkConfiguration
        {
            public int MaxUnitRange;
            public double MinDistanceWeight;
        }

        private class SessionWorkRange
        {
            public int StartSessionIndex;
            public int SessionCount;
            public int StartUnitIndex;
            public int UnitCount;
        }

        /// <summary>
        /// Recursively splits the sessions in half and places the split on the best-scoring unit
        /// near the proportional midpoint. It fills sessionList only at StartSessionIndex slots and
        /// returns false once workState is cancelled.
        /// </summary>
        private bool GenerateSessionsByMidpoint(IWorkState workState, List<Section> sessionList, SessionWorkConfiguration configuration, SessionWorkRange workRange)
        {
            if (workRange.SessionCount == 0)
            { // We've gone as far as we need to go, OR this is a huge segment
                return !workState.Canceled;
            }
            else if (workRange.SessionCount == 1 || workRange.UnitCount <= 1)
            { // There is only one Unit in this blue box, so it goes in there
                // Also reached when sessions outnumber units. Only the first session gets a unit,
                // and the rest stay null and are removed later.
                sessionList[workRange.StartSessionIndex] = new Section { FirstUnit = Units[workRange.StartUnitIndex] };
                return !workState.Canceled;
            }

            SessionWorkRange leftWorkRange = new SessionWorkRange();
            SessionWorkRange rightWorkRange = new SessionWorkRange();

            //Caculate number of sessions
            leftWorkRange.SessionCount = workRange.SessionCount / 2;
            leftWorkRange.StartSessionIndex = workRange.StartSessionIndex;
            rightWorkRange.SessionCount = workRange.SessionCount - leftWorkRange.SessionCount;
            rightWorkRange.StartSessionIndex = leftWorkRange.StartSessionIndex + leftWorkRange.SessionCount;

            // Constraint #1 and Constraint #2
            // We first find the midpoint based on how many sessions fit in the left-partition of the divided work
            // Then we scan in each direction from that point (along the true [Units] index) "disp_range" times to 
            // look for a better midpoint (maybe something was already marked and can be used instead)
            leftWorkRange.UnitCount = workRange.UnitCount * leftWorkRange.SessionCount / workRange.SessionCount;
            leftWorkRange.StartUnitIndex = workRange.StartUnitIndex;
            rightWorkRange.StartUnitIndex = leftWorkRange.StartUnitIndex + leftWorkRange.UnitCount;

            // Create a unit-index search range using the penalty as the distance
            int scanRangeStartIndex = rightWorkRange.StartUnitIndex - configuration.MaxUnitRange;
            // Keeps the scan from reaching back to this range's own first unit, which would make
            // the left side empty.
            if (workRange.StartUnitIndex >= scanRangeStartIndex)
            {
                scanRangeStartIndex = workRange.StartUnitIndex + 1;
            }
            int scanRangeCount = configuration.MaxUnitRange * 2 + 1;
            // Clips the window at the end of this range, so a split never lands in a neighbouring
            // range.
            if (scanRangeStartIndex + scanRangeCount > workRange.StartUnitIndex + workRange.UnitCount)
            {
                scanRangeCount = workRange.StartUnitIndex + workRange.UnitCount - scanRangeStartIndex;
            }

            List<Unit> listUnitsInRange = ListUtility.GetVirtualSlice(Units, scanRangeStartIndex, scanRangeCount)
                .OrderByDescending(
                    delegate (Unit unit)
                    {
                        // Get the weight distanceOffset, which is how far away the Unit is from the dest-midpoint located on the new right-hand side
                        // We limit it here to a minumum value to keep the 1/d calculation from being too large because that favors splits
                        // in or really close to the default plan list start/end boundaries.
                        double distanceOffset = Distance(unit.Index, rightWorkRange.StartUnitIndex);

                        // Weight falls as 1/distance. Without this floor, units next to the
                        // midpoint would outrank important sections a little further away.
                        if (distanceOffset < configuration.MinDistanceWeight)
                        {
                            distanceOffset = configuration.MinDistanceWeight;
                        }

                        // DO NOT USE Unit.IsImportant. It erroneously includes lessons which contain sections (not first)
                        // that have the IsImportant flag on.
                        List<Section> listSectionsInUnit = unit.Sections.Where(delegate(Section section)
                        {
                            // Only counts sections that begin at this unit, not ones that merely
                            // run through it.
                            return section.FirstUnit.Index == unit.Index;
                        }).OrderByDescending(
                            delegate (Section section)
                            {
                                /// If a section in a unit with multiple sections [not the first] has been marked as important,
                                /// then artificially bump its fitness weight by this factor.

                                return section.IsImportant ? section.Priority * c_isImportantWeightFactor : section.Priority;
                            }).ToList();

                        double sectionPriority = 0;
                        if (listSectionsInUnit.Any())
                        {
                            Section section = listSectionsInUnit.First();
                            // Negative priorities are clamped to 0 so they can't flip the sign of
                            // the score.
                            sectionPriority = section.IsImportant ? section.Priority * c_isImportantWeightFactor : section.Priority;
                            if (sectionPriority < 0)
                            {
                                sectionPriority = 0;
                            }
                        }
                        // A unit that starts several sections counts more, as a natural break.
                        // With no sections the weight becomes 1/distance.
                        double priorityWeight = ((double)listSectionsInUnit.Count) + 1;

                        return (priorityWeight * (sectionPriority + 1)) / distanceOffset;
                    }).ToList();

                // The window can be empty when MaxUnitRange is small and clipping made
                // scanRangeCount zero or less. The proportional split then stands.
                if (listUnitsInRange.Any())
                {
                    // Our new midpoint
                    rightWorkRange.StartUnitIndex = listUnitsInRange.First().Index;

                    // Our new left session
                    leftWorkRange.UnitCount = rightWorkRange.StartUnitIndex - leftWorkRange.StartUnitIndex;
                }
                // Recomputed after the possible shift, so the two halves always cover the whole
                // range.
                rightWorkRange.UnitCount = workRange.UnitCount - leftWorkRange.UnitCount;

                // Constraint #3
                // Recursion
                if (leftWorkRange.SessionCount > 0
                    && !this.GenerateSessionsByMidpoint(workState, sessionList, configuration, leftWorkRange))
                {
                    return false;
                }
                if (rightWorkRange.SessionCount > 0
                    && !this.GenerateSessionsByMidpoint(workState, sessionList, configuration, rightWorkRange))
                {
                    return false;
                }

                return true;
        }

        /// <summary>
        /// This is the fitness evaluation function [1/f(x) is easier to work with] to judge how well the summary of folks' reading plans measures up
        /// against the equal-distance, simple reading plan
        /// </summary>
        /// <param name="sessions">The sessions to evaluate.</param>
        private double GetPlanFitness(List<Section> sessions)
        {
            double totalFitness = 0;

            double defaultDistance = ((double)Units.Count) / ((double)sessions.Count);
            for (int i = 0; i < sessions.Count - 1; ++i)
            {
                // Links neighbours so the scan below can find the next session that has a first
                // unit.
                sessions[i].Next = sessions[i + 1];
            }

            foreach (Section session in sessions)
            {
                // If there is no first unit, then there's a problem.
                if (session.FirstUnit == null)
                {
                    // A session without a unit costs twice the even length, so configurations that
                    // leave gaps lose.
                    totalFitness += defaultDistance * 2;
                    continue;
                }
                int previousSectionIndex = session.FirstUnit.Index;

                int nextSectionIndex = -1;
                for (Section nextSession = session.Next; nextSession != null; nextSession = nextSession.Next)
                {
                    if (nextSession.FirstUnit != null)
                    {
                        nextSectionIndex = nextSession.FirstUnit.Index;
                        break;
                    }
                }
                double sectionOffSetCount;
                if (nextSectionIndex < 0)
                { // We're using the end of the book (the last session gets this penalty once, then should never have a non -1 for "next")
                    // The last placed session runs to the end of the block.
                    sectionOffSetCount = Units.Count - previousSectionIndex;
                }
                else
                {
                    sectionOffSetCount = nextSectionIndex - previousSectionIndex;
                }

                // Add in the distance weight multiplied by the importance weight   (1/d < 1 for distances > 1.0)
                totalFitness += Distance(defaultDistance, sectionOffSetCount);

                // In order to give the other cards a chance to get the scripture weight added
                // We go through and add in the weight for cards between the previously discovered indices
                // THIS MAY CAUSE CARDS TO BE SKIPPED AND REPEATED... IF CARDS b & c ARE ADJACENT TO ONE ANOTHER
                // THIS WILL BEAT CARD b's PRIORITY
                for (int j = previousSectionIndex + 1; j < previousSectionIndex + sectionOffSetCount; j++)
                {
                    foreach (Section section in Units[j].Sections)
                    {
                        if (section.FirstUnit.Index == j)
                        {
                            if (section.IsImportant)
                            {
                                totalFitness += section.Priority * 20;
                            }
                            else
                            {
                                totalFitness += section.Priority;
                            }
                        }
                    }
                }

                // Starting a session in the middle of a section costs one full even-session
                // length.
                if (!session.FirstUnit.Sections.Where(delegate(Section section) { return section.FirstUnit.Index == session.FirstUnit.Index; }).Any())
                {
                    totalFitness += defaultDistance;
                }
            }
            return totalFitness;
        }

        private static double Distance(double d1, double d2)
        {
            return Math.Abs(d1 - d2);
        }

        private SessionWorkConfiguration CreateWorkConfiguration(int maxUnitRange, double minDistanceWeight)
        {
            return new SessionWorkConfiguration { MaxUnitRange = maxUnitRange, MinDistanceWeight = minDistanceWeight };
        }
    }
}
