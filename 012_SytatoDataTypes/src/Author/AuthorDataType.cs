/*
 * Defines a numeric hierarchy data type whose first level is stored as an eight-character canon:
 * four digits, a period, then three digits. Any deeper levels are written as plain
 * period-separated integers. The permitted first-level numbers come from flat 'value' elements in
 * the XML definition. Each may name an alpha level and a prologue level, held in static
 * dictionaries that every instance shares, keyed by the type name plus the number.
 * DeterminePointRenderCase reads those entries, so it sees them only after ReadValueRanges has run
 * for that type.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using System.Text;
using Sytato.Globalization;
using Sytato.RichText;
using Sytato.Utility;
using Wintellect.PowerCollections;

namespace Sytato.DataTypes.Author
{
	/// <summary/>
	/// <remarks/>
	public sealed class AuthorDataType : NumericHierarchyDataTypeBase
	{
		/// <summary/>
		public const int MaximumLevel = 6;

		/// <summary/>
		/// <param name="dtm"></param>
		/// <param name="strName"></param>
		/// <returns></returns>
		/// <remarks/>
		static public DataType Create( DataTypeManager dtm, string strName )
		{
			// The constructor is private, so instances come only from here, and Initialize is
			// called before the instance is returned.
			AuthorDataType result = new AuthorDataType( strName );

			result.Initialize();

			return result;
		}

		/// <summary/>
		/// <param name="point"></param>
		/// <returns></returns>
		/// <remarks/>
		protected override string PointToStringData( NumericHierarchyReferencePoint point )
		{
			// The first level becomes the canon and deeper levels follow as invariant digits, e.g.
			// [12345, 2, 7] gives "0012.345.2.7".
			string s = NumberToCanon( point.Values[0] );

			if ( point.Values.Count > 1 )
			{
				s += "." + StringUtility.Join( point.Values.Skip( 1 ).Select( n => n.ToString( CultureInfo.InvariantCulture ) ), "." );
			}

			return s;
		}

		/// <summary/>
		/// <param name="segData"></param>
		/// <returns></returns>
		/// <remarks/>
		protected override int[] PointValuesFromStringData( StringSegment segData )
		{
			var values = new List<int>();

			// Input shorter than eight characters yields an empty array, which DoCreateReference
			// rejects, so PointFromStringData throws FormatException.
			if ( segData.Length >= 8 )
			{
				values.Add( CanonToNumber( segData.Substring( 0, 8 ).ToString() ) );

				// Later levels are read only when a period follows the canon; the remainder goes
				// through the base split-and-parse, so "0012.345.2.7" gives [12345, 2, 7].
				if ( segData.Length > 8 && segData[8] == '.' )
				{
					StringSegment ssRest = segData.Substring(9);

					values.AddRange( base.PointValuesFromStringData( ssRest ) );
				}
			}

			return values.ToArray();
		}

		/// <summary/>
		/// <param name="strCanon"></param>
		/// <returns></returns>
		/// <remarks/>
		static private int CanonToNumber( string strCanon )
		{
			// Removing the period at index 4 turns "0012.345" into "0012345", which parses as
			// 12345; any other shape throws FormatException.
			if ( strCanon[4] == '.' )
			{
                return int.Parse(strCanon.Remove(4, 1), CultureInfo.InvariantCulture);
			}

            throw new FormatException();
		}

		/// <summary/>
		/// <param name="nIn"></param>
		/// <returns></returns>
		/// <remarks/>
		static private string NumberToCanon( int nIn )
		{
			string s = nIn.ToString( CultureInfo.InvariantCulture );

			// Numbers with fewer than seven digits are left-padded with zeros, so 5 becomes
			// "0000005" and then "0000.005".
			if ( s.Length < 7 )
			{
				s = new string( '0', 7 - s.Length ) + s;
			}

			return s.Substring( 0, 4 ) + "." + s.Substring( 4, 3 );
		}

		/// <summary/>
		/// <param name="seqInfo"></param>
		/// <remarks/>
		protected override void ReadSpecializedDataTypeInfo( IEnumerator<XmlReader> seqInfo )
		{
			using ( XmlReader readerValues = seqInfo.Current )
			{
				Verify.IsTrue( readerValues.LocalName == "values" );
				ReadValueRanges( readerValues );
			}

			Verify.IsTrue( seqInfo.MoveNext() );
		}

		/// <summary>
		/// Loads all of the values from the given <see cref="XmlReader"/> and stores them as the tree of value ranges.
		/// </summary>
		/// <param name="readerValues">The <see cref="XmlReader"/> to load values from.</param>
		private void ReadValueRanges(XmlReader readerValues)
		{
			List<NumericHierarchyValueRangeBase> listRanges = new List<NumericHierarchyValueRangeBase>();
			readerValues.ForEachChildNode(readerValue =>
			{
				// Only flat 'value' elements are accepted, with no 'value-range' or nesting, and
				// every number gets the same single child range. DoCreateReference binary-searches
				// these ranges, so numbers must appear in ascending order.
				if (readerValue.LocalName != "value")
				{
					throw new InvalidOperationException();
				}

				int nNumber = int.Parse(readerValue.GetAttribute("number", ""), NumberStyles.None, CultureInfo.InvariantCulture);

				string strAlphaField = readerValue.GetAttribute("alpha-field");

				if(!String.IsNullOrEmpty(strAlphaField))
				{
					// The key joins the type name and the number, so differently named author
					// types keep separate entries in the shared dictionaries; a repeated number
					// overwrites the earlier field.
					s_dictAlphaCanons[Name + nNumber.ToString(CultureInfo.InvariantCulture)] = strAlphaField;
				}

				string strPrologueField = readerValue.GetAttribute("prologue-field");

				if(!String.IsNullOrEmpty(strPrologueField))
				{
					s_dictPrologueCanons[Name + nNumber.ToString(CultureInfo.InvariantCulture)] = strPrologueField;
				}

				NumericHierarchyValueRangeCollection children = new NumericHierarchyValueRangeCollection(new AuthorHierarchyValueRange[] { new AuthorHierarchyValueRange(0) });
				listRanges.Add(new NumericHierarchyValueRange(nNumber, nNumber, children, NumericHierarchyValueRangeFlags.None));
			});

			listRanges.TrimExcess();
			ValueRanges = new NumericHierarchyValueRangeCollection(listRanges.Count == 0 ? null : listRanges);

			// The depth is fixed at MaximumLevel rather than derived from the XML, so points of up
			// to six levels pass the depth check in DoCreateReference.
			MaxValueDepth = MaximumLevel;
		}

		/// <summary/>
		/// <param name="point"></param>
		/// <returns></returns>
		/// <remarks/>
		protected override string DeterminePointRenderCase( NumericHierarchyReferencePoint point )
		{
			StringBuilder sb = new StringBuilder(MaximumLevel);
			int nLevel = point.Values.Count;

			// Example: values [12345, 0, 3] with alpha field "2" and prologue field "2" give
			// "alpha2level3zero2". The alpha prefix is added only when its level does not exceed
			// the point's depth.
			string key = Name + point.Values[0];

			string strAlphaField = s_dictAlphaCanons.GetValueOrDefault(key);

			if(strAlphaField != null && Convert.ToInt32(strAlphaField) <= nLevel)
			{
				sb.AppendFormat("alpha{0}", strAlphaField);
			}

			sb.AppendFormat("level{0}", point.Values.Count.ToString(CultureInfo.InvariantCulture));

			string strPrologueField = s_dictPrologueCanons.GetValueOrDefault(key);

			if(strPrologueField != null)
			{
				int nPrologueField = Convert.ToInt32(strPrologueField);

				// The prologue field is a one-based level, and only that level is tested for zero,
				// whereas the base marks every zero level.
				if(nPrologueField <= nLevel && point.Values[nPrologueField - 1] == 0)
				{
					sb.AppendFormat("zero{0}", strPrologueField);
				}
			}

			return sb.ToString();
		}

		/// <summary/>
		/// <param name="strName"></param>
		/// <remarks/>
		private AuthorDataType( string strName )
			: base( strName )
		{
		}

		static private readonly Dictionary<string, string> s_dictAlphaCanons = new Dictionary<string, string>();
		static private readonly Dictionary<string, string> s_dictPrologueCanons = new Dictionary<string, string>();
	}
}
