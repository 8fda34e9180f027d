using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using Sytato.DataTypes.Bible;
using Sytato.DataTypes.Grammar; // Terminal
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.Numerals;


namespace Sytato.DataTypes.GrammarDriven
{
    /// <summary>
    /// Represents a grammar driven, numbers with letters type of data type.
    /// </summary>
    public sealed class ToseftaDataType : GrammarDrivenDataTypeBase
    {
        /// <summary>
        /// The third segment is accepted only as 0, 1, 2 or 3 and only directly after "6.1.", enforced
        /// by the lookbehind. The letter suffix is one letter or the same letter doubled, such as
        /// "a" or "aa", and may only follow the fifth segment.
        /// </summary>
        static readonly Regex s_reToseftaDataTypeReference
            = new Regex(@"^(?'segment1'[0-9]+)(\.(?'segment2'[0-9]+)(\.(?'segment3'(?<=6\.1\.)[0123]))?(\.(?'segment4'[0-9]+)(\.(?'segment5'[0-9]+)(\.(?'letters'(?'firstletter'[a-z])\k'firstletter'?))?)?)?)?$",
                RegexOptions.CultureInvariant | RegexOptions.ExplicitCapture);

        /// <summary>
        /// Both terminals share the same acceptance rule and differ only in case and NumberStyle.
        /// Dictionary.Add throws ArgumentException if either key is already in dictElements, so
        /// these names must stay distinct from other terminal names.
        /// </summary>
        protected override void AddTerminals(Dictionary<string, Grammar.IProductionElement<string, GrammarParsingResult>> dictElements,
                                             Culture culture, ParseType parseType)
        {
            // Add new style letter terminals
            dictElements.Add("upper-letter-extended", new Terminal<string, GrammarParsingResult>(
                delegate(string str)
                {
                    // NumericValue is whatever AlphabeticNumerals.ToInteger gives for the one- or
                    // two-letter token that passed the test below.
                    return new GrammarParsingResult(str)
                    {
                        NumberStyle = NumberStyle.UpperAlpha,
                        NumericValue = AlphabeticNumerals.ToInteger(str),
                    };
                },
                delegate(string str)
                {
                    // Accepts one letter or two identical letters that upper-casing leaves
                    // unchanged: "A" and "AA" pass, while "Ab", "AB" and "a" fail. An empty string
                    // stops at the length test, so str[0] is never read.
                    return ((str.Length == 1) ||
                            ((str.Length == 2) && (str[0] == str[1])))
                    && char.IsLetter(str[0]) && (str == str.ToUpperInvariant());
                }, "upper-letter-extended"));

            dictElements.Add("lower-letter-extended", new Terminal<string, GrammarParsingResult>(
                delegate(string str)
                {
                    return new GrammarParsingResult(str)
                    {
                        NumberStyle = NumberStyle.LowerAlpha,
                        NumericValue = AlphabeticNumerals.ToInteger(str),
                    };
                },
                delegate(string str)
                {
                    // Mirror of the upper-case test: "b" and "bb" pass and "B" fails. A letter
                    // with no case forms passes both tests, so it satisfies both terminals.
                    return ((str.Length == 1) ||
                            ((str.Length == 2) && (str[0] == str[1])))
                    && char.IsLetter(str[0]) && (str == str.ToLowerInvariant());
                }, "lower-letter-extended"));
        }

        /// <summary>
        /// One start field per value position: five numeric segments and the letter suffix. A new
        /// array is built on each read.
        /// </summary>
        protected override string[] StartHierarchy
        {
          get { return new string[] { "start-field1", "start-field2", "start-field3", "start-field4", "start-field5", "start-field6" }; }
        }

        protected override string[] EndHierarchy
        {
          // End-field counterpart of StartHierarchy, with the same six positions.
          get { return new string[] { "end-field1", "end-field2", "end-field3", "end-field4", "end-field5", "end-field6" }; }
        }



        /// <summary>
        /// Takes the base render case and appends a word picked by the first value when the point
        /// has at least two values. For example, [3, 2] gets "nashim" appended, while [3], or a
        /// first value outside 1 to 6, leaves the base string unchanged.
        /// </summary>
        protected override string DeterminePointRenderCase(NumericHierarchyReferencePoint point)
        {
          StringBuilder sb = new StringBuilder(base.DeterminePointRenderCase (point));

          if (point.Values.Count > 1)
          {
            switch( point.Values[0])
            {
              case 1:
                sb.Append ("zeraim");
                break;

              case 2:
                sb.Append ("moed");
                break;

              case 3:
                sb.Append ("nashim");
                break;

              case 4:
                sb.Append ("nezaqin");
                break;

              case 5:
                sb.Append ("qodashin");
                break;

              case 6:
                sb.Append ("toharot");
                break;
            }
          }

          return sb.ToString ();
        }



        protected override string PointToStringData(NumericHierarchyReferencePoint point)
        {
            StringBuilder sb = new StringBuilder();

            NumericHierarchyReferencePointValueCollection values = point.Values;
            int nCount = values.Count;

            if (nCount > 0)
            {
              sb.Append(values[0].ToString(CultureInfo.InvariantCulture));

              if (nCount > 1)
              {
                sb.Append(".");
                sb.Append(values[1].ToString(CultureInfo.InvariantCulture));

                if (nCount > 2)
                {
                  // Zero marks an absent third segment. It is inserted by the parser so the later
                  // levels keep fixed positions. Under the first toharot tractate the zero is
                  // written when a chapter follows, so the chapter is not read back as the third segment.
                  if (values[2] != 0 || nCount > 3 && values[0] == 6 && values[1] == 1)
                  {
                      sb.Append(".");
                      sb.Append(values[2].ToString(CultureInfo.InvariantCulture));
                  }

                  // The fourth value is written even when the third was skipped, so [2, 3, 0, 4]
                  // gives "2.3.4".
                  if (nCount > 3)
                  {
                      sb.Append(".");
                      sb.Append(values[3].ToString(CultureInfo.InvariantCulture));

                      if (nCount > 4)
                      {
                          sb.Append(".");
                          sb.Append(values[4].ToString(CultureInfo.InvariantCulture));

                          if (nCount > 5)
                          {
                              sb.Append (".");
                              // The sixth value is the letter suffix, so it goes back through
                              // AlphabeticNumerals in lower case rather than as digits.
                              sb.Append(AlphabeticNumerals.ToLowerCaseString(values[5]));
                          }
                      }
                  }
                }
              }
            }

            return sb.ToString();
        }

        protected override int[] PointValuesFromStringData(StringSegment segData)
        {
            List<int> values = new List<int>();
            // The optional third-segment group is tried first, so "6.1.2" parses with 2 as the
            // third segment. "6.1.4" falls through to the fourth segment, because 4 is outside 0
            // to 3.
            Match m = s_reToseftaDataTypeReference.Match(segData.ToString());

            if (!m.Success)
            {
                // Any text the pattern rejects, including an empty string, raises FormatException
                // naming segData.Owner rather than the segment text itself.
                throw new System.FormatException(StringUtility.FormatInvariant("The string '{0}' has an invalid format.",
                                                                               segData.Owner));
            }

            if (m.Groups["segment1"].Success)
            {
                // The pattern does not limit digit count, so Int32.Parse still throws
                // OverflowException for numbers beyond the Int32 range.
                values.Add(Int32.Parse(m.Groups["segment1"].Value, CultureInfo.InvariantCulture));
            }

            if (m.Groups["segment2"].Success)
            {
                values.Add(Int32.Parse(m.Groups["segment2"].Value, CultureInfo.InvariantCulture));
            }

            if (m.Groups["segment3"].Success)
            {
                values.Add(Int32.Parse(m.Groups["segment3"].Value, CultureInfo.InvariantCulture));
            }

            if (m.Groups["segment4"].Success)
            {
              // Keeps the fourth segment at index 3 even when the third is absent;
              // PointToStringData drops this 0 again, except under "6.1." before a chapter.
              if (!m.Groups["segment3"].Success)
              {
                values.Add(0);
              }
              values.Add(Int32.Parse(m.Groups["segment4"].Value, CultureInfo.InvariantCulture));
            }

            if (m.Groups["segment5"].Success)
            {
                values.Add(Int32.Parse(m.Groups["segment5"].Value, CultureInfo.InvariantCulture));
            }

            if (m.Groups["letters"].Success)
            {
                // The letter suffix can only follow segment5, and segment4 always fills index 3,
                // so the letter value always lands at index 5.
                values.Add(AlphabeticNumerals.ToInteger(m.Groups["letters"].Value));
            }

            return values.ToArray();
        }

		public ToseftaDataType(string strName)
			: base(strName)
		{
		}

		/// <summary>
		/// Factory that runs Initialize on the new instance before handing it out as a DataType.
		/// </summary>
		public static DataType Create(DataTypeManager dtm, string strName)
		{
			ToseftaDataType dt = new ToseftaDataType(strName);
			dt.Initialize();
			return dt;
		}
    }
}
