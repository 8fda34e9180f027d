/*
 * Handles single page labels as integer hierarchies. All parsing, formatting and render-case
 * naming is delegated to PageDataTypeImpl, with the page values starting at index 0. Parsed points
 * become NumericPageReferencePoint instances and ranges become NumericPageReferenceRange. Text
 * that matches no page pattern yields an empty value array.
 */
using System.Collections.Generic;
using System.Text;
using Sytato.Utility;

namespace Sytato.DataTypes.Specific
{
	public sealed class PageDataType : NumericHierarchyDataTypeBase
	{
		public static DataType Create(DataTypeManager dtm, string strName)
		{
			var dt = new PageDataType(strName);
			dt.Initialize();
			return dt;
		}

		/// <summary>
		/// For "12b" the list becomes [2, 12, letter value of b]; PageDataTypeImpl describes the
		/// other shapes.
		/// </summary>
		protected override int[] PointValuesFromStringData(StringSegment segData)
		{
			var list = new List<int>();
			PageDataTypeImpl.AddPagePointValuesFromStringData(list, segData);
			return list.ToArray();
		}

		protected override string PointToStringData(NumericHierarchyReferencePoint point)
		{
			var sb = new StringBuilder();
			PageDataTypeImpl.AppendPagePointStringData(sb, 0, point);
			return sb.ToString();
		}

		protected override string DeterminePointRenderCase(NumericHierarchyReferencePoint point)
		{
			var sb = new StringBuilder();
			PageDataTypeImpl.AppendPageRenderCase(sb, 0, point);
			return sb.ToString();
		}

		/// <summary>
		/// The private citation object is compared by identity, so only that exact instance selects
		/// "citation". Any other context that has an end point gives "range", and everything else
		/// goes to the base class.
		/// </summary>
		protected override string DeterminePointRenderContextType(NumericHierarchyReferencePoint point, NumericHierarchyReferencePoint pointEnd, object context)
		{
			return ReferenceEquals(context, c_objCitationContext) ? "citation" :
				(pointEnd != null) ? "range" :
				base.DeterminePointRenderContextType(point, pointEnd, context);
		}

		protected override NumericHierarchyReferencePoint OnCreateReferencePoint(int[] anValues)
		{
			return new NumericPageReferencePoint(this, anValues);
		}

		protected override NumericHierarchyReferenceRange OnCreateReferenceRange()
		{
			return new NumericPageReferenceRange();
		}

		protected override bool AreConsecutive(NumericHierarchyReferencePoint ptOne, NumericHierarchyReferencePoint ptTwo)
		{
			return false;  // pages do not wrap
		}

		private PageDataType(string strName)
			: base(strName)
		{
		}

		private static readonly object c_objCitationContext = new object();
	}
}
