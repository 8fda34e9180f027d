using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using Sytato.DataTypes;
using Sytato.Utility;
using Sytato.Utility.Numerals;
using Wintellect.PowerCollections;

namespace Sytato.DataTypes.GrammarDriven
{
	/// <summary>
	/// A data type for PdRK references. Expects values such as 206.a,
	/// s.5, etc.
	/// </summary>
	/// <remarks>
	/// This data type is similar to the PhiloDataType, except that
	/// the second and third fields are merged and letters are displayed
	/// instead of numbers when necessary. PdRK Vol. III is also NOT
	/// consistent with the collective use.
	/// </remarks>
	public sealed class PdRKDataType : GrammarDrivenDataTypeBase
	{
		/// <inheritdoc />
		protected override string DeterminePointRenderCase(
			NumericHierarchyReferencePoint point)
		{
			// A leading 1 marks a numeric first segment followed by a numeric second segment (e.g.
			// "206.5"), and gets its own render case.
			if (point.Values[0] == 1)
				return base.DeterminePointRenderCase (point) + "one1";

			return base.DeterminePointRenderCase (point);
		}

		/// <inheritdoc />
		protected override string PointToStringData(NumericHierarchyReferencePoint point)
		{
			StringBuilder builder = new StringBuilder ();
			NumericHierarchyReferencePointValueCollection values = point.Values;
			int count = values.Count;
			
			// values[0] is a type tag and not shown: 0 means a numeric segment with a lettered or
			// missing second, 1 means both numeric, 2 means a lettered first segment. A point with
			// fewer than two values renders empty.
			if (count > 1)
			{
				int type = values[0];

				// Type 2 writes a literal "s." because the letters of the first segment are not
				// stored, e.g. "s.5" parses to [2,5] and back.
				if (type == 2)
					builder.Append ("s.");
				builder.Append (values[1].ToString (CultureInfo.InvariantCulture));
				
				if (count > 2)
				{
					// Type 0 writes its second value as letters, so "206.a" becomes [0,206,1] and
					// back, given that "a" maps to 1.
					if (type == 0)
						builder.Append ( "." + AlphabeticNumerals.ToLowerCaseString (values[2]));
					else
						builder.Append ( "." + values[2].ToString (CultureInfo.InvariantCulture));
				}
			}

			return builder.ToString ();
		}

		/// <summary>
		/// A regular expression that parses a string in a reference format into
		/// its individual components.
		/// </summary>
		private static readonly Regex s_rePdRKDataTypeReference =
			new Regex (@"^((?'segment1number'[0-9]+)|(?'segment1letter'[a-z]+))(\.((?'segment2number'[0-9]+)|(?'segment2letter'[a-z]+))(\.(?'segment3'[0-9]+))?)?$",
			RegexOptions.ExplicitCapture | RegexOptions.IgnorePatternWhitespace
			| RegexOptions.CultureInvariant);

		/// <inheritdoc />
		protected override int[] PointValuesFromStringData (StringSegment segData)
		{
			List<int> list = new List<int>();

			Match m = s_rePdRKDataTypeReference.Match (segData.ToString ());

			if ( ! m.Success )
				throw new FormatException (StringUtility.FormatInvariant (
					"The string '{0}' has an invalid format.", segData.Owner ));
			
			if (m.Groups["segment1number"].Success)
			{
				// The tag is chosen by looking ahead at the second segment, so the tag comes
				// before the number it describes.
				if (m.Groups["segment2number"].Success)
					list.Add(1);
				else
					list.Add(0);

				list.Add (Int32.Parse (m.Groups["segment1number"].Value, NumberStyles.None, CultureInfo.InvariantCulture));
			}
			else if (m.Groups["segment1letter"].Success)
				list.Add(2);
			
			// For type 1 the second segment is the number; for type 2 it is whatever follows "s.".
			if (m.Groups["segment2number"].Success)
				list.Add (Int32.Parse (m.Groups["segment2number"].Value, NumberStyles.None, CultureInfo.InvariantCulture));
			else if (m.Groups["segment2letter"].Success)
				list.Add (AlphabeticNumerals.ToInteger (m.Groups["segment2letter"].Value));

			if (m.Groups["segment3"].Success)
				list.Add (Int32.Parse (m.Groups["segment3"].Value, NumberStyles.None, CultureInfo.InvariantCulture));
		
			return list.ToArray ();
		}

		public PdRKDataType (string strName) : base (strName) {}
		
		/// <summary>
		/// Creates an instance of the same name with the specified type
		/// manager.
		/// </summary>
		/// <param name="dtm">
		/// The datatype manager to contain the new instance.
		/// </param>
		/// <param name="strName">
		/// The name of the new instance.
		/// </param>
		/// <returns>
		/// The new instance of <see cref="PdRKDataType" />.
		/// </returns>
		public static DataType Create(DataTypeManager dtm, string strName)
		{
			PdRKDataType dataType = new PdRKDataType(strName);
			dataType.Initialize();
			return dataType;
		}

		/// <inheritdoc />
		protected override string[] StartHierarchy
		{
			get { return new string[] { "start-field1", "start-field2", "start-field3" }; }
		}

		/// <inheritdoc />
		protected override string[] EndHierarchy
		{
			get { return new string[] { "end-field1", "end-field2", "end-field3" }; }
		}
	}
}
