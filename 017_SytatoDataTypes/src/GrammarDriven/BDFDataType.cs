/*
 * Builds a grammar-driven data type with five start fields and five end fields. AddTerminals
 * composes two helpers. The first turns a list of field names into a converter that gives each
 * character of a token to the field at the same index. The second registers a start terminal and
 * an end terminal that share one accept test. A separate terminal accepts any token that
 * GreekNumerals maps to a nonzero integer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Sytato.DataTypes;
using Sytato.DataTypes.Grammar;
using Wintellect.PowerCollections;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.Numerals;

namespace Sytato.DataTypes.GrammarDriven
{
	public sealed class BDFDataType : GrammarDrivenDataTypeBase
	{
		#region overrides
		protected override string[] StartHierarchy
		{
			get
			{
				return new string[] {
					"start-field1",
					"start-field2",
					"start-field3",
					"start-field4",
					"start-field5"
				};
			}
		}

		protected override string[] EndHierarchy
		{
			get
			{
				return new string[] {
					"end-field1",
					"end-field2",
					"end-field3",
					"end-field4",
					"end-field5"
				};
			}
		}

		protected override void AddTerminals(Dictionary<string, IProductionElement<string, GrammarParsingResult>> dictElements, Culture culture, ParseType parseType)
		{
			// Character i of the token fills field i, so a token must be at least as long as the
			// field list. The accept regex used below admits exactly two characters for the two
			// fields.
			Func<IEnumerable<string>, Func<string, GrammarParsingResult>> fnCreateConversionFunction
				= seqFields => strToken =>
					{
						GrammarParsingResult result = new GrammarParsingResult(strToken);
						seqFields.ForEach((strField, nIndex) =>
						{
							string strRep = strToken[nIndex].ToString();
							int nGreekVal = GreekNumerals.ToInteger(strRep);
							// A zero from GreekNumerals means the character is not read as Greek.
							// It falls back to an alphabetic value, and its case style comes from
							// comparing it with its uppercase form: "a" gives LowercaseAlphabetic.
							if (nGreekVal == 0)
								result.Fields.Add(strField, new GrammarParsingResult(strRep)
									{
										NumberStyle = strRep == strRep.ToUpperInvariant() ? NumberStyle.UppercaseAlphabetic : NumberStyle.LowercaseAlphabetic,
										NumericValue = AlphabeticNumerals.ToInteger(strRep),
										ReferenceStart = 0,
										ReferenceLength = 1,
									});
							else
								result.Fields.Add(strField, new GrammarParsingResult(strRep)
									{
										NumberStyle = NumberStyle.Greek,
										NumericValue = nGreekVal,
										ReferenceStart = 0,
										ReferenceLength = 1,
									});
						});

						result.ReferenceStart = 0;
						// Each field spans one character, so the token's total length equals the
						// field count, which is 2 for every registration below.
						result.ReferenceLength = result.Fields.Sum(field => field.Value.ReferenceLength);

						return result;
					};

			Action<string, IEnumerable<string>, Func<string, bool>> fnAddMixedNormalSingle = (strName, seqFields, fnAccept) =>
			{
				// The same field list is prefixed once with "start-" and once with "end-", so each
				// terminal fills the matching fields on its own side.
				dictElements.Add("start-" + strName + "-default", new Terminal<string, GrammarParsingResult>(
						fnCreateConversionFunction(seqFields.Select(strField => "start-" + strField)), fnAccept));
				dictElements.Add("end-" + strName + "-default", new Terminal<string, GrammarParsingResult>(
						fnCreateConversionFunction(seqFields.Select(strField => "end-" + strField)), fnAccept));
			};

			// The three registrations differ only in their keys. All fill field4 and field5 and
			// accept one ASCII letter followed by one character from the Greek Unicode block.
			fnAddMixedNormalSingle("Field4Field5", new string[] { "field4", "field5" }, strToken => Regex.IsMatch(strToken, @"^[a-zA-Z]\p{IsGreek}$"));
			fnAddMixedNormalSingle("Field4ParensField5Parens", new string[] { "field4", "field5" }, strToken => Regex.IsMatch(strToken, @"^[a-zA-Z]\p{IsGreek}$"));
			fnAddMixedNormalSingle("Field4SquareBracketField5SquareBracket", new string[] { "field4", "field5" }, strToken => Regex.IsMatch(strToken, @"^[a-zA-Z]\p{IsGreek}$"));

			dictElements.Add("greek", new Terminal<string, GrammarParsingResult>(str =>
				{
					return new GrammarParsingResult(str)
					{
						NumberStyle = NumberStyle.Greek,
						NumericValue = GreekNumerals.ToInteger(str),
					};
				},
				str => GreekNumerals.ToInteger(str) != 0, "greek"));
		}

		#endregion

		public BDFDataType(string strName)
			: base(strName)
		{
		}

		public static DataType Create(DataTypeManager dtm, string strName)
		{
			BDFDataType dt = new BDFDataType(strName);
			dt.Initialize();
			return dt;
		}

	}
}
