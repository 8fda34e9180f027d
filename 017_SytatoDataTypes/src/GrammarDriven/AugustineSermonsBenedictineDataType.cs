using System.Linq.Expressions;

using SytatoData = Sytato.DataTypes;
using Sytato.Utility;
using LibUtilityNumerals = Sytato.Utility.Numerals;


namespace Sytato.DataTypes.GrammarDriven
{
    /// <summary>
    /// This class contains the logic to process a reference for Augustine.
    /// </summary>
    public sealed class AugustineSermonsBenedictineDataType : GrammarDrivenDataTypeBase
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="strName">The name of the data type.</param>
        public AugustineSermonsBenedictineDataType(string strName)
            : base(strName)
        {
            // empty
        }

        /// <summary>
        /// Creates a new AugustineSermonsBenedictineDataType object.
        /// </summary>
        /// <param name="dtm">The DataTypeManager that uses this factory function.</param>
        /// <param name="strName">The name of the data type.</param>
        /// <returns>A new AugustineSermonsBenedictineDataType data type.</returns>
        public static SytatoData.DataType Create(SytatoData.DataTypeManager dtm, string strName)
        {
            // Initialize runs after construction so the object is set up before the factory
            // returns it.
            AugustineSermonsBenedictineDataType ret = new AugustineSermonsBenedictineDataType(strName);
            ret.Initialize();
            return ret;
        }
        
        /// <summary>
        /// Three fields only, so this type handles references one level shallower than the others
        /// in this set.
        /// </summary>
        protected override string[] StartHierarchy
        {
            get
            {    // These values are the defaults
                return new string[]{"start-field1", 
								   "start-field2", 
								   "start-field3"};
            }
        }
        protected override string[] EndHierarchy
        {
            get
            {    // These values are the defaults
                return new string[]{"end-field1", 
								   "end-field2", 
								   "end-field3"};
            }
        }
    }
}
