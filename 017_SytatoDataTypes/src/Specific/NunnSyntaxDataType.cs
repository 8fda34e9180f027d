using System.Linq;

namespace Sytato.DataTypes.Specific
{
    /// <summary>
    /// Syntax sections have up to three values: two numbers and an alphabetic numeral from a to j.
    /// Sections 245 and 266 write the letter directly after the number, with no '.'.
    /// </summary>
    public sealed class NunnSyntaxDataType : NumericHierarchyDataTypeBase
    {
        public static DataType Create(DataTypeManager dtm, string strName)
        {
            NunnSyntaxDataType dt = new NunnSyntaxDataType(strName);
            dt.Initialize();
            return dt;
        }

        private NunnSyntaxDataType(string strName)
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
            NumericHierarchyReferencePointValueCollection values = point.Values;
            int nValues = values.Count;
            // A missing second value is treated as 0, which never matches the special sections.
            int document = 2 <= nValues ? values[1] : 0;

            // Only three-value points in sections 245 and 266 use "special3". All other points use
            // the base case.
            if (3 == nValues)
            {
                if (245 == document || 266 == document)
                    return "special3";
            }

            return base.DeterminePointRenderCase(point);
        }

        /// <summary>
        /// Stringifies the specified reference point.
        /// </summary>
        /// <param name="point">The reference point to stringify.</param>
        /// <returns>The stringified reference point.</returns>
        protected override string PointToStringData(NumericHierarchyReferencePoint point)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            NumericHierarchyReferencePointValueCollection listValues = point.Values;
            int nValues = listValues.Count;

            if (nValues > 0)
            {
                sb.Append(listValues[0].ToString(System.Globalization.CultureInfo.InvariantCulture));
                if (nValues > 1)
                {
                    sb.Append(".");
                    int document = listValues[1];
                    sb.Append(document.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    if (nValues > 2)
                    {
                        // Sections 245 and 266 are written like "1.245a", and all others like
                        // "1.12.a". The parser accepts both forms because the '.' before the
                        // letter is optional there.
                        switch (document)
                        {
                            case 245:
                            case 266:
                                break;

                            default:
                                sb.Append(".");
                                break;
                        }
                        sb.Append(Sytato.Utility.Numerals.AlphabeticNumerals.ToLowerCaseString(listValues[2]));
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
            System.Collections.Generic.List<int> rgValues = new System.Collections.Generic.List<int>(3);

            System.Text.RegularExpressions.Match m = s_reDataTypeReference.Match(segData.ToString());
            if (!m.Success)
                throw new System.FormatException(Sytato.Utility.StringUtility.FormatInvariant("The string '{0}' has an invalid format.", segData.Owner));

            System.Text.RegularExpressions.GroupCollection groups = m.Groups;
            System.Text.RegularExpressions.Group segment1 = groups["segment1"];
            // Each value is added only after the one before it, which matches the nesting in the
            // regex.
            if (segment1.Success)
            {
                rgValues.Add(int.Parse(segment1.Value, System.Globalization.NumberStyles.None, System.Globalization.CultureInfo.InvariantCulture));

                System.Text.RegularExpressions.Group segment2 = groups["segment2"];
                if (segment2.Success)
                {
                    rgValues.Add(int.Parse(segment2.Value, System.Globalization.NumberStyles.None, System.Globalization.CultureInfo.InvariantCulture));

                    System.Text.RegularExpressions.Group segment3 = groups["segment3"];
                    // Only a single letter from a to j is accepted, so the third value is always 1
                    // to 10 under the usual alphabetic numeral mapping.
                    if (segment3.Success)
                        rgValues.Add(Sytato.Utility.Numerals.AlphabeticNumerals.ToInteger(segment3.Value));
                }
            }

            return rgValues.ToArray();
        }

        private static readonly System.Text.RegularExpressions.Regex s_reDataTypeReference = new System.Text.RegularExpressions.Regex(
                @"^(?'segment1'[0-9]+)(\.(?'segment2'[0-9]+)(\.?(?'segment3'[a-j]))?)?$",
                System.Text.RegularExpressions.RegexOptions.CultureInvariant | System.Text.RegularExpressions.RegexOptions.ExplicitCapture);
    }
}
