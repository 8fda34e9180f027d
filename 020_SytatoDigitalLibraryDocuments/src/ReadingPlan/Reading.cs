using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Documents.ReadingPlan
{
    /// <summary>
    /// Reading: represents a Reading - a pair of date and passage
    /// </summary>
    public sealed class Reading : NotifyPropertyChangedBase
    {
        private bool m_bIsRead;
        private readonly DateTime m_date;
        private readonly ReadOnlyCollection<ReadOnlyCollection<ResourceReference>> m_listReferences;
        private readonly string m_sessionTitle;


        /// <summary>
        /// Reading
        /// </summary>
        /// <param name="date">the date on which this reading should be read</param>
        /// <param name="listReferences">a list of a list of references to read on this date</param>
        /// <param name="sessionTitle">the title of this session</param>
        internal Reading(DateTime date, ReadOnlyCollection<ReadOnlyCollection<ResourceReference>> listReferences, string sessionTitle)
        {
            m_date = date;
            // References are checked before any are stored, so a failed check leaves no partly
            // built reading.
            ValidateReferences(listReferences);
            m_listReferences = listReferences;
            m_sessionTitle = sessionTitle;
        }


        // === Properties === //
        /// <summary>
        /// Date: the date on which this session should be read
        /// </summary>
        public DateTime Date
        {
            get { return m_date; }
        }


        /// <summary>
        /// IsRead: the read status for this session
        /// </summary>
        public bool IsRead
        {
            // Read status is the only value that changes after construction; date, references and
            // title are fixed.
            get { return m_bIsRead; }
            set { SetPropertyField(IsReadProperty, value, ref m_bIsRead); }
        }


        /// <summary>
        /// References: the list of a list of ResourceReferences.
        /// </summary>
        public ReadOnlyCollection<ReadOnlyCollection<ResourceReference>> References
        {
            get
            {
                return m_listReferences;
            }
        }


        /// <summary>
        /// SessionTitle - the session title
        /// </summary>
        public string SessionTitle
        {
            get { return m_sessionTitle; }
        }


        /// <summary>
        /// ValidateReferences
        /// </summary>
        private void ValidateReferences(IEnumerable<ReadOnlyCollection<ResourceReference>> listReferences)
        {
            if (listReferences.Any(x => x.Any(y => y == null)))
            {
                throw new ArgumentException("Reference should not be null if the list is not empty.", "listReferences");
            }
        }


        public static readonly string IsReadProperty = "IsRead";
    }
}
