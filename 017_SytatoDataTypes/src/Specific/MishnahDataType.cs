using System.Linq;

namespace Sytato.DataTypes.Specific
{
    /// <summary>
    /// Mishnah passages have up to five values: four numbers and then an optional lowercase
    /// alphabetic numeral. For example, "1.2.3.4.b".
    /// </summary>
    public sealed class MishnahDataType : NumericHierarchyDataTypeBase
    {
        public static DataType Create(DataTypeManager dtm, string strName)
        {
            MishnahDataType dt = new MishnahDataType(strName);
            dt.Initialize();
            return dt;
        }

        private MishnahDataType(string strName)
            : base(strName)
        {
        }

        /// <summary>
        /// Determines a string used to identify the case for rendering the specified reference point.
        /// Returning null means that no string is available.
        /// </summary>
        /// <param name="point">The reference point to determine the case for.</param>
        /// <returns>A string representing the case for the specified range window and reference point.</returns>
        /// <exception cref="System.InvalidOperationException">An invalid value exists in the reference point.</exception>
        protected override string DeterminePointRenderCase(NumericHierarchyReferencePoint point)
        {
            // The order name is appended only when the point has more than one value. A first
            // value outside 1 to 6 keeps the base case unchanged.
            System.Text.StringBuilder sb = new System.Text.StringBuilder(base.DeterminePointRenderCase(point));

            if (1 < point.Values.Count)
            {
                switch (point.Values[0])
                {
                    case 1:
                        sb.Append("zeraim");
                        break;

                    case 2:
                        sb.Append("moed");
                        break;

                    case 3:
                        sb.Append("nashim");
                        break;

                    case 4:
                        sb.Append("nezaqin");
                        break;

                    case 5:
                        sb.Append("qodashin");
                        break;

                    case 6:
                        sb.Append("toharot");
                        break;
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Stringifies the specified reference point.
        /// </summary>
        /// <param name="point">The reference point to stringify.</param>
        /// <returns>The stringified reference point.</returns>
        protected override string PointToStringData(NumericHierarchyReferencePoint point)
        {
            // Each value is appended only if every value before it is present. The fifth value is
            // written as lowercase letters, which is the form PointValuesFromStringData reads
            // back.
            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            NumericHierarchyReferencePointValueCollection listValues = point.Values;
            int nValues = listValues.Count;

            if (nValues > 0)
            {
                sb.Append(listValues[0].ToString(System.Globalization.CultureInfo.InvariantCulture));
                if (nValues > 1)
                {
                    sb.Append(".");
                    sb.Append(listValues[1].ToString(System.Globalization.CultureInfo.InvariantCulture));
                    if (nValues > 2)
                    {
                        sb.Append(".");
                        sb.Append(listValues[2].ToString(System.Globalization.CultureInfo.InvariantCulture));
                        if (nValues > 3)
                        {
                            sb.Append(".");
                            sb.Append(listValues[3].ToString(System.Globalization.CultureInfo.InvariantCulture));
                            if (nValues > 4)
                            {
                                sb.Append(".");
                                sb.Append(Sytato.Utility.Numerals.AlphabeticNumerals.ToLowerCaseString(listValues[4]));
                            }
                        }
                    }
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Parses the string and returns an integer array representing the values in the string so that they can
        /// be changed into a <see cref="NumericHierarchyReferencePoint"/>.
        /// </summary>
        /// <param name="segData">The text string to parse.</param>
        /// <returns>An integer array representing the values in the text string<paramref name="segData"/>.</returns>
        protected override int[] PointValuesFromStringData(Sytato.Utility.StringSegment segData)
        {
            System.Collections.Generic.List<int> rgValues = new System.Collections.Generic.List<int>(5);

            // The regex enforces the same nesting as the writer, so no value can appear without
            // the values before it.
            System.Text.RegularExpressions.Match m = s_reMishnahDataTypeReference.Match(segData.ToString());
            if (!m.Success)
                throw new System.FormatException(Sytato.Utility.StringUtility.FormatInvariant("The string '{0}' has an invalid format.", segData.Owner));

            // NumberStyles.None accepts digits only. A value too large for int makes int.Parse
            // throw OverflowException instead of FormatException.
            if (m.Groups["segment1"].Success)
                rgValues.Add(int.Parse(m.Groups["segment1"].Value, System.Globalization.NumberStyles.None, System.Globalization.CultureInfo.InvariantCulture));

            if (m.Groups["segment2"].Success)
                rgValues.Add(int.Parse(m.Groups["segment2"].Value, System.Globalization.NumberStyles.None, System.Globalization.CultureInfo.InvariantCulture));

            if (m.Groups["segment3"].Success)
                rgValues.Add(int.Parse(m.Groups["segment3"].Value, System.Globalization.NumberStyles.None, System.Globalization.CultureInfo.InvariantCulture));

            if (m.Groups["segment4"].Success)
                rgValues.Add(int.Parse(m.Groups["segment4"].Value, System.Globalization.NumberStyles.None, System.Globalization.CultureInfo.InvariantCulture));

            if (m.Groups["letters"].Success)
                rgValues.Add(Sytato.Utility.Numerals.AlphabeticNumerals.ToInteger(m.Groups["letters"].Value));

            return rgValues.ToArray();
        }

        private static readonly System.Text.RegularExpressions.Regex s_reMishnahDataTypeReference = new System.Text.RegularExpressions.Regex(
                @"^(?'segment1'[0-9]+)(\.(?'segment2'[0-9]+)(\.(?'segment3'[0-9]+)(\.(?'segment4'[0-9]+)(\.(?'letters'[a-z]+))?)?)?)?$",
                System.Text.RegularExpressions.RegexOptions.CultureInvariant | System.Text.RegularExpressions.RegexOptions.ExplicitCapture);
    }
}
