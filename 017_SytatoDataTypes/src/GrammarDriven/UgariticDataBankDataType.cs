/*
 * Parses and formats dotted references whose first three segments are numbers and whose fourth and
 * fifth segments may each be a number or one lower-case letter. Each of the last two segments is
 * stored as a pair: a type flag, 0 for a number or 1 for a letter, followed by its value. A parsed
 * point therefore holds 1, 2, 3, 5 or 7 values. PointToStringData reads those pairs back for
 * points with more than four values and passes shorter, all-numeric points to the base class.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using Sytato.Utility;
using Sytato.Utility.Numerals;


namespace Sytato.DataTypes.GrammarDriven
{
    /// <summary>
    /// Represents a grammar driven, numbers with letters type of data type.
    /// </summary>
    public sealed class UgariticDataBankDataType : GrammarDrivenDataTypeBase
    {
        /// <summary>
        /// The pattern uses IgnorePatternWhitespace, so its layout spaces and line breaks are not
        /// matched. A letter segment is exactly one character from a to z, and the fourth and fifth
        /// segments can only follow three numbers.
        /// </summary>
        static readonly Regex s_reUdbDataTypeReference
          = new Regex(@"^
  (?'segment1'[0-9]+)
  (\. (?'segment2'[0-9]+)
   (\. (?'segment3'[0-9]+)
    (\. (
    (?'segment4'[0-9]+) | (?'segment4letter'[a-z]) 
    )
     (\. (
     (?'segment5'[0-9]+) | (?'segment5letter'[a-z]) )
    )?
    )?
   )?
  )?
$",
                RegexOptions.CultureInvariant | RegexOptions.ExplicitCapture | RegexOptions.IgnorePatternWhitespace);

        /// <summary>
        /// Example: [12, 3, 4, 1, v, 0, 7], where v is the value of "b", is written "12.3.4.b.7". A
        /// six-value point writes only the first pair, and points of four or fewer values go to the
        /// base class unchanged.
        /// </summary>
        protected override string PointToStringData(NumericHierarchyReferencePoint point)
        {
            StringBuilder sb = new StringBuilder();

            NumericHierarchyReferencePointValueCollection  values = point.Values;

            // This hierarchy is funky because a mixture of comparitor letters (a,b,c, etc.) and numbers is allowed.
            if (values.Count > 4)
            {
              sb.Append (values[0].ToString (CultureInfo.InvariantCulture));
              sb.Append (".");
              sb.Append (values[1].ToString (CultureInfo.InvariantCulture));
              sb.Append (".");
              sb.Append (values[2].ToString (CultureInfo.InvariantCulture));
              sb.Append (".");

              // Index 3 is the flag of the fourth segment; 1 means index 4 holds a letter value.
              if (values[3] == 1)
              {
                sb.Append (AlphabeticNumerals.ToLowerCaseString (values[4]));
              }
              else
              {
                sb.Append (values[4].ToString (CultureInfo.InvariantCulture));
              }

              // Only a complete second pair is written. Here the flag at index 5 is tested for 0,
              // while the first flag was tested for 1; the two tests agree for the 0 and 1 flags
              // the parser writes.
              if (values.Count == 7)
              {
                sb.Append (".");
                
                if (values[5] == 0)
                {
                  sb.Append (values[6].ToString (CultureInfo.InvariantCulture));
                }
                else
                {
                  sb.Append (AlphabeticNumerals.ToLowerCaseString (values[6]));
                }
              }
              return sb.ToString ();
            }
            else
            {
              // Call the base class so we can format the level that has no letters
              return base.PointToStringData(point);
            }
        }


        protected override int[] PointValuesFromStringData(StringSegment segData)
        {
            List<int> values = new List<int>();
            Match m = s_reUdbDataTypeReference.Match(segData.ToString());

            if (!m.Success)
            {
                throw new System.FormatException(StringUtility.FormatInvariant("The string '{0}' has an invalid format.",
                                                                               segData.Owner));
            }

            if (m.Groups["segment1"].Success)
            {
                // The pattern does not limit digit count, so large digit runs still make
                // Int32.Parse throw OverflowException.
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
              // The flag written before each value tells PointToStringData whether to print it
              // back as digits or as a letter.
              values.Add(0);
              values.Add(Int32.Parse(m.Groups["segment4"].Value, CultureInfo.InvariantCulture));
            }
            else
            if (m.Groups["segment4letter"].Success)
            {
              values.Add(1);
              values.Add(AlphabeticNumerals.ToInteger (m.Groups["segment4letter"].Value));
            }

            if (m.Groups["segment5"].Success)
            {
              values.Add(0);
              values.Add(Int32.Parse(m.Groups["segment5"].Value));
            }
            else
            if (m.Groups["segment5letter"].Success)
            {
              values.Add(1);
              values.Add(AlphabeticNumerals.ToInteger (m.Groups["segment5letter"].Value));
            }

            return values.ToArray();
        }

        public UgariticDataBankDataType(string strName)
          : base(strName)
        {
        }
        
        /// <summary>
        /// Pairs construction with Initialize before returning the instance.
        /// </summary>
        public static DataType Create(DataTypeManager dtm, string strName)
        {
            UgariticDataBankDataType dt = new UgariticDataBankDataType(strName);
            dt.Initialize();
            return dt;
        }

        /// <summary>
        /// Seven positions: three numbers followed by two flag-value pairs.
        /// </summary>
        protected override string[] StartHierarchy
        {
          get { return new string[] { "start-field1", "start-field2", "start-field3", "start-field4", "start-field5", "start-field6", "start-field7" }; }
        }

        protected override string[] EndHierarchy
        {
          get { return new string[] { "end-field1", "end-field2", "end-field3", "end-field4", "end-field5", "end-field6", "end-field7" }; }
        }
    }

}
