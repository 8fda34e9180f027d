/*
 * Immutable record of a case with its id, title, category, a non-nullable milestone date and its
 * priority, kept both as an integer and as a string.
 */
using System;
using Lorvinix.Fogbugz.Data;

namespace Lorvinix.Fogbugz
{
    public class FogbugzPendingCase
    {
        /// <summary>
        /// Priority and PriorityString are stored independently, and nothing checks that one
        /// matches the other.
        /// </summary>
        public FogbugzPendingCase(int id, string title, FogbugzCategory category, DateTime milestoneDate, int priority, string priorityString)
        {
            Id = id;
            Title = title;
            Category = category;
            MilestoneDate = milestoneDate;
            Priority = priority;
            PriorityString = priorityString;
        }

        public int Id { get; private set; }
        public string Title { get; private set; }
        public FogbugzCategory Category { get; private set; }
        public DateTime MilestoneDate { get; private set; }
        public int Priority { get; private set; }
        public string PriorityString { get; private set; }
    }
}
