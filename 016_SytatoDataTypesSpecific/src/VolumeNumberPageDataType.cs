/*
 * Handles volume, issue number and page triples written as "volume.number.page", such as
 * "3.2.12b". Volume and number each occupy a [number, letter] pair, at indices 0–1 and 2–3, and
 * the page values start at index 4 in PageDataTypeImpl's page layout. Rendering builds a case name
 * from all three parts and chooses a context type from the citation objects or the shape of the
 * range.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Sytato.Utility;

namespace Sytato.DataTypes.Specific
{
	public sealed class VolumeNumberPageDataType : NumericHierarchyDataTypeBase
	{
		public static DataType Create(DataTypeManager dtm, string strName)
		{
			var dt = new VolumeNumberPageDataType(strName);
			dt.Initialize();
			return dt;
		}

		protected override int[] PointValuesFromStringData(StringSegment segData)
		{
			var list = new List<int>();

			// Only exactly three period-separated parts are parsed, and any other count yields an
			// empty value array. For example, "3.2.12b" gives [3, 0, 2, 0, 2, 12, letter value of
			// b].
			var rgsegParts = segData.Split(PageDataTypeImpl.PeriodMatch).ToList();
			if (rgsegParts.Count == 3)
			{
				PageDataTypeImpl.AddNumberLetterPointValuesFromStringData(list, rgsegParts[0]);
				PageDataTypeImpl.AddNumberLetterPointValuesFromStringData(list, rgsegParts[1]);
				PageDataTypeImpl.AddPagePointValuesFromStringData(list, rgsegParts[2]);
			}

			return list.ToArray();
		}

		protected override string PointToStringData(NumericHierarchyReferencePoint point)
		{
			var sb = new StringBuilder();

			PageDataTypeImpl.AppendNumberLetterPointStringData(sb, 0, point);
			sb.Append(".");
			PageDataTypeImpl.AppendNumberLetterPointStringData(sb, 2, point);
			sb.Append(".");
			PageDataTypeImpl.AppendPagePointStringData(sb, 4, point);

			return sb.ToString();
		}

		protected override string DeterminePointRenderCase(NumericHierarchyReferencePoint point)
		{
			var sb = new StringBuilder();

			// For example, "3.2.12" yields
			// "VolumeNoSuffixNumberNoSuffixPageArabicNumeralsNoSuffix".
			PageDataTypeImpl.AppendNumberLetterRenderCase(sb, "Volume", 0, point);
			PageDataTypeImpl.AppendNumberLetterRenderCase(sb, "Number", 2, point);
			PageDataTypeImpl.AppendPageRenderCase(sb, 4, point);

			return sb.ToString();
		}

		/// <summary>
		/// Each citation object is compared by identity. A range whose ends share volume and number
		/// (values 0 through 3), such as 3.2.12 to 3.2.15, is a "pagerange"; ranges that span
		/// issues or volumes go to the base class.
		/// </summary>
		protected override string DeterminePointRenderContextType(NumericHierarchyReferencePoint point, NumericHierarchyReferencePoint pointEnd, object context)
		{
			string strContext;
			if (ReferenceEquals(context, c_objPageCitationContext))
			{
				strContext = "pagecitation";
			}
			else if (ReferenceEquals(context, c_objIssueCitationContext))
			{
				strContext = "numbercitation";
			}
			else if (ReferenceEquals(context, c_objVolumeCitationContext))
			{
				strContext = "volumecitation";
			}
			else if (pointEnd != null &&
				point.Values[0] == pointEnd.Values[0] &&
				point.Values[1] == pointEnd.Values[1] &&
				point.Values[2] == pointEnd.Values[2] &&
				point.Values[3] == pointEnd.Values[3])
			{
				strContext = "pagerange";
			}
			else
			{
				strContext = base.DeterminePointRenderContextType(point, pointEnd, context);
			}
			return strContext;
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

		private VolumeNumberPageDataType(string strName)
			: base(strName)
		{
		}

		/// <summary>
		/// Private objects; only these exact instances select the citation context types.
		/// </summary>
		private static readonly object c_objVolumeCitationContext = new object();
		private static readonly object c_objIssueCitationContext = new object();
		private static readonly object c_objPageCitationContext = new object();
	}
}
