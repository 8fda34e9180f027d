namespace Sytato.DataTypes.GrammarDriven
{
    using System.Text;

    /// <summary>
    /// Represents the data type instance "AmarnaLetters" in the built-in namespace "Ancient/AmarnaLetters".
    /// </summary>
    public sealed class AmarnaLettersDataType : GrammarDrivenDataTypeBase
    {
        /// <summary>
        /// Performs custom rendering logic for portions of the point.
        /// </summary>
        /// <param name="point">The point to render.</param>
        /// <returns>null if a segment of the point couldn't be rendered using the custom logic, or <see cref="string.Empty" /> if no rendering is needed, else the string representation of the custom rendering.</returns>
        protected override string DeterminePointRenderCase(NumericHierarchyReferencePoint point)
        {
            // The base result may be null, meaning a segment could not be rendered; that null is
            // passed straight back so callers still fall back.
            string baseCase = base.DeterminePointRenderCase(point);
            if (baseCase == null)
            {
                return null;
            }

            StringBuilder sb = new StringBuilder(baseCase);
            NumericHierarchyReferencePointValueCollection values = point.Values;

            // Only a full five-level point whose second, third and fourth values are all 1 gets
            // the "mid" suffix; the fifth value is not checked, so 7.1.1.1.3 qualifies too.
            if ((values.Count == 5) && (values[1] == 1) && (values[2] == 1) && (values[3] == 1))
            {
                sb.Append("mid");
            }

            return sb.ToString();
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

            if (count > 0)
            {
                sb.Append(values[0].ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
            // Points with two to four values render as the first value alone; only a five-value
            // point can show its lower levels.
            if (count == 5)
            {
                // A five-value point of the form n.1.1.1.0 collapses to just "n", so 12.1.1.1.0
                // renders as "12"; any other combination prints all five levels.
                if ((values[1] != 1) || (values[2] != 1) || (values[3] != 1) || (values[4] != 0))
                {
                    sb.Append(".");
                    sb.Append(values[1].ToString(System.Globalization.CultureInfo.InvariantCulture));
                    sb.Append(".");
                    sb.Append(values[2].ToString(System.Globalization.CultureInfo.InvariantCulture));
                    sb.Append(".");
                    sb.Append(values[3].ToString(System.Globalization.CultureInfo.InvariantCulture));
                    sb.Append(".");
                    sb.Append(values[4].ToString(System.Globalization.CultureInfo.InvariantCulture));
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AmarnaLettersDataType" /> class.
        /// </summary>
        /// <param name="strName">The name of the constructed data type.</param>
        public AmarnaLettersDataType(string strName)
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
            // Initialize must run before the instance is handed out, since the hierarchies and
            // grammar are set up there.
            AmarnaLettersDataType dtc = new AmarnaLettersDataType(strName);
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
                // Five levels; the rendering methods above index values[1] through values[4] on
                // that basis.
                return new string[] { "start-field1", "start-field2", "start-field3", "start-field4", "start-field5" };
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
                return new string[] { "end-field1", "end-field2", "end-field3", "end-field4", "end-field5" };
            }
        }
    }
}
