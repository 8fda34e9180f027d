using System;
using System.Linq;
using System.Text;
using Sytato.Utility;
using Sytato.Utility.Invariant;

namespace Sytato.DataTypes.Specific
{
	/// <summary>
	/// This class implements <see cref="DataType"/> for WIVU syntax
	/// </summary>
	public sealed class WIVUSyntaxDataType : NumericHierarchyDataTypeBase
	{
		/// <summary>
		/// Creates an instance of the <see cref="WIVUSyntaxDataType"/>.
		/// </summary>
		/// <param name="dtm">The data type manager this data type will be a part of.</param>
		/// <param name="strName">The data type to create. (must be "wivu-syntax")</param>
		[DataTypeCreate("FB8C906B-D5BC-4e55-94BC-DE896A105CE7", "wivu-syntax", Constants.DATATYPENAMEWIVUSYNTAX, Constants.DATATYPENAMEWIVUSYNTAX)]
		public static DataType Create(DataTypeManager dtm, string strName)
		{
			WIVUSyntaxDataType wivudt = new WIVUSyntaxDataType(strName);
			wivudt.Initialize();
			return wivudt;
		}

		/// <summary>
		/// This method is called when the rendering process determines the reference case for a particular point. The data type instance can override to return a
		/// custom reference case that it will handle.
		/// </summary>
		/// <param name="point">The <see cref="NumericHierarchyReferencePoint"/> to be analyzed.</param>
		/// <returns>The determined reference case for this <paramref name="point"/>.</returns>
		protected override string DeterminePointRenderCase(NumericHierarchyReferencePoint point)
		{
			// A sub-type suffix is added only for points with more than one value whose first
			// value is 3 to 7; other first values keep the base case unchanged.
			StringBuilder sb = new StringBuilder(base.DeterminePointRenderCase(point));
			if (point.Values.Count > 1)
			{
				switch (point.Values[0])
				{
					case 3:
						sb.Append("Clause");
						break;
					case 4:
						sb.Append("ClauseAtom");
						break;
					case 5:
						sb.Append("Phrase");
						break;
					case 6:
						sb.Append("PhraseAtom");
						break;
					case 7:
						sb.Append("Subphrase");
						break;
				}
			}
			return sb.ToString();
		}

		/// <summary>
		/// This method converts a WIVU syntax point reference point into a string
		/// </summary>
		/// <param name="point">The <see cref="NumericHierarchyReferencePoint"/> to convert</param>
		/// <returns>The string representation of the point</returns>
		/// <exception cref="FormatException">Thrown if a point value is invalid</exception>
		protected override string PointToStringData(NumericHierarchyReferencePoint point)
		{
			StringBuilder sb = new StringBuilder();
			NumericHierarchyReferencePointValueCollection values = point.Values;
			int nCount = values.Count;
			int nRecognizedFields = 0;
			// Values are one-based indexes into the table; a value past the table end is skipped
			// and not counted, which makes the count check below throw.
			Action<string[], int> action = delegate(string[] array, int index)
			{
				// A value of zero or less gives a negative index, which passes the length test and
				// then throws on array access.
				int nArrayIndex = values[index] - 1;
				if (array.Length > nArrayIndex)
				{
					if (index > 0)
						sb.Append('.');
					sb.Append(array[nArrayIndex]);
					nRecognizedFields++;
				}
			};

			if (nCount > 0)
			{
				int nFirstValue = values[0];
				action(s_astrObjectTypes, 0);
				if (nCount > 1)
				{
					// Which table the second and third values index depends on the object type:
					// clause and clause atom share clause types, but only clauses have a third
					// value.
					if (nFirstValue == 3 || nFirstValue == 4)
					{
						action(s_astrClauseType, 1);
						if (nCount > 2 && nFirstValue == 3)
							action(s_astrClauseConstituentRelation, 2);
					}
					else if (nFirstValue == 5 || nFirstValue == 6)
					{
						action(s_astrPhraseType, 1);
						if (nCount > 2)
							action(nFirstValue == 5 ? s_astrPhraseFunction : s_astrPhraseAtomRelation, 2);
					}
					else if (nFirstValue == 7)
						action(s_astrSubphraseType, 1);
				}
			}
			// Every value must map to a table entry; too many levels for the object type, or an
			// unknown value, gives a FormatException.
			if (nRecognizedFields != nCount)
				throw new FormatException(Messages.InvalidLoadReferenceFormat);
			return sb.ToString();
		}

		/// <summary>
		/// This method converts a string to a WIVU syntax data type reference point.
		/// </summary>
		/// <returns>An array of integers that corresponds to the point values, or an empty array if there is no 
		/// corresponding point.</returns>
		protected override int[] PointValuesFromStringData(StringSegment segData)
		{
			// At most three levels are stored, and unfilled slots stay zero, which the trailing
			// trim removes.
			int[] listValues = new int[3];
			// Splitting an empty string gives one empty field, which matches no object type, so
			// empty input throws.
			string[] listFields = segData.ToString().Split('.');
			int nCount = listFields.Length;
			int nRecognizedFields = 0;
			Action<string[], int> action = delegate(string[] array, int index)
			{
				// Fields past the third are never looked up, so they stay unrecognised and make
				// the count check below fail.
				string strItem = listFields[index];
				if (array.Contains(strItem))
				{
					// The stored value is the one-based position of the first exact,
					// case-sensitive match, the inverse of the printing side.
					listValues[index] = array.FindIndex(delegate(string strOther)
					{
						return strOther == strItem;
					}) + 1;
					nRecognizedFields++;
				}
			};

			if (nCount > 0)
			{
				action(s_astrObjectTypes, 0);
				// This is read after the first lookup so that an unknown object type leaves 0, and
				// no sub-table is consulted.
				int nFirstValue = listValues[0];
				if (nCount > 1)
				{
					if (nFirstValue == 3 || nFirstValue == 4)
					{
						action(s_astrClauseType, 1);
						if (nCount > 2 && nFirstValue == 3)
							action(s_astrClauseConstituentRelation, 2);
					}
					else if (nFirstValue == 5 || nFirstValue == 6)
					{
						action(s_astrPhraseType, 1);
						if (nCount > 2)
							action(nFirstValue == 5 ? s_astrPhraseFunction : s_astrPhraseAtomRelation, 2);
					}
					else if (nFirstValue == 7)
						action(s_astrSubphraseType, 1);
				}
			}
			if (nRecognizedFields != nCount)
				throw new FormatException(Messages.InvalidLoadReferenceFormat);
			// Trailing zeros are trimmed, but every accepted field is at least 1, so only unfilled
			// slots are removed.
			return listValues.TrimEndWhere(delegate(int nValue) { return nValue == 0; }).ToArray();
		}

		/// <summary>
		/// This constructs an instance of the <see cref="WIVUSyntaxDataType"/>.
		/// </summary>
		/// <param name="strName">The data type name we are constructing for.</param>
		private WIVUSyntaxDataType(string strName) : base(strName) { }

		/// <summary>
		/// These are the object types.
		/// </summary>
		private static readonly string[] s_astrObjectTypes = new string[7] { "s", "sa", "cl", "cla", "phr", "pha", "sub" };
		/// <summary>
		/// These are the clause types.
		/// </summary>
		private static readonly string[] s_astrClauseType = new string[31]
		{
			"none", "NullQtl", "NullYqt", "AjCl", "CPen", "Ellp", "Impv", "InfA", "InfC", "MSyn", "NmCl", "PtcA", "PtcP", "Unkn",
			"Voct", "Way0", "WayX", "Wey0", "WeyX", "WQtl", "WXQt", "WxQt", "WXYq", "WxYq", "XQtl", "xQtl", "XxQt", "XxYq",
			"XYqt", "xYqt", "Defc"
		};
		/// <summary>
		/// These are the clause constituent relations.
		/// </summary>
		private static readonly string[] s_astrClauseConstituentRelation = new string[11]
		{
			"none", "Adju", "Attr", "Cmpl", "Coor", "CoVo", "Objc", "Pred", "Resu", "RgRc", "Subj"
		};
		/// <summary>
		/// These are the phrase types.
		/// </summary>
		private static readonly string[] s_astrPhraseType = new string[13]
		{
			"VP", "NP", "PrNP", "AdvP", "PP", "CP", "PPrP", "DPrP", "IPrP", "InjP", "NegP", "InrP", "AdjP"
		};
		/// <summary>
		/// These are the phrase functions.
		/// </summary>
		private static readonly string[] s_astrPhraseFunction = new string[32]
		{
			"none", "Adju", "Cmpl", "Conj", "ExsS", "Exst", "Frnt", "Intj", "IntS", "IrpC", "IrpO", "IrpP", "IrpS", "Loca",
			"Modi", "ModS", "Nega", "NegS", "Objc", "PreC", "Pred", "PreO", "PreS", "PtcO", "PtSp", "Ques", "Rela", "Subj",
			"Supp", "Time", "Unkn", "Voct"
		};
		/// <summary>
		/// These are the phrase atom relations
		/// </summary>
		private static readonly string[] s_astrPhraseAtomRelation = new string[5] { "Appo", "Para", "Link", "Spec", "none" };
		/// <summary>
		/// These are the subphrase types
		/// </summary>
		private static readonly string[] s_astrSubphraseType = new string[14]
		{
			"ADJ", "adj", "ATR", "atr", "DEM", "dem", "MOD", "mod", "PAR", "par", "REG", "reg", "REC", "rec"
		};
	}
}
