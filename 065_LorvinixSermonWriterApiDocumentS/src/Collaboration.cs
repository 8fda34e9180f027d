/*
 * Immutable record of a positive group id and a UTC date; the constructor throws on any other
 * input, so a constructed instance has both.
 */
using System;

namespace Lorvinix.SermonWriterApi.DocumentSharing
{
    public sealed class Collaboration
    {
        public Collaboration(int groupId, DateTime date)
        {
            if (groupId <= 0)
                throw new ArgumentException("groupId must be greater than zero", "groupId");

            // Only Kind is checked, so a Local or Unspecified value throws even when its ticks
            // equal a UTC time.
            if (date.Kind != DateTimeKind.Utc)
                throw new ArgumentException("date.Kind must be DateTimeKind.Utc", "date");

            m_groupId = groupId;
            m_date = date;
        }

        public int GroupId
        {
            get { return m_groupId; }
        }

        public DateTime Date
        {
            get { return m_date; }
        }

        private readonly int m_groupId;
        private readonly DateTime m_date;
    }
}
