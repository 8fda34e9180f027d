namespace Sytato.DataTypes.GrammarDriven
{
    using System;
    using System.Globalization;
    using System.Linq;
    using Sytato.Utility;
    using Sytato.Utility.Numerals;

    /// <summary>
    /// Represents the data type instance "AncientRecordsOfEgypt" in the built-in namespace "Ancient/AncientRecordsOfEgypt".
    /// </summary>
    public sealed class AncientRecordsOfEgyptDataType : GrammarDrivenDataTypeBase
    {
        /// <summary>
        /// The separator list is per instance and holds only the dot.
        /// </summary>
        private readonly char[] m_fieldSeparators = ".".ToCharArray();

        /// <summary>
        /// Returns a string representation of the specified <see cref="NumericHierarchyReferencePoint" />.
        /// </summary>
        /// <param name="point">The <see cref="NumericHierarchyReferencePoint" /> to get string representation of.</param>
        /// <returns>A string representation of the specified <see cref="NumericHierarchyReferencePoint" />.</returns>
        protected override string PointToStringData(NumericHierarchyReferencePoint point)
        {
            // Only the third level, index 2, is a letter; the others are invariant-culture numbers
            // joined by dots, so [3,14,2] renders as "3.14.b".
            return StringUtility.Join(point.Values.Select((value, index) => ((index == 2) ? AlphabeticNumerals.ToLowerCaseString(value) : Convert.ToString(value, CultureInfo.InvariantCulture))), ".");
        }

        /// <summary>
        /// Converts a <see cref="StringSegment" /> to an array of point values.
        /// </summary>
        /// <param name="segData">The segment data to convert to an array of point values.</param>
        /// <returns>The array of point values.</returns>
        protected override int[] PointValuesFromStringData(StringSegment segData)
        {
            // There is no pattern check: each dot part is converted at its position, so a bad part
            // or an empty part between dots throws from the converter rather than giving a
            // FormatException with the owning string.
            return segData.ToString().Split(m_fieldSeparators).Select((value, index) => ((index == 2) ? AlphabeticNumerals.ToInteger(value) : Convert.ToInt32(value, CultureInfo.InvariantCulture))).ToArray();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AncientRecordsOfEgyptDataType" /> class.
        /// </summary>
        /// <param name="strName">The name of the constructed data type.</param>
        public AncientRecordsOfEgyptDataType(string strName)
            : base(strName)
        {
        }

        /// <summary>
        /// Creates an instance of a data type.
        /// </summary>
        /// <param name="dtm">The creating data type manager.</param>
        /// <param name="strName">The name of the data type.</param>
        public static DataType Create(DataTypeManager dtm, string strName)
        {
            AncientRecordsOfEgyptDataType dtc = new AncientRecordsOfEgyptDataType(strName);
            dtc.Initialize();
            return dtc;
        }

        /// <summary>
        /// Gets the start hierarchy.
        /// </summary>
        protected override string[] StartHierarchy
        {
            get
            {
                return new string[] { "start-field1", "start-field2", "start-field3" };
            }
        }

        /// <summary>
        /// Gets the end hierarchy.
        /// </summary>
        protected override string[] EndHierarchy
        {
            get
            {
                return new string[] { "end-field1", "end-field2", "end-field3" };
            }
        }
    }
}
