#region Using Directives

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Sytato.DataTypes;
using JetBrains.Annotations;
using Sytato.DataTypes.Specific;
using Sytato.Utility;
using Sytato.RichText;

#endregion

namespace Sytato.DigitalLibrary.Resources.BibleKnowledgebase
{
    /// <summary>
    /// A view model layer for a biblical entity.
    /// </summary>
    [ObjectiveCVisible]
    public sealed class BiblicalEntity : IBibleKnowledgebaseEntity
    {
        private readonly BibleKnowledgebaseReference m_id;
        private readonly BiblicalEntityKind m_kind;
        private readonly string m_title;
        private readonly ReadOnlyCollection<RichTextElement> m_description;
        private readonly double m_rank;
        private readonly double m_inversePericopeFrequency;
        private readonly BiblicalEntityIcon m_icon;
        private readonly string m_subKind;

        /// <summary>
        /// The description may be null and is stored as an empty collection; subKind may be null.
        /// </summary>
        internal BiblicalEntity(
            [NotNull] BibleKnowledgebaseReference id,
            BiblicalEntityKind kind,
            [NotNull] string title,
            IEnumerable<RichTextElement> description,
            double rank,
            double inversePericopeFrequency,
            BiblicalEntityIcon icon,
            string subKind)
        {
            if (id == null)
                throw new ArgumentNullException("id");
            if (title == null)
                throw new ArgumentNullException("title");
            m_id = id;
            m_kind = kind;
            m_title = title;
            m_description = description.EmptyIfNull().ToReadOnlyCollection();
            m_rank = rank;
            m_inversePericopeFrequency = inversePericopeFrequency;
            m_icon = icon;
            m_subKind = subKind;
        }

        /// <summary>
        /// Gets the id of this instance.
        /// </summary>
        [NotNull]
        public BibleKnowledgebaseReference Id
        {
            get { return m_id; }
        }

        /// <summary>
        /// The kind of biblical object.
        /// </summary>
        public BiblicalEntityKind Kind
        {
            get { return m_kind; }
        }

        /// <summary>
        /// A title or other label.
        /// </summary>
        [NotNull]
        public string Title
        {
            get { return m_title; }
        }

        /// <summary>
        /// A rich text description for a fully described biblical object.
        /// </summary>
        [NotNull]
        public ReadOnlyCollection<RichTextElement> Description
        {
            get { return m_description; }
        }

        /// <summary>
        /// The relative rank order.
        /// </summary>
        public double Rank
        {
            get { return m_rank; }
        }

        /// <summary>
        /// The inverse pericope frequency.
        /// </summary>
        public double InversePericopeFrequency
        {
            get { return m_inversePericopeFrequency; }
        }

        /// <summary>
        /// The optional Icon for the control
        /// </summary>
        public BiblicalEntityIcon Icon
        {
            get { return m_icon; }
        }

        /// <summary>
        /// The optional source string for targeted filtering
        /// </summary>
        [CanBeNull]
        public string SubKind
        {
            get { return m_subKind; }
        }

        /// <summary>
        /// Gets the entity frequency multiplied by the inverse pericope frequency.
        /// </summary>
        /// <param name="entityCount">Number of times the reference occurred in the source</param>
        /// <param name="totalEntityCount">Total number of entity references in the source</param>
        public double GetEfIpf(int entityCount, int totalEntityCount)
        {
            // The count is checked before the total. A total of 0 with a count of 0 therefore
            // reports entityCount, not totalEntityCount.
            if (entityCount < 1 || entityCount > totalEntityCount)
                throw new ArgumentOutOfRangeException(
                    "entityCount",
                    entityCount,
                    "entityCount must be between 1 and totalEntityCount");
            // Any negative or zero total is already rejected by the check above, because
            // entityCount must be at least 1 and at most the total.
            if (totalEntityCount < 1)
                throw new ArgumentOutOfRangeException(
                    "totalEntityCount",
                    totalEntityCount,
                    "totalEntityCount must be greater than 1");

            // The frequency share is in the range (0, 1] and scales the inverse pericope
            // frequency. For example, 2 of 8 mentions with a frequency of 4.0 gives 0.25 * 4.0 =
            // 1.0.
            return ((double) entityCount) / totalEntityCount * m_inversePericopeFrequency;
        }
    }
}
