namespace Sytato.DataTypes.GrammarDriven
{
    using System;
    using System.Collections.Generic;
    using System.Text;
    using System.Text.RegularExpressions;
    using Sytato.Utility;
    using Sytato.Utility.Numerals;
    using Wintellect.PowerCollections;

    /// <summary>
    /// Represents the data type instance "Anselm" in the built-in namespace "Ancient/Anselm".
    /// </summary>
    public sealed class AnselmDataType : GrammarDrivenDataTypeBase
    {
        /// <summary>
        /// Three numeric levels with an optional a or b fourth level; the letter can appear only
        /// after all three numbers.
        /// </summary>
        private static readonly Regex s_reStringFormatReference = new Regex("^(?'field1'[0-9]+)(\\.(?'field2'[0-9]+)(\\.(?'field3'[0-9]+)(\\.(?'field4'[ab]))?)?)?$", RegexOptions.CultureInvariant | RegexOptions.ExplicitCapture | RegexOptions.IgnoreCase | RegexOptions.IgnorePatternWhitespace);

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
                // Every level prints, zeros included; only the fourth is shown as a letter.
                sb.Append(values[0].ToString());
                if (count > 1)
                {
                    sb.Append('.');
                    sb.Append(values[1].ToString());
                    if (count > 2)
                    {
                        sb.Append('.');
                        sb.Append(values[2].ToString());
                        if (count > 3)
                        {
                            sb.Append('.');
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
        /// <param name="segData">The data contained in the string to convert to an array of point values.</param>
        /// <returns>The array of point values.</returns>
        protected override int[] PointValuesFromStringData(StringSegment segData)
        {
            // Case is ignored, so "A" and "a" parse the same.
            Match match = s_reStringFormatReference.Match(segData.ToString());
            if (!match.Success)
                throw new FormatException(StringUtility.FormatInvariant("The string '{0}' has an invalid format.", segData.Owner));

            List<int> ch = new List<int>();
            Group groupField1 = match.Groups["field1"];

            if (groupField1.Success)
            {
                ch.Add(int.Parse(groupField1.Value));
                Group groupField2 = match.Groups["field2"];

                if (groupField2.Success)
                {
                    ch.Add(int.Parse(groupField2.Value));
                    Group groupField3 = match.Groups["field3"];

                    if (groupField3.Success)
                    {
                        ch.Add(int.Parse(groupField3.Value));
                        Group groupField4 = match.Groups["field4"];

                        if (groupField4.Success)
                        {
                            ch.Add(AlphabeticNumerals.ToInteger(groupField4.Value));
                        }
                        else if (ch[2] == 0)
                        {
                            ch.RemoveAt(2);
                        }
                    }
                }
            }

            return ch.ToArray();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AnselmDataType" /> class.
        /// </summary>
        /// <param name="strName">The name of the constructed data type.</param>
        public AnselmDataType(string strName)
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
            AnselmDataType dtc = new AnselmDataType(strName);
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
