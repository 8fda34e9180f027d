using System;
using Sytato.DigitalLibrary.Resources.Core;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Resources.ClauseVisualizer
{
    /// <summary>
    /// A ClauseVisualizerResourcePosition represents a location within a ClauseVisualizerResource that is optimized for easy rendering. The ClauseVisualizerResourcePosition's
    /// details are designed to make layout easier later on.
    /// </summary>
    [ObjectiveCVisible]
    public sealed class ClauseVisualizerResourcePosition : ResourcePosition, IEquatable<ClauseVisualizerResourcePosition>, IComparable<ClauseVisualizerResourcePosition>
    {
        ClauseVisualizerResource m_resource;
        readonly Int32 m_nArticle;
        readonly Int32 m_nColumn;
        readonly Int32 m_nLine;

        /// <summary>
        /// Constructor
        /// </summary>
        public ClauseVisualizerResourcePosition(ClauseVisualizerResource resource, Int32 nArticle, Int32 nColumn, Int32 nLine)
            : base((Resource)resource)
        {
            m_resource = resource;
            m_nArticle = nArticle;
            m_nColumn = nColumn;
            m_nLine = nLine;
        }

        public Int32 Article { get { return m_nArticle; } }
        public Int32 Column { get { return m_nColumn; } }
        public Int32 Line { get { return m_nLine; } }

        /// <summary>
        /// Returns the ResourceDisplayArticle instance containing this position.
        /// </summary>
        public override ResourceDisplayArticle DisplayArticle
        {
            get { return new StandardResourceDisplayArticle(m_resource, m_nArticle); }
        }

        public override ResourceContentsEntry ContentsEntry
        {
            get { return null; }
        }

        /// <summary>
        /// Positions of this type have no text range; always returns null.
        /// </summary>
        public override ResourceTextRange TextRange
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// A lossy conversion to a text offset.
        /// </summary>
        public override Int32? IndexedOffset
        {
            // Only the article and line are encoded and the column is dropped. Positions that
            // differ only by column therefore map to the same offset and cannot be told apart
            // after conversion.
            get { return ClauseVisualizerResourceCore.EncodeIndexedOffset(m_nArticle, m_nLine); }
        }

        /// <summary>
        /// Saves this position's data to a string in a format specific to ResourcePositions of this type.
        /// </summary>
        public override String SaveToString()
        {
            // The numbers are formatted with the invariant culture, so the saved string does not
            // depend on the current culture.
            ParametersDictionary pd = m_resource.CreateResourceParameters(new String[]{
                "Article", StringUtility.FormatInvariant("{0}", m_nArticle),
                "Column", StringUtility.FormatInvariant("{0}", m_nColumn),
                "Line", StringUtility.FormatInvariant("{0}", m_nLine)
                });

            return pd.ToString();
        }

        #region IEquatable<ClauseVisualizerResourcePosition> Members

        public Boolean Equals(ClauseVisualizerResourcePosition other)
        {
            // Null, or a position from another resource, gives false. Otherwise equality goes
            // through CompareTo.
            if ((Object)other == null || m_resource != other.m_resource) return false;
            return CompareTo(other) == 0;
        }

        public override Boolean Equals(ResourcePosition other)
        {
            return Equals(other as ClauseVisualizerResourcePosition);
        }

        public override Boolean Equals(Object obj)
        {
            return Equals(obj as ClauseVisualizerResourcePosition);
        }

        public override Int32 GetHashCode()
        {
            return HashCodeUtility.CombineHashCodes(
                m_resource.GetHashCode(),
                m_nArticle.GetHashCode(),
                m_nColumn.GetHashCode(),
                m_nLine.GetHashCode());
        }

        #endregion

        #region IComparable<ClauseVisualizerResourcePosition> Members

        public Int32 CompareTo(ClauseVisualizerResourcePosition other)
        {
            if ((Object)other == null) return 1;
            if (m_resource != other.m_resource) throw new ArgumentException("Cannot compare positions from different resources.");

            // Positions order by article, then column, then line. Only the sign of the result is
            // meaningful, not its size.
            Int32 diff = m_nArticle.CompareTo(other.m_nArticle);
            if (diff == 0)
            {
                diff = m_nColumn - other.m_nColumn;
            }
            if (diff == 0)
            {
                diff = m_nLine - other.m_nLine;
            }

            return diff;
        }

        public override Int32 CompareTo(ResourcePosition other)
        {
            return CompareTo(other as ClauseVisualizerResourcePosition);
        }

        #endregion

        static internal ClauseVisualizerResourcePosition CreatePositionFromParameters(ClauseVisualizerResource resource, ParametersDictionary pd)
        {
            // Try to create a position
            Int32 article = 0;
            Int32 column = 0;
            Int32 line = 0;
            // All three keys must parse as integers. If any one fails, this throws FormatException
            // rather than returning null, unlike the milestone parser, and the zero defaults are
            // never used to build a position.
            if (Int32.TryParse(pd["Article"], out article) &&
                Int32.TryParse(pd["Column"], out column) &&
                Int32.TryParse(pd["Line"], out line))
            {
                return new ClauseVisualizerResourcePosition(resource, article, column, line);
            }

            throw new FormatException();
        }
    }
}
