#region Using directives

using SytatoData = Sytato.DataTypes;
using Sytato.Utility;
using LibUtilityNumerals = Sytato.Utility.Numerals;
#endregion


namespace Sytato.DataTypes.GrammarDriven
{
    /// <summary>
    /// This class contains the logic to process a reference for Augustine.
    /// </summary>
    public sealed class AugustineDataType : GrammarDrivenDataTypeBase
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="strName">The name of the data type.</param>
        public AugustineDataType(string strName)
            : base(strName)
        {
            // empty
        }

        /// <summary>
        /// Creates a new AugustineDataType object.
        /// </summary>
        /// <param name="dtm">The DataTypeManager that uses this factory function.</param>
        /// <param name="strName">The name of the data type.</param>
        /// <returns>A new AugustineDataType data type.</returns>
        public static SytatoData.DataType Create(SytatoData.DataTypeManager dtm, string strName)
        {
            // Initialize runs after construction so the object is set up before the factory
            // returns it.
            AugustineDataType ret = new AugustineDataType(strName);
            ret.Initialize();
            return ret;
        }
        


        /// <summary>
        /// This type supplies no parsing or formatting of its own and relies on the base class with
        /// four hierarchy fields.
        /// </summary>
        protected override string[] StartHierarchy
        {
            get
            {    // These values are the defaults
                return new string[]{"start-field1", 
								   "start-field2", 
								   "start-field3", 
								   "start-field4"};
            }
        }
        protected override string[] EndHierarchy
        {
            get
            {    // These values are the defaults
                return new string[]{"end-field1", 
								   "end-field2", 
								   "end-field3", 
								   "end-field4"};
            }
        }
    }
}
