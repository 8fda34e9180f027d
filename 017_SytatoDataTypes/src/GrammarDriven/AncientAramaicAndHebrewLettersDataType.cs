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
    /// Represents the data type instance "AncientAramaicAndHebrewLetters" in the built-in namespace "Ancient/AncientAramaicAndHebrewLetters".
    /// </summary>
    public sealed class AncientAramaicAndHebrewLettersDataType : GrammarDrivenDataTypeBase
    {
        /// <summary>
        /// The second level is either a letter a or b, or a number; a number there means the letter
        /// level was skipped, and a letter may only be followed by a number and then a letter, as
        /// in 4.a.2.b or 4.2.b.
        /// </summary>
        private static readonly Regex s_reAahlDataTypeReference = new Regex(
            "^" +
                @"(?'segment1'[0-9]+)" +
                @"(\.((?'segment2letter'[a-z]+)|(?'segment2number'[0-9]+))" +
                    @"(\.((?'segment3letter'[a-z]+)|(?'segment3number'[0-9]+))(\.(?'segment4'[a-z]+))?)?)?" +
            "$",
            RegexOptions.CultureInvariant | RegexOptions.ExplicitCapture | RegexOptions.IgnoreCase | RegexOptions.IgnorePatternWhitespace);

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
                    int value = values[1];

                    if (value != 0)
                    {
                        sb.Append(".");
                        sb.Append(AlphabeticNumerals.ToLowerCaseString(value));
                    }

                    if (count > 2)
                    {
                        sb.Append(".");
                        // The third value prints even when zero, so a count of three always gives
                        // three dotted parts unless the second value was zero.
                        sb.Append(values[2].ToString());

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
            // Fixed four slots, left zero where the reference stops; trailing zeros are trimmed on
            // return.
            int[] a = new int[4];
            Match match = s_reAahlDataTypeReference.Match(segData.ToString());
            if (!match.Success)
                throw new FormatException(StringUtility.FormatInvariant("The string '{0}' has an invalid format.", segData.Owner));
            Group groupSegment1 = match.Groups["segment1"];

            if (groupSegment1.Success)
            {
                a[0] = int.Parse(groupSegment1.Value);
                Group groupSegment2Letter = match.Groups["segment2letter"];
                Group groupSegment2Number = match.Groups["segment2number"];

                if (groupSegment2Letter.Success)
                {
                    a[1] = AlphabeticNumerals.ToInteger(groupSegment2Letter.Value);
                    Group groupSegment3Number = match.Groups["segment3number"];

                    if (groupSegment3Number.Success)
                    {
                        a[2] = int.Parse(groupSegment3Number.Value);
                        Group groupLastSegment = match.Groups["segment4"];

                        if (groupLastSegment.Success)
                        {
                            a[3] = AlphabeticNumerals.ToInteger(groupLastSegment.Value);
                        }
                    }
                }
                else if (groupSegment2Number.Success)
                {
                    // A number in the second position goes into slot 2 and slot 1 stays 0,
                    // matching the rendering rule that hides a zero letter level.
                    a[1] = 0;
                    a[2] = int.Parse(groupSegment2Number.Value);
                    Group groupSegment3Letter = match.Groups["segment3letter"];

                    if (groupSegment3Letter.Success)
                    {
                        a[3] = AlphabeticNumerals.ToInteger(groupSegment3Letter.Value);
                    }
                }
            }

            // Trailing zeros are dropped so "4" becomes [4], not [4,0,0,0]; interior zeros remain,
            // so "4.2" becomes [4,0,2].
            return (from n in a.TrimEndWhere((nValue) => { return nValue == 0; })
                    select n).ToArray();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AncientAramaicAndHebrewLettersDataType" /> class.
        /// </summary>
        /// <param name="strName">The name of the constructed data type.</param>
        public AncientAramaicAndHebrewLettersDataType(string strName)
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
            AncientAramaicAndHebrewLettersDataType dtc = new AncientAramaicAndHebrewLettersDataType(strName);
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
