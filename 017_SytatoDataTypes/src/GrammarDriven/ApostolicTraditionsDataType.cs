namespace Sytato.DataTypes.GrammarDriven
{
    using System.Text;
    using Wintellect.PowerCollections;

    /// <summary>
    /// Represents the data type instance "ApostolicTraditions" in the built-in namespace "Ancient/ApostolicTraditions".
    /// </summary>
    public sealed class ApostolicTraditionsDataType : GrammarDrivenDataTypeBase
    {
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
                sb.Append(values[0].ToString(System.Globalization.CultureInfo.InvariantCulture));

                if (count > 1)
                {
                    sb.Append(".");

                    // Both branches append the same digits, so a zero second level always shows as
                    // "0" and is never dropped. This differs from the letter types, where a zero
                    // second level is hidden.
                    if (values[1] != 0)
                    {                    
                        sb.Append(values[1].ToString(System.Globalization.CultureInfo.InvariantCulture));
                    }
                    else
                    {
                        sb.Append(0.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    }

                    // A third value is shown only after the second, so the result always has one
                    // to three dotted parts, and values beyond the third are not rendered.
                    if (count > 2)
                    {
                        sb.Append(".");
                        sb.Append(values[2].ToString(System.Globalization.CultureInfo.InvariantCulture));
                    }
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ApostolicTraditionsDataType" /> class.
        /// </summary>
        /// <param name="strName">The name of the constructed data type.</param>
        public ApostolicTraditionsDataType(string strName)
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
            ApostolicTraditionsDataType dtc = new ApostolicTraditionsDataType(strName);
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
                // Three levels, matching the at most three parts rendered above.
                return new string[] { "start-field1", "start-field2", "start-field3" };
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
                return new string[] { "end-field1", "end-field2", "end-field3" };
            }
        }
    }
}
