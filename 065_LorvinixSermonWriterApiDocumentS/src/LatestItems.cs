/*
 * Immutable generic pair of an item list and a non-blank milestone string, with the list held as a
 * ReadOnlyCollection of TItem.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Sytato.Utility;

namespace Lorvinix.SermonWriterApi.DocumentSharing
{
    public sealed class LatestItems<TItem>
    {
        public LatestItems(IEnumerable<TItem> items, string milestone)
        {
            // An empty items sequence is accepted and only null throws; this constructor does not
            // check the individual elements.
            if (items == null) throw new ArgumentNullException("items");
            if (milestone == null) throw new ArgumentNullException("milestone");
            if (milestone.IsNullOrWhiteSpace()) throw new ArgumentException("milestone must not be empty or whitespace", "milestone");

            m_items = items.ToReadOnlyCollection();
            m_milestone = milestone;
        }

        public ReadOnlyCollection<TItem> Items
        {
            get { return m_items; }
        }

        public string Milestone
        {
            get { return m_milestone; }
        }

        private readonly ReadOnlyCollection<TItem> m_items;
        private readonly string m_milestone;
    }
}
