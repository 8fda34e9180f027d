using System;
using Sytato.DataTypes.Specific;
using Sytato.DigitalLibrary.Interlinear;

namespace Sytato.DigitalLibrary.Resources.InterlinearDatabase
{
    /// <summary>
    /// Contains data for a single interlinear line within a single interlinear segment.
    /// </summary>
    public sealed class InterlinearDatabaseSegmentData
    {
        /// <summary>
        /// Exactly one of m_value and m_mergedSegmentWordNumber is set, depending on the
        /// constructor; the other stays null.
        /// </summary>
        private readonly InterlinearLineInfoBase m_line;
        private readonly byte[] m_value;
        private readonly WordNumberReference m_mergedSegmentWordNumber;

        #region Constructors
        /// <summary>
        /// Constructs a <see cref="InterlinearDatabaseSegmentData"/> from the specified line information and value.
        /// </summary>
        /// <param name="line">The interlinear line information.</param>
        /// <param name="value">The line's value.</param>
        public InterlinearDatabaseSegmentData(InterlinearLineInfoBase line, byte[] value) : this(line)
        {
            // A value must be non-empty, so a null Value means the data was merged from another
            // segment.
            if (value == null)
                throw new ArgumentNullException("value");
            if (value.Length == 0)
                throw new ArgumentException("Must not be empty.", "value");

            // The array is stored and returned without copying, so callers changing it also change
            // this instance.
            m_value = value;
        }

        /// <summary>
        /// Constructs a <see cref="InterlinearDatabaseSegmentData"/> from the specified line information and merge key.
        /// </summary>
        /// <param name="line">The interlinear line information.</param>
        /// <param name="mergedSegmentWordNumber">The line's merged word number.</param>
        public InterlinearDatabaseSegmentData(InterlinearLineInfoBase line, WordNumberReference mergedSegmentWordNumber) : this(line)
        {
            if (mergedSegmentWordNumber == null)
                throw new ArgumentNullException("mergedSegmentWordNumber");

            m_mergedSegmentWordNumber = mergedSegmentWordNumber;
        }

        /// <summary>
        /// Shared by both public constructors so line is validated before either payload field is
        /// set.
        /// </summary>
        private InterlinearDatabaseSegmentData(InterlinearLineInfoBase line)
        {
            if (line == null)
                throw new ArgumentNullException("line");

            m_line = line;
        }
        #endregion

        #region Properties
        /// <summary>
        /// The interlinear line information.
        /// </summary>
        public InterlinearLineInfoBase Line { get { return m_line; } }

        /// <summary>
        /// The value of the data.
        /// </summary>
        public byte[] Value { get { return m_value; } }

        /// <summary>
        /// The word number of the interlinear segment this data value was merged from.
        /// </summary>
        public WordNumberReference MergedSegmentWordNumber { get { return m_mergedSegmentWordNumber; } }
        #endregion
    }
}
