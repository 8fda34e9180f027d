using System;
using System.Collections.ObjectModel;
using Sytato.DataTypes.Specific;

namespace Sytato.DigitalLibrary.Resources.InterlinearDatabase
{
    /// <summary>
    /// Contains data for a single interlinear segment.
    /// </summary>
    public sealed class InterlinearDatabaseSegment
    {
        private readonly WordNumberReference m_wordNumber;
        private readonly ReadOnlyCollection<InterlinearDatabaseSegmentData> m_data;

        /// <summary>
        /// Constructs a <see cref="InterlinearDatabaseSegment"/> from the specified word number and data.
        /// </summary>
        /// <param name="wordNumber">The word number of the interlinear segment.</param>
        /// <param name="data">Any data associated with the interlinear segment.</param>
        public InterlinearDatabaseSegment(WordNumberReference wordNumber, ReadOnlyCollection<InterlinearDatabaseSegmentData> data)
        {
            // Both arguments are required; an empty data collection is still accepted for a
            // segment with no line values.
            if (wordNumber == null)
                throw new ArgumentNullException("wordNumber");
            if (data == null)
                throw new ArgumentNullException("data");

            m_wordNumber = wordNumber;
            // The collection is stored as given, not copied.
            m_data = data;
        }

        #region Properties
        /// <summary>
        /// The word number of the interlinear segment.
        /// </summary>
        public WordNumberReference WordNumber { get { return m_wordNumber; } }

        /// <summary>
        /// Any data associated with the interlinear segment.
        /// </summary>
        public ReadOnlyCollection<InterlinearDatabaseSegmentData> Data { get { return m_data; } }
        #endregion
    }
}
