/*
 * Converts Aramaic inscription references between dotted text and the integer values of a numeric
 * hierarchy point for the grammar-driven base class. Parsing matches one regular expression and
 * fills four slots: inscription, letter numeral (zero when absent), then up to two numbers.
 * Formatting writes the slots back and skips a zero letter. A reference ending in an explicit 0 is
 * kept at three values, and DeterminePointRenderCase gives that shape its own render case names.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Text;

using SytatoData = Sytato.DataTypes;
using Sytato.Utility;
using LibUtilityNumerals = Sytato.Utility.Numerals;

using System.Text.RegularExpressions;



namespace Sytato.DataTypes.GrammarDriven
{
    /// <summary>
    /// This class contains the logic to process a reference for the AramaicInscriptionsDataType.
    /// </summary>
    public sealed class AramaicInscriptionsDataType : GrammarDrivenDataTypeBase
    {
        /// <summary>
        /// Gives a render case name to points with exactly three values whose third is zero, which
        /// is the shape PointValuesFromStringData keeps for a reference ending in an explicit 0.
        /// All other points fall back to the base class.
        /// </summary>
        protected override string DeterminePointRenderCase(NumericHierarchyReferencePoint point)
        {
            NumericHierarchyReferencePointValueCollection ptvals = point.Values;

            if (ptvals.Count == 3 && ptvals[2] == 0)
            {
                // A nonzero second value means a letter was given. Inscription 7, a letter numeral
                // and then 0 gives level3zero3, while [7, 0, 0], parsed from "7.0", gives
                // level3zero3zero2.
                if (ptvals[1] != 0)
                    return "level3zero3";
                
                return "level3zero3zero2";
            }

            return base.DeterminePointRenderCase(point);
        }

        /// <summary>
        /// Slot one is written as a lowercase alphabetic numeral when it is nonzero. Slots two and
        /// three are plain numbers, and a fifth value, if present, is written as a lowercase
        /// letter. For example, [12, 0, 5] becomes "12.5" and [7, 0, 0] becomes "7.0".
        /// </summary>
        protected override string PointToStringData(NumericHierarchyReferencePoint point)
        {
            StringBuilder sb = new StringBuilder();
            NumericHierarchyReferencePointValueCollection ptvals = point.Values;
            int ptvalcount = ptvals.Count;

            if (ptvalcount > 0)
            {
                sb.Append(ptvals[0].ToString());
                if (ptvalcount > 1)
                {
                    int nLetter = ptvals[1];

                    if (nLetter != 0)
                    {
                        // Zero means no letter.
                        sb.Append('.');
                        sb.Append(LibUtilityNumerals.AlphabeticNumerals.ToLowerCaseString(nLetter));
                    }
                    
                    if (ptvalcount > 2)
                    {
						// Pull the value out.
						int value = ptvals[2];
						// Put the period in.
						sb.Append('.');
						// Put the value in.
						sb.Append(value.ToString());
                        if (ptvalcount > 3)
                        {
							value = ptvals[3];
							// Put the period in.
							sb.Append('.');
							// Put the value in.
							sb.Append(value.ToString());
                            if (ptvalcount > 4)
                            {
                                int nLine = ptvals[4];

                                // Put the period in.
                                sb.Append('.');
                                sb.Append(LibUtilityNumerals.AlphabeticNumerals.ToLowerCaseString(nLine));
                            }
                        }
                    }
                }
            }
            
            return sb.ToString();
        }     


        /// <summary>
        /// A number directly after the inscription goes to slot two, not slot one, so slot one
        /// stays zero for no letter and formats the same as a lettered reference without its
        /// letter. A failed match throws FormatException naming the owning string. A digit run too
        /// large for int makes int.Parse throw OverflowException.
        /// </summary>
        protected override int[] PointValuesFromStringData(StringSegment segData)
        {
            int[] values = new int[4];

            Match m = s_reStringFormatReference.Match(segData.ToString());
            // Set when the last parsed value sits in slot two and is zero; it keeps that explicit
            // 0 from being trimmed away as an empty slot.
            bool fLastSegmentMustBePositive = false;

            if (!m.Success)
            {
                throw new FormatException(StringUtility.FormatInvariant("The string '{0}' has an invalid format.", segData.Owner));
            }

            Group gInscription = m.Groups["inscription"];
            if (gInscription.Success)
            {
                values[0] = int.Parse(gInscription.Value);
                Group gVoicing = m.Groups["letter"];
                Group gFirstNumber = m.Groups["firstNumber"];
                if (gVoicing.Success)
                {
                    values[1] = LibUtilityNumerals.AlphabeticNumerals.ToInteger(gVoicing.Value);
                    Group gSecondNumber = m.Groups["secondNumber"];
                    if (gSecondNumber.Success)
                    {
                        values[2] = int.Parse(gSecondNumber.Value);
                        if (values[2] == 0)
                        {
                            fLastSegmentMustBePositive = true;
                        }
                        Group gThirdNumber = m.Groups["thirdNumber"];
                        if (gThirdNumber.Success)
                        {
                            fLastSegmentMustBePositive = false;
                            values[3] = int.Parse(gThirdNumber.Value);
                        }
                    }
                }
                else if (gFirstNumber.Success)
                {
                    values[2] = int.Parse(gFirstNumber.Value);
                    if (values[2] == 0)
                    {
                        fLastSegmentMustBePositive = true;
                    }
                    Group gSecondNumber = m.Groups["secondNumber"];
                    if (gSecondNumber.Success)
                    {
                        // A following number now ends the reference, so the zero in slot two is no
                        // longer last and the flag is cleared, e.g. "7.0.3".
                        fLastSegmentMustBePositive = false;
                        values[3] = int.Parse(gSecondNumber.Value);
                    }
                }
            }

            // Without a flagged zero, the array goes to TrimEndWhere with a predicate matching
            // zero, so the unused trailing slots are dropped.
            if (!fLastSegmentMustBePositive)
                return values.TrimEndWhere(nValue => nValue == 0).ToArray();

            // With the flag set, exactly three values are returned. "7.0" fills [7, 0, 0, 0] and
            // comes back as [7, 0, 0], matching the three-value case in DeterminePointRenderCase.
            int[] allValues = new int[3];

            for (int i = 0; i < 3; i++)
                allValues[i] = values[i];

            return allValues;
        }

        /// <summary>
        /// Inscription digits, then optionally a number or a letter a to d, then up to two more
        /// dotted numbers. IgnoreCase also admits A to D, and ExplicitCapture keeps only the named
        /// groups.
        /// </summary>
        private static readonly Regex s_reStringFormatReference =
			new Regex(@"^(?'inscription'[0-9]+)(\.((?'firstNumber'[0-9]+)|(?'letter'[a-d]))(\.(?'secondNumber'[0-9]+)(\.(?'thirdNumber'[0-9]+))?)?)?$",
				RegexOptions.CultureInvariant |
				RegexOptions.ExplicitCapture |
				RegexOptions.IgnoreCase |
				RegexOptions.IgnorePatternWhitespace);

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="strName">The name of the data type.</param>
        public AramaicInscriptionsDataType(string strName)
            : base(strName)
        {
            // empty
        }

        /// <summary>
        /// Creates a new AramaicInscriptionsDataType object.
        /// </summary>
        /// <param name="dtm">The DataTypeManager that uses this factory function.</param>
        /// <param name="strName">The name of the data type.</param>
        /// <returns>A new AramaicInscriptionsDataType data type.</returns>
        public static SytatoData.DataType Create(SytatoData.DataTypeManager dtm, string strName)
        {
            // Initialize runs before the instance is handed back.
            AramaicInscriptionsDataType ret = new AramaicInscriptionsDataType(strName);
            ret.Initialize();
            return ret;
        }
        /// <summary>
        /// Builds a new array on each get, with one start field name per level, four in all.
        /// </summary>
        protected override string[] StartHierarchy
        {
            get
            {    // These values are the defaults
                return new string[]{"start-field1", 
								   "start-field2", 
								   "start-field3", 
								   "start-field4"};
            }
        }
        /// <summary>
        /// Four end field names, mirroring StartHierarchy.
        /// </summary>
        protected override string[] EndHierarchy
        {
            get
            {    // These values are the defaults
                return new string[]{"end-field1", 
								   "end-field2", 
								   "end-field3", 
								   "end-field4"};
            }
        }
    }
}
