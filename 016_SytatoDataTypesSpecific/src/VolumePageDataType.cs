/*
 * Handles volume and page pairs written as "volume.page", such as "4.xii". The volume occupies a
 * [number, letter] pair at indices 0–1, and the page values start at index 2. Render cases and
 * context types follow the same scheme as the volume-number-page type, without the issue part.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Sytato.Utility;

namespace Sytato.DataTypes.Specific
{
	public sealed class VolumePageDataType : NumericHierarchyDataTypeBase
	{
		public static DataType Create(DataTypeManager dtm, string strName)
		{
			var dt = new VolumePageDataType(strName);
			dt.Initialize();
			return dt;
		}

		protected override int[] PointValuesFromStringData(StringSegment segData)
		{
			var list = new List<int>();

			// Exactly two parts are required, otherwise the value array is empty. For example,
			// "4.xii" gives [4, 0, 1, RomanNumerals value of "xii"].
			var rgsegParts = segData.Split(PageDataTypeImpl.PeriodMatch).ToList();
			if (rgsegParts.Count == 2)
			{
				PageDataTypeImpl.AddNumberLetterPointValuesFromStringData(list, rgsegParts[0]);
				PageDataTypeImpl.AddPagePointValuesFromStringData(list, rgsegParts[1]);
			}

			return list.ToArray();
		}

		protected override string PointToStringData(NumericHierarchyReferencePoint point)
		{
			var sb = new StringBuilder();

			PageDataTypeImpl.AppendNumberLetterPointStringData(sb, 0, point);
			sb.Append(".");
			PageDataTypeImpl.AppendPagePointStringData(sb, 2, point);

			return sb.ToString();
		}

		protected override string DeterminePointRenderCase(NumericHierarchyReferencePoint point)
		{
			var sb = new StringBuilder();

			// For example, "4a.12" yields "VolumeLetterSuffixPageArabicNumeralsNoSuffix".
			PageDataTypeImpl.AppendNumberLetterRenderCase(sb, "Volume", 0, point);
			PageDataTypeImpl.AppendPageRenderCase(sb, 2, point);

			return sb.ToString();
		}

		/// <summary>
		/// Citation objects match by identity. A range inside a single volume (same values 0 and
		/// 1), such as 4.10 to 4.15, is a "pagerange"; anything else goes to the base class.
		/// </summary>
		protected override string DeterminePointRenderContextType(NumericHierarchyReferencePoint point, NumericHierarchyReferencePoint pointEnd, object context)
		{
			string strContext;
			if (ReferenceEquals(context, c_objPageCitationContext))
			{
				strContext = "pagecitation";
			}
			else if (ReferenceEquals(context, c_objVolumeCitationContext))
			{
				strContext = "volumecitation";
			}
			else if (pointEnd != null &&
				point.Values[0] == pointEnd.Values[0] &&
				point.Values[1] == pointEnd.Values[1])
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
				return false; // pages do not wrap
		}

		private VolumePageDataType(string strName)
			: base(strName)
		{
		}

		/// <summary>
		/// Private objects that are compared only by reference identity.
		/// </summary>
		private static readonly object c_objVolumeCitationContext = new object();
		private static readonly object c_objPageCitationContext = new object();
	}
}
