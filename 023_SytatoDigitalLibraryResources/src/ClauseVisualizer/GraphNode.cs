/*
 * Graph node that adds a target id to the shared graph text data. Its identity rests only on its
 * index and graph id, so equality and hashing agree.
 */
using System;
using System.Collections.Generic;

using Sytato.RichText;

namespace Sytato.DigitalLibrary.Resources.ClauseVisualizer
{
    /// <summary>
    /// Simple class that Holds immutable graph data
    /// </summary>
    [Utility.ObjectiveCVisible]
    public sealed class GraphNode : GraphText, IEquatable<GraphNode>
    {
        readonly string m_strTargetId;

        /// <summary>
        /// The base constructor takes column and line before index, so the arguments are passed in
        /// a different order.
        /// </summary>
        public GraphNode(string strId, int nGraphId, int nIndex, int nColumn, int nLine, string strClass, IEnumerable<RichTextElement> seqText,
            string strLanguage, IEnumerable<RichTextElement> seqData, string strTargetId, string displayText)
            : base(strId, nGraphId, nColumn, nLine, nIndex, strClass, seqText, strLanguage, seqData, displayText)
        {
            // The target id is stored as given and plays no part in equality.
            m_strTargetId = strTargetId;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as GraphNode);
        }

        public override int GetHashCode()
        {
            // Hashes the same two fields that Equals compares, so equal nodes hash equal.
            return Utility.HashCodeUtility.CombineHashCodes(Index, GraphId);
        }

        public bool Equals(GraphNode other)
        {
            // The cast to object makes the null test a reference comparison. Nodes with different
            // text but the same Index and GraphId count as equal.
            bool bResult = ((((object)other) != null) &&
                    Index == other.Index &&
                    GraphId == other.GraphId);

            return (bResult);
        }

        public string TargetId
        {
            get { return (m_strTargetId); }
        }
    }
}
