/*
 * Parses and formats author references whose first level is a number shown as four digits, a dot
 * and three digits, followed by plain dot-separated levels. Values read from DataTypeInfo fill two
 * static tables, alpha and prologue. DeterminePointRenderCase later reads those tables to name a
 * render case for each point. Instances come only from Create, because the constructor is private.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Sytato.DataTypes.ProtoBuf;
using Sytato.Globalization;
using Sytato.Utility;
using Wintellect.PowerCollections;

namespace Sytato.DataTypes.Author
{
	public sealed class AuthorDataType : NumericHierarchyDataTypeBase
	{
		public static DataType Create(DataTypeManager dtm, string strName)
		{
			var dataType = new AuthorDataType(strName);
			dataType.Initialize();
			return dataType;
		}

		protected override string PointToStringData(NumericHierarchyReferencePoint point)
		{
			// Values 12345, 2, 7 render as 0012.345.2.7: the first value goes through
			// NumberToCanon, and the rest use invariant digits.
			var sb = new StringBuilder(NumberToCanon(point.Values[0]));
			if (point.Values.Count > 1)
			{
				sb.AppendFormat(".{0}", StringUtility.Join(point.Values.Skip(1).Select(n => n.ToString(CultureInfo.InvariantCulture)), "."));
			}

			return sb.ToString();
		}

		protected override int[] PointValuesFromStringData(StringSegment segData)
		{
			var values = new List<int>();

			// Data shorter than eight characters yields an empty array. Otherwise the first eight
			// characters must be the canon form, and the base class parses whatever follows a dot
			// at index 8.
			if (segData.Length >= 8)
			{
				values.Add(CanonToNumber(segData.Substring(0, 8).ToString()));
				if (segData.Length > 8 && segData[8] == '.')
				{
					var values2 = segData.Substring(9);
					values.AddRange(base.PointValuesFromStringData(values2));
				}
			}

			return values.ToArray();
		}

		private static int CanonToNumber(string strCanon)
		{
			// For 0012.345 the dot sits at index 4; removing it gives 0012345, which parses to
			// 12345. Any other layout throws FormatException.
			if (strCanon[4] == '.')
			{
				return Int32.Parse(strCanon.Remove(4, 1), CultureInfo.InvariantCulture);
			}
			else
			{
				throw new FormatException();
			}
		}

		private static string NumberToCanon(int nIn)
		{
			string strDigits = nIn.ToString(CultureInfo.InvariantCulture);

			// Left-pads to seven digits, so 12345 becomes 0012345 and then 0012.345.
			if (strDigits.Length < 7)
				strDigits = new string('0', 7 - strDigits.Length) + strDigits;

			return strDigits.Substring(0, 4) + "." + strDigits.Substring(4, 3);
		}

		protected override void ReadSpecializedDataTypeInfo(DataTypeInfo dataTypeInfo)
		{
			var listVRs = new List<NumericHierarchyValueRangeBase>();

			foreach (Value value in dataTypeInfo.Values)
			{
				// Table keys join the type's Name with this first-level value, so author types
				// with different names can share the static tables.
				int nHiLevel = value.First;
				string strAlpha = value.AlphaField;

				if (!string.IsNullOrEmpty(strAlpha))
				{
					// store alpha data per value
					s_dictAlphaCanons[Name + nHiLevel.ToString(CultureInfo.InvariantCulture)] = strAlpha;
				}

				string strPrologue = value.PrologueField;

				if (!string.IsNullOrEmpty(strPrologue))
				{
					// store prologue data per value
					s_dictPrologueCanons[Name + nHiLevel.ToString(CultureInfo.InvariantCulture)] = strPrologue;
				}
				// Each entry becomes a range that covers only its own first-level value and has a
				// sub-range collection beneath it.
				var subRanges = new NumericHierarchyValueRangeCollection(new AuthorHierarchyValueRange(0));
				listVRs.Add(new NumericHierarchyValueRange(nHiLevel, nHiLevel, subRanges, 0));
			}

			ValueRanges = (listVRs.Count == 0) ? NumericHierarchyValueRangeCollection.Empty : new NumericHierarchyValueRangeCollection(listVRs);
			MaxValueDepth = 6;
		}

		private static readonly Dictionary<string, string> s_dictAlphaCanons = new Dictionary<string, string>();
		private static readonly Dictionary<string, string> s_dictPrologueCanons = new Dictionary<string, string>();
		/// <summary>
		/// Builds names such as alpha2level3zero2. The alpha part appears only when the stored
		/// alpha level is at most the point's depth, and the level part always appears. The zero
		/// part appears when the prologue's 1-based level exists in the point and holds 0; with
		/// prologue 2 and values 12345, 0, 5 it adds zero2.
		/// </summary>
		protected override string DeterminePointRenderCase(NumericHierarchyReferencePoint point)
		{
			var strPieces = new StringBuilder(6);
			int nLevel = point.Values.Count;
			string strValue = Name + point.Values[0].ToString();
			string strClass = s_dictAlphaCanons.GetValueOrDefault(strValue);
			if (strClass != null && Convert.ToInt32(strClass) <= nLevel)
			{
				strPieces.AppendFormat("alpha{0}", strClass);
			}
			strPieces.AppendFormat("level{0}", point.Values.Count.ToString(CultureInfo.InvariantCulture));
			strClass = s_dictPrologueCanons.GetValueOrDefault(strValue);
			if (strClass != null)
			{
				int value = Convert.ToInt32(strClass);
				if (value <= nLevel)
				{
					if (point.Values[value - 1] == 0)
					{
						strPieces.AppendFormat("zero{0}", strClass);
					}
				}
			}
			return strPieces.ToString();
		}

		private AuthorDataType(string strName)
			: base(strName)
		{
		}
	}
}
