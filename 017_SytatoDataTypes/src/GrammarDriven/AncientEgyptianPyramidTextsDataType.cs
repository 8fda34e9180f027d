namespace Sytato.DataTypes.GrammarDriven
{
    using System;
    using System.Linq;
    using System.Text;
    using System.Text.RegularExpressions;
    using Sytato.Utility;
    using Sytato.Utility.Numerals;
    using Wintellect.PowerCollections;

    /// <summary>
    /// Represents the data type instance "AncientEgyptianPyramidTexts" in the built-in namespace "Ancient/AncientEgyptianPyramidTexts".
    /// </summary>
    public sealed class AncientEgyptianPyramidTextsDataType : GrammarDrivenDataTypeBase
    {
        /// <summary>
        /// Two numeric levels then up to two letter levels, any of a to z, case ignored; the first
        /// letter level may be 0 for no sub-text.
        /// </summary>
        private static readonly Regex s_reAeptDataTypeReference = new Regex("^(?'segment1'[0-9]+)(\\.(?'segment2'[0-9]+)(\\.(?'segment3'[a-z]|0)(\\.(?'segment4'[a-z]))?)?)?$", RegexOptions.CultureInvariant | RegexOptions.ExplicitCapture | RegexOptions.IgnoreCase | RegexOptions.IgnorePatternWhitespace);

        /// <summary>
        /// Returns a string representation of the specified <see cref="NumericHierarchyReferencePoint" />.
        /// </summary>
        /// <param name="point">The <see cref="NumericHierarchyReferencePoint" /> to get string representation of.</param>
        /// <returns>A string representation of the specified <see cref="NumericHierarchyReferencePoint" />.</returns>
        protected override string PointToStringData(NumericHierarchyReferencePoint point)
        {
            StringBuilder sb = new StringBuilder();
            NumericHierarchyReferencePointValueCollection values = point.Values;
            int count = values.Count;

            if (count > 0)
            {
                sb.Append(values[0].ToString());
                if (count > 1)
                {
                    sb.Append(".");
                    sb.Append(values[1].ToString());

                    if (count > 2)
                    {
                        int nValue = values[2];

                        // A zero sub-text is left out before the variant 22 and written as 0
                        // before any other, which a lone letter would read back as the sub-text.
                        if (nValue != 0)
                        {
                            sb.Append(".");
                            sb.Append(AlphabeticNumerals.ToLowerCaseString(nValue));
                        }
                        else if (count > 3 && values[3] != 22)
                            sb.Append(".0");

                        if (count > 3)
                        {
                            sb.Append(".");
                            sb.Append(AlphabeticNumerals.ToLowerCaseString(values[3]));
                        }
                    }
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Converts a <see cref="StringSegment" /> to an array of point values.
        /// </summary>
        /// <param name="segData">The segment data to convert to an array of point values.</param>
        /// <returns>The array of point values.</returns>
        protected override int[] PointValuesFromStringData(StringSegment segData)
        {
            int[] a = new int[4];

            Match match = s_reAeptDataTypeReference.Match(segData.ToString());
            if (!match.Success)
                throw new FormatException(StringUtility.FormatInvariant("The string '{0}' has an invalid format.", segData.Owner));
            Group groupSegment1 = match.Groups["segment1"];

            if (groupSegment1.Success)
            {
                a[0] = int.Parse(groupSegment1.Value);
                Group groupSegment2 = match.Groups["segment2"];

                if (groupSegment2.Success)
                {
                    a[1] = int.Parse(groupSegment2.Value);
                    Group groupSegment3 = match.Groups["segment3"];
                    
                    if (groupSegment3.Success)
                    {
                        int nSegment3 = AlphabeticNumerals.ToInteger(groupSegment3.Value);

                        // A lone letter value 22 is not stored in the third level; it moves to
                        // the fourth with the third set to 0. This pairs with the zero check in
                        // PointToStringData so the text round-trips.
                        if (nSegment3 == 22 && !match.Groups["segment4"].Success)
                        {
                            a[2] = 0;
                            a[3] = nSegment3;
                        }
                        else
                        {
                            a[2] = nSegment3;
                            Group groupSegment4 = match.Groups["segment4"];

                            if (groupSegment4.Success)
                            {
                                a[3] = AlphabeticNumerals.ToInteger(groupSegment4.Value);
                            }
                        }
                    }
                }
            }

            // Trimming only removes trailing zeros, so a moved 22 keeps its 0 placeholder:
            // [5,3,0,22].
            return (from n in a.TrimEndWhere((nValue) => { return nValue == 0; })
                    select n).ToArray();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AncientEgyptianPyramidTextsDataType" /> class.
        /// </summary>
        /// <param name="strName">The name of the constructed data type.</param>
        public AncientEgyptianPyramidTextsDataType(string strName)
            : base(strName)
        {
        }

        /// <summary>
        /// Creates an instance of a data type.
        /// </summary>
        /// <param name="dtm">The creating data type manager.</param>
        /// <param name="strName">The name of the data type.</param>
        /// <returns>
        /// A new instance of the data type.
        /// </returns>
        public static DataType Create(DataTypeManager dtm, string strName)
        {
            AncientEgyptianPyramidTextsDataType dtc = new AncientEgyptianPyramidTextsDataType(strName);
            dtc.Initialize();
            return dtc;
        }

        /// <summary>
        /// Gets the start hierarchy.
        /// </summary>
        /// <value>The start hierarchy.</value>
        protected override string[] StartHierarchy
        {
            get
            {
                return new string[] { "start-field1", "start-field2", "start-field3", "start-field4" };
            }
        }

        /// <summary>
        /// Gets the end hierarchy.
        /// </summary>
        /// <value>The end hierarchy.</value>
        protected override string[] EndHierarchy
        {
            get
            {
                return new string[] { "end-field1", "end-field2", "end-field3", "end-field4" };
            }
        }
    }
}
