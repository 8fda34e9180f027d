namespace Sytato.DataTypes.GrammarDriven
{
    using System;
    using System.Linq;

    /// <summary>
    /// Represents the data type instance "ApostolicFathers" in the built-in namespace "Ancient/ApostolicFathers".
    /// </summary>
    public sealed class ApostolicFathersDataType : GrammarDrivenDataTypeBase
    {
        /// <summary>
        /// Matched ordinally at the start of the original text, so the case must be exact; only
        /// these two spellings are caught.
        /// </summary>
        private static readonly string[] s_astrBlackList = new string[] { "Did I", "DID I" };

        /// <summary>
        /// Performs custom rendering logic for portions of the point.
        /// </summary>
        /// <param name="point">The point to render.</param>
        /// <returns>The custom rendering object.</returns>
        protected override string DeterminePointRenderCase(NumericHierarchyReferencePoint point)
        {
            string strRender = base.DeterminePointRenderCase(point);

            // Reads values[0] with no count check, so this assumes a point always has at least one
            // value.
            if (point.Values[0] == 13)
            {
                // The label goes in front of whatever render text the base produced.
                strRender = "Hermas" + strRender;
            }

            return strRender;
        }

        /// <summary>
        /// Scores the detection result.
        /// </summary>
        /// <param name="result">The result to score.</param>
        /// <returns>The score of the result.</returns>
        protected override int ScoreDetectResult(GrammarParsingResult result)
        {
            // A detection whose original text begins with an entry in the list scores a flat 80
            // instead of the base score.
            if (s_astrBlackList.Any((strBad) => { return result.Original.StartsWith(strBad, StringComparison.Ordinal); }))
            {
                return 80;
            }

            return base.ScoreDetectResult(result);
        }

        /// <summary>
        /// Creates the format info.
        /// </summary>
        /// <param name="culture">The culture to create format info for.</param>
        /// <param name="infoCulture">The culture to create info for.</param>
        /// <returns>The data type format info instance created.</returns>
        protected override DataTypeFormatInfo CreateFormatInfoCore(Globalization.Culture culture, StandardDataTypeCultureInfo infoCulture)
        {
            // Formatting comes from the numerical hierarchy format info rather than the base
            // default.
            return new NumericalHierarchyDataTypeFormatInfo(this, culture, infoCulture);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ApostolicFathersDataType" /> class.
        /// </summary>
        /// <param name="strName">The name of the constructed data type.</param>
        public ApostolicFathersDataType(string strName)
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
            ApostolicFathersDataType dtc = new ApostolicFathersDataType(strName);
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
                // Five levels; the rendering above reads only the first value.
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
