/*
 * Holds a titled, immutable group of relationships that must not be empty. The constructor rejects
 * a null title or sequence, stores the sequence as a read-only collection, and throws if that
 * collection has no items.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using JetBrains.Annotations;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Resources.BibleKnowledgebase
{
    public sealed class BiblicalEntityRelationshipGroup
    {
        private readonly string m_title;
        private readonly ReadOnlyCollection<BiblicalEntityRelationship> m_relationships;

        [NotNull]
        public string Title
        {
            get { return m_title; }
        }

        public ReadOnlyCollection<BiblicalEntityRelationship> Relationships
        {
            get { return m_relationships; }
        }

        internal BiblicalEntityRelationshipGroup([NotNull] string title, [NotNull] IEnumerable<BiblicalEntityRelationship> relationships)
        {
            if (title == null)
                throw new ArgumentNullException("title");

            if (relationships == null)
                throw new ArgumentNullException("relationships");

            m_title = title;
            m_relationships = relationships.ToReadOnlyCollection();

            // The count is checked on the stored collection, after conversion, rather than on the
            // caller's sequence. An empty input throws ArgumentException, so no group without
            // relationships is ever handed back.
            if (m_relationships.Count == 0)
                throw new ArgumentException("there must be at least one relationship in a BiblicalEntityRelationshipGroup");
        }
    }
}
