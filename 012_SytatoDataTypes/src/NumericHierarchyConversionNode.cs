/*
 * A node in the conversion tree. Each depth indexes one field of the source values, and a node
 * whose depth equals the source's field count holds the target values. AddConversion descends from
 * the depth-0 root and creates children as needed. Convert follows the same path and, if it stops
 * at a node with no values of its own, summarizes that node's subtree.
 */
namespace Sytato.DataTypes
{
	sealed class NumericHierarchyConversionNode
	{
		readonly int m_nDepth;
		NumericHierarchyConversionValues m_conversionValues;
		readonly System.Collections.Generic.SortedList<int, NumericHierarchyConversionNode> m_dictNodes;

		public NumericHierarchyConversionNode()
		{
			m_dictNodes = new System.Collections.Generic.SortedList<int, NumericHierarchyConversionNode>();
		}

		public void AddConversion(Sytato.DataTypes.NumericHierarchyConversionValues from, Sytato.DataTypes.NumericHierarchyConversionValues to)
		{
			int[] anStartValues = from.StartValues;
			int nMaxDepth = anStartValues.Length;
			if (m_nDepth == nMaxDepth)
			{
				if (m_conversionValues == null)
				{
					// Stored as a new object because ExtendValues later changes it in place, which
					// must not touch the caller's to. A repeated source widens the stored target.
					m_conversionValues = new Sytato.DataTypes.NumericHierarchyConversionValues(to.StartValues, to.EndValues);
				}
				else
				{
					m_conversionValues.ExtendValues(to);
				}
				return;
			}

			int nStartValue = anStartValues[m_nDepth];
			// Only the last field of a source range is expanded. For [2,3]-[2,5], depth 0 visits 2
			// and depth 1 visits 3, 4 and 5, giving three leaves that each hold the same target.
			int nEndValue = (m_nDepth == nMaxDepth - 1 && from.IsRange) ? from.EndValues[m_nDepth] : nStartValue;
			for (int nValue = nStartValue; nValue <= nEndValue; ++nValue)
			{
				NumericHierarchyConversionNode nodeChild;
				if (!m_dictNodes.TryGetValue(nValue, out nodeChild))
				{
					m_dictNodes.Add(nValue, nodeChild = new NumericHierarchyConversionNode(m_nDepth + 1));
				}
				nodeChild.AddConversion(from, to);
			}
		}

		public Sytato.DataTypes.NumericHierarchyConversionValues Convert(Sytato.DataTypes.NumericHierarchyReferencePoint from)
		{
			Sytato.DataTypes.NumericHierarchyReferencePointValueCollection fromValues = from.StartPoint.Values;

			if (m_nDepth == fromValues.Count)
			{
				// Reached when the reference has fewer fields than the stored sources.
				return Convert();
			}

			int nValue = fromValues[m_nDepth];
			NumericHierarchyConversionNode nodeChild;
			if (m_dictNodes.TryGetValue(nValue, out nodeChild))
			{
				return nodeChild.Convert(from);
			}
			return null;
		}

		Sytato.DataTypes.NumericHierarchyConversionValues Convert()
		{
			if (m_conversionValues != null)
			{
				return new Sytato.DataTypes.NumericHierarchyConversionValues(m_conversionValues.StartValues, m_conversionValues.EndValues);
			}

			// SortedList keeps keys ascending, so the span runs from the smallest-key child's
			// start to the largest-key child's end. Nodes below the root are created only on the
			// way to a stored target, so each has values or a child.
			System.Collections.Generic.KeyValuePair<int, NumericHierarchyConversionNode> kvpFirstChild = System.Linq.Enumerable.First(m_dictNodes);

			Sytato.DataTypes.NumericHierarchyConversionValues valuesFirstChild = kvpFirstChild.Value.Convert();

			int[] anStartValues = valuesFirstChild.StartValues;
			int[] anEndValues = valuesFirstChild.EndValues ?? anStartValues;
			if (m_dictNodes.Count > 1)
			{
				NumericHierarchyConversionNode nodeLastChild = System.Linq.Enumerable.Last(m_dictNodes).Value;
				Sytato.DataTypes.NumericHierarchyConversionValues valuesLastChild = nodeLastChild.Convert();
				anEndValues = valuesLastChild.EndValues ?? valuesLastChild.StartValues;
			}

			// The arrays are the same only for one child holding a single value.
			if (anStartValues != anEndValues)
			{
				return new Sytato.DataTypes.NumericHierarchyConversionValues(anStartValues, anEndValues);
			}
			else
			{
				return new Sytato.DataTypes.NumericHierarchyConversionValues(anStartValues);
			}
		}

		NumericHierarchyConversionNode(int nDepth)
		{
			m_nDepth = nDepth;
			m_dictNodes = new System.Collections.Generic.SortedList<int, NumericHierarchyConversionNode>();
		}
	}
}
