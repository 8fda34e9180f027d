/*
 * Converts reference strings of up to four dot-separated parts into integer hierarchies and back,
 * and picks a render-case suffix for a point. PointValuesFromStringData matches the text against
 * the class's reference pattern and builds the list. It maps the words pro, life and death to
 * numbers and inserts placeholder zeros depending on the first value. PointToStringData reverses
 * this, so "7.pro.3" parses to [7,0,0,3] and prints back as "7.pro.3". DeterminePointRenderCase
 * adds a suffix to the base case for points under first values 6 and 7, and Create builds an
 * instance and initializes it before returning it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using Sytato.Utility;

namespace Sytato.DataTypes.GrammarDriven
{
    /// <summary>
    /// Bonaventure's data type representing a hierarchy.
    /// </summary>
    public sealed partial class BonaventureDataType : GrammarDrivenDataTypeBase
    {
        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="strName">Name of the data type.</param>
        public BonaventureDataType(string strName)
            : base(strName) { }
        #endregion

        #region Overriden methods

        /// <summary>
        /// Returns the subdata type of a range-based point.
        /// </summary>
        /// <param name="point">A point within this data type.</param>
        /// <returns>A string representing the point's subdata type.</returns>
        protected override string DeterminePointRenderCase(NumericHierarchyReferencePoint point)
        {
            // The base class supplies the prefix; this override only appends to it and returns it
            // unchanged for every point not matched below.
            string prefix = base.DeterminePointRenderCase(point);

            // Count > 1 guards the Values[1] read; other second values under 7, such as 0 or 3,
            // get no suffix.
            if (point.Values.Count > 1 && point.Values[0] == 7)
            {
                if (point.Values[1] == 1)
                {
                    prefix += "life";
                }
                else if (point.Values[1] == 2)
                {
                    prefix += "death";
                }
            }
            else if (point.Values.Count > 2 && point.Values[0] == 6 && point.Values[1] == 0)
            {
                // A third level is required, so [6,0,4] gets brev while [6,0] does not.
                prefix += "brev";
            }

            return prefix;
        }
        
        /// <summary>
        /// Returns a string-representation of a point.
        /// </summary>
        /// <param name="point">A point within this data type.</param>
        /// <returns>A string representing the hierarchy.</returns>
        protected override string PointToStringData(NumericHierarchyReferencePoint point)
        {
            StringBuilder sb = new StringBuilder();
            var hierarchy = point.Values;
            int count = hierarchy.Count;

            if (count > 0)
            {
                sb.Append(hierarchy[0].ToString(CultureInfo.InvariantCulture));

                if (count > 1)
                {
                    // A zero second level prints pro only under first values 6 and 7. For other
                    // first values the parser stores a placeholder zero here, so nothing is
                    // printed and [3,0,12] gives "3.12".
                    if (hierarchy[1] == 0 && (hierarchy[0] == 6 || hierarchy[0] == 7))
                    {
                        sb.Append(".");
                        sb.Append("pro");
                    }
                    else if (hierarchy[0] == 7 && hierarchy[1] == 1)
                    {
                        sb.Append(".");
                        sb.Append("life");
                    }
                    else if (hierarchy[0] == 7 && hierarchy[1] == 2)
                    {
                        sb.Append(".");
                        sb.Append("death");
                    }
                    else if (hierarchy[1] != 0)
                    {
                        // Any other nonzero second value prints as its number, e.g. [6,3] gives
                        // "6.3".
                        sb.Append(".");
                        sb.Append(hierarchy[1].ToString(CultureInfo.InvariantCulture));
                    }

                    if (count > 2)
                    {
                        // Book 7 prints nothing for a zero third level that has a fourth level after
                        // it, because the parser inserts that zero before its fourth level.
                        if (hierarchy[2] == 0 && (hierarchy[0] != 7 || (count == 3 && hierarchy[1] == 0)))
                        {
                            // A zero third level prints as pro, e.g. [3,0,0] gives "3.pro" and
                            // [7,0,0] gives "7.pro.pro".
                            sb.Append(".");
                            sb.Append("pro");
                        }
                        else if (hierarchy[2] != 0)
                        {
                            // A nonzero third level always prints as its number.
                            sb.Append(".");
                            sb.Append(hierarchy[2].ToString(CultureInfo.InvariantCulture));
                        }

                        if (count > 3)
                        {
                            // The fourth level is printed as its number, even when it is zero.
                            sb.Append(".");
                            sb.Append(hierarchy[3].ToString(CultureInfo.InvariantCulture));
                        }
                    }
                }
            }

            // An empty hierarchy yields an empty string.
            return sb.ToString();
        }

        /// <summary>
        /// Returns the hierarchical values based on a reference string.
        /// </summary>
        /// <param name="segData">Reference string.</param>
        /// <returns>Array of hierarchical values.</returns>
        protected override int[] PointValuesFromStringData(StringSegment segData)
        {
            List<int> hierarchy = new List<int>();
            // The named groups segment1 to segment4 hold the dot-separated parts of the reference.
            Match match = s_bonaventureDataTypeReference.Match(segData.ToString());
            if (!match.Success)
            {
                // Input that doesn't match the pattern raises FormatException, quoting
                // segData.Owner in the message.
                throw new FormatException(StringUtility.FormatInvariant("The string '{0}' has an invalid format.", segData.Owner));
            }

            if (match.Groups["segment1"].Success)
            {
                // NumberStyles.None accepts only digits, with no sign, whitespace or separators.
                hierarchy.Add(
                    int.Parse(
                        match.Groups["segment1"].Value,
                        NumberStyles.None,
                        CultureInfo.InvariantCulture));
            }

            if (match.Groups["segment2"].Success)
            {
                // pro maps to 0. For first values 1 to 5 and 8 a second zero is added, so "3.pro"
                // becomes [3,0,0], which prints back as "3.pro".
                if (match.Groups["segment2"].Value == "pro")
                {
                    hierarchy.Add(0);
                    if ((hierarchy[0] > 0 && hierarchy[0] < 6) || hierarchy[0] == 8)
                    {
                        hierarchy.Add(0);
                    }
                }
                else if ((hierarchy[0] > 0 && hierarchy[0] < 6) || hierarchy[0] == 8)
                {
                    // For first values 1 to 5 and 8 the written part is stored as the third level
                    // behind a placeholder zero, so "3.12" becomes [3,0,12].
                    hierarchy.Add(0);
                    hierarchy.Add(
                        int.Parse(
                            match.Groups["segment2"].Value,
                            NumberStyles.None,
                            CultureInfo.InvariantCulture));
                }
                else if (hierarchy[0] == 7 && match.Groups["segment2"].Value == "life")
                {
                    // life and death map to 1 and 2 only under first value 7, matching what
                    // PointToStringData prints for those values.
                    hierarchy.Add(1);
                }
                else if (hierarchy[0] == 7 && match.Groups["segment2"].Value == "death")
                {
                    hierarchy.Add(2);
                }
                else
                {
                    // Any other second part is parsed as a number, e.g. "6.3" gives [6,3].
                    hierarchy.Add(
                        int.Parse(
                            match.Groups["segment2"].Value,
                            NumberStyles.None,
                            CultureInfo.InvariantCulture));
                }
            }

            if (match.Groups["segment3"].Success)
            {
                // This branch runs only when the list holds exactly two values with a zero second
                // level, as after "6.pro" or "7.pro".
                if (hierarchy.Count == 2 && hierarchy[1] == 0)
                {
                    // A third pro under 6 or 7 becomes 0, so "7.pro.pro" gives [7,0,0]; the same 0
                    // is stored for any first value other than 6 and 7 when there is no fourth
                    // part.
                    if ((hierarchy[0] == 6 || hierarchy[0] == 7) && match.Groups["segment3"].Value == "pro" ||
                        hierarchy[0] != 6 && hierarchy[0] != 7 && !match.Groups["segment4"].Success)
                    {
                        hierarchy.Add(0);
                    }
                    else
                    {
                        // Under 7 a zero is inserted ahead of the number, so "7.pro.3" gives
                        // [7,0,0,3]. Under 6 the number follows directly, so "6.pro.4" gives
                        // [6,0,4].
                        if (hierarchy[0] == 7)
                        {
                            hierarchy.Add(0);
                        }
                        hierarchy.Add(
                            int.Parse(
                                match.Groups["segment3"].Value,
                                NumberStyles.None,
                                CultureInfo.InvariantCulture));
                    }
                }
                else
                {
                    // When the list isn't exactly two values ending in zero, the third part is
                    // appended as a number, so "3.12.4" gives [3,0,12,4].
                    hierarchy.Add(
                        int.Parse(
                            match.Groups["segment3"].Value,
                            NumberStyles.None,
                            CultureInfo.InvariantCulture));
                }
            }

            if (match.Groups["segment4"].Success)
            {
                // The fourth part, when present, is always appended last.
                hierarchy.Add(
                    int.Parse(
                        match.Groups["segment4"].Value,
                        NumberStyles.None,
                        CultureInfo.InvariantCulture));
            }


            // The length depends on the first value and on which parts matched, so callers can't
            // assume a fixed count.
            return hierarchy.ToArray();
        }

        /// <summary>
        /// The hierarchical field names, Start variant.
        /// </summary>
        protected override string[] StartHierarchy
        {
            // There are four names, one for each level PointToStringData can print; a new array is
            // built on each get.
            get { return new string[] { "start-field1", "start-field2", "start-field3", "start-field4" }; }
        }

        /// <summary>
        /// The hierarchical field names, End variant.
        /// </summary>
        protected override string[] EndHierarchy
        {
            // Matches StartHierarchy position for position, using the end- names.
            get { return new string[] { "end-field1", "end-field2", "end-field3", "end-field4" }; }
        }

        #endregion

        #region static methods

        /// <summary>
        /// Returns a new instance of this data type.
        /// </summary>
        /// <param name="dtm">An instance of a <see cref="DataTypeManager"/>.</param>
        /// <param name="strName">Name of the data type.</param>
        public static DataType Create(DataTypeManager dtm, string strName)
        {
            BonaventureDataType dataType = new BonaventureDataType(strName);
            // Initialize runs here rather than in the constructor, so instances obtained through
            // Create are initialized before they are returned.
            dataType.Initialize();
            return dataType;
        }
        #endregion
    }
}
