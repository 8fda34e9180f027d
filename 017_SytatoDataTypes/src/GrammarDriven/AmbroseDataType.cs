namespace Sytato.DataTypes.GrammarDriven
{
    using System.Collections.Generic;

    /// <summary>
    /// Represents the data type instance "Ambrose" in the built-in namespace "Ancient/Ambrose".
    /// </summary>
    public sealed class AmbroseDataType : GrammarDrivenDataTypeBase
    {
        /// <summary>
        /// Scores the detection result.
        /// </summary>
        /// <param name="result">The result to score.</param>
        /// <returns>The score of the result.</returns>
        protected override int ScoreDetectResult(GrammarParsingResult result)
        {
            // Field names must match the StartHierarchy and EndHierarchy names below.
            Dictionary<string, GrammarParsingResult> dicResults = result.Fields;
            int nScore = 100;

            // A first level of 9 on either end lowers the score from 100 to 80; both ends at 9
            // still give 80, not a lower score.
            if (dicResults.ContainsKey("start-field1") && (dicResults["start-field1"].NumericValue == 9))
            {
                nScore = 80;
            }

            if (dicResults.ContainsKey("end-field1") && (dicResults["end-field1"].NumericValue == 9))
            {
                nScore = 80;
            }

            return nScore;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AmbroseDataType" /> class.
        /// </summary>
        /// <param name="strName">The name of the constructed data type.</param>
        public AmbroseDataType(string strName)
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
            AmbroseDataType dtc = new AmbroseDataType(strName);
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
                // Four levels, paired one to one with the end hierarchy.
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
