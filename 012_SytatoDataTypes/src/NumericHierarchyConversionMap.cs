/*
 * Converts references of one numeric-hierarchy data type into another through a tree of
 * NumericHierarchyConversionNode, with one tree level per field. AddConversion checks each
 * source/target pair and stores it in the tree. Convert looks up the start point, and for a range
 * the end point as well, merges the results, and builds a point or range in the target type, or
 * returns null when no stored path exists.
 */
namespace Sytato.DataTypes
{
	sealed class NumericHierarchyConversionMap
	{
		readonly string m_strConvertFromDataType;
		readonly string m_strConvertToDataType;
		readonly Sytato.DataTypes.NumericHierarchyConversionNode m_root;

		public NumericHierarchyConversionMap(string strConvertFromDataType, string strConvertToDataType)
		{
			m_strConvertFromDataType = strConvertFromDataType;
			m_strConvertToDataType = strConvertToDataType;
			m_root = new NumericHierarchyConversionNode();
		}

		public void AddConversion(Sytato.DataTypes.NumericHierarchyConversionValues from, Sytato.DataTypes.NumericHierarchyConversionValues to)
		{
			// One side may be a range, so a point can map onto a range or a range onto one target,
			// but a range cannot map to a range.
			if (from.IsRange && to.IsRange)
				throw new System.InvalidOperationException("Cannot add a conversion from one range to another range.");

			VerifyWellFormedForAddition(from);
			VerifyWellFormedForAddition(to);

			m_root.AddConversion(from, to);
		}

		public NumericHierarchyReference Convert(NumericHierarchyReference refFrom, DataType dtTo)
		{
			// Each map serves one source/target pair, matched by data-type name.
			if (refFrom.DataType.Name != m_strConvertFromDataType || dtTo.Name != m_strConvertToDataType)
				throw new System.InvalidOperationException("Wrong conversion map used.");

			Sytato.DataTypes.NumericHierarchyConversionValues conversionResult = m_root.Convert(refFrom.StartPoint);
			if (conversionResult == null)
				return null;

			if (refFrom.IsRange)
			{
				Sytato.DataTypes.NumericHierarchyConversionValues endConversionResult = m_root.Convert(refFrom.EndPoint);
				if (endConversionResult == null)
					return null;
				// Widens the start's result to cover the end's result as well, so the two ends can
				// yield one target range.
				conversionResult.ExtendValues(endConversionResult);
			}

			var dtNumericHierarchy = (NumericHierarchyDataTypeBase)dtTo;
			NumericHierarchyReferencePoint startPoint = dtNumericHierarchy.CreateReference(conversionResult.StartValues);
			if (conversionResult.IsRange)
			{
				NumericHierarchyReferencePoint endPoint = dtNumericHierarchy.CreateReference(conversionResult.EndValues);
				// A range is built only when the converted start and end points differ; otherwise
				// the single point is returned.
				return (startPoint != endPoint) ? dtNumericHierarchy.CreateReferenceRange(startPoint, endPoint) : startPoint;
			}
			else
			{
				return startPoint;
			}
		}

		static void VerifyWellFormedForAddition(Sytato.DataTypes.NumericHierarchyConversionValues conversionValues)
		{
			if (conversionValues.IsRange)
			{
				int[] start = conversionValues.StartValues;
				int[] end = conversionValues.EndValues;

				int rank = start.Length;
				int rankEnd = end.Length;

				if (rank != rankEnd)
					throw new System.ArgumentException("Conversion values must have the same number of fields in start and end.", "conversionValues");

				// Stops before the last field, so [3,4,1]-[3,4,9] passes while [3,4,1]-[3,5,1]
				// throws. Single points skip these checks.
				for (int i = 0; i < rank - 1; ++i)
				{
					if (start[i] != end[i])
						throw new System.ArgumentException("Conversion values start and end may only differ in the last field.", "conversionValues");
				}
			}
		}
	}
}
