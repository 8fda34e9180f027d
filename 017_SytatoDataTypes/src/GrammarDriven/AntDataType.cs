namespace Sytato.DataTypes.GrammarDriven
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Text;
    using System.Text.RegularExpressions;
    using Sytato.Utility;
    using Wintellect.PowerCollections;

    /// <summary>
    /// Represents the data type instance "Ant" in the built-in namespace "Ancient/Ant".
    /// </summary>
    public sealed class AntDataType : GrammarDrivenDataTypeBase
    {
        /// <summary>
        /// Either one or two plain numbers, or a "p." form with two or three numbers; whitespace in
        /// the pattern is ignored, and case is not, so only a lowercase "p." matches.
        /// </summary>
        private static readonly Regex s_reAntDataTypeReference = new Regex(
            "^(" +
                " ((?'segment1'[0-9]+) (\\. (?'segment2'[0-9]+))?) |" +
                "(p\\. (?'seg2'[0-9]+) \\. (?'seg3'[0-9]+) (\\. (?'seg4'[0-9]+))?)" +
            ")$",
            RegexOptions.CultureInvariant | RegexOptions.ExplicitCapture | RegexOptions.IgnorePatternWhitespace);

        /// <summary>
        /// Determines the type of the parse context.
        /// </summary>
        /// <param name="context">The context determine type of.</param>
        /// <returns>The type of the parse context.</returns>
        protected override string DetermineParseContextType(object context)
        {
            // Defers entirely to the base behaviour.
            return base.DetermineParseContextType(context);
        }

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

            // The value count alone picks the form: one or two values give the plain form, three
            // or four give the "p." form, and any other count renders as an empty string.
            if (count == 1)
            {
                sb.Append(values[0].ToString(CultureInfo.InvariantCulture));
            }
            else if (count == 2)
            {
                sb.Append(values[0].ToString(CultureInfo.InvariantCulture));
                sb.Append(".");
                sb.Append(values[1].ToString(CultureInfo.InvariantCulture));
            }
            else if (count == 3)
            {
                // The first value is not rendered in the "p." form; it only holds the marker
                // written at parse time.
                sb.Append("p.");
                sb.Append(values[1].ToString(CultureInfo.InvariantCulture));
                sb.Append(".");
                sb.Append(values[2].ToString(CultureInfo.InvariantCulture));
            }
            else if (count == 4)
            {
                sb.Append("p.");
                sb.Append(values[1].ToString(CultureInfo.InvariantCulture));
                sb.Append(".");
                sb.Append(values[2].ToString(CultureInfo.InvariantCulture));
                sb.Append(".");
                sb.Append(values[3].ToString(CultureInfo.InvariantCulture));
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
            List<int> ch = new List<int>();
            Match match = s_reAntDataTypeReference.Match(segData.ToString());
            if (!match.Success)
                throw new FormatException(StringUtility.FormatInvariant("The string '{0}' has an invalid format.", segData.Owner));

            if (match.Groups["segment1"].Success)  // Normal segment.
            {
                // NumberStyles.None rejects signs and whitespace, so only plain digits parse.
                ch.Add(int.Parse(match.Groups["segment1"].Value, System.Globalization.NumberStyles.None, CultureInfo.InvariantCulture));
                if (match.Groups["segment2"].Success)
                {
                    ch.Add(int.Parse(match.Groups["segment2"].Value, System.Globalization.NumberStyles.None, CultureInfo.InvariantCulture));
                }
            }
            else if (match.Groups["seg2"].Success) // p. segment
            {
                // Every "p." reference gets a first value of 16, so "p.4.7" parses to [16,4,7] and
                // comes back as "p.4.7" from the three-value branch. Plain references never reach
                // three values, so the count alone separates the two forms.
                ch.Add(16);
                ch.Add(int.Parse(match.Groups["seg2"].Value, System.Globalization.NumberStyles.None, CultureInfo.InvariantCulture));
                ch.Add(int.Parse(match.Groups["seg3"].Value, System.Globalization.NumberStyles.None, CultureInfo.InvariantCulture));
                if (match.Groups["seg4"].Success)
                {
                    ch.Add(int.Parse(match.Groups["seg4"].Value, System.Globalization.NumberStyles.None, CultureInfo.InvariantCulture));
                }
            }

            return ch.ToArray();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AntDataType" /> class.
        /// </summary>
        /// <param name="strName">The name of the constructed data type.</param>
        public AntDataType(string strName)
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
            AntDataType dtc = new AntDataType(strName);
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
