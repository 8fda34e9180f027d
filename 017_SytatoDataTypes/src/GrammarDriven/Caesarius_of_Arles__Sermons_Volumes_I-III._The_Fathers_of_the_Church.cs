/*
 * Declares a grammar-driven data type whose references have three levels of fields, giving only
 * the start and end field names. All other behaviour is inherited from GrammarDrivenDataTypeBase
 * unchanged. Create builds the type by name and initializes it.
 */
using System.Runtime.CompilerServices;
using Wintellect.PowerCollections;
using Sytato.Utility;
using Sytato.Utility.Collections;
using Sytato.Utility.Parser;
using Sytato.Utility.Tokenizer;
using Sytato.DataTypes;
using Sytato.DataTypes.Collections;
using Sytato.DataTypes.ExegesisSupport;
using Sytato.DataTypes.ExegesisSupport.BibleVersification;
using Sytato.DataTypes.Factories;
using Sytato.DataTypes.References;
using Sytato.DataTypes.References.Factories;
using Sytato.DataTypes.References.Slices;
using Sytato.DataTypes.TextModels;
using Sytato.Utility.Numerals;

namespace Sytato.DataTypes.GrammarDriven
{
    public sealed class CaesariusDataType : GrammarDrivenDataTypeBase
    {
        protected override string[] StartHierarchy
        {
            // Three start names paired by position with the three end names below; keep both lists
            // the same length and order.
            get { return new string[] { "start-field1", "start-field2", "start-field3" }; }
        }
        protected override string[] EndHierarchy
        {
            get { return new string[] { "end-field1", "end-field2", "end-field3" }; }
        }

        public CaesariusDataType(string strName) : base(strName) {}

        public static DataType Create(DataTypeManager dtm, string strName)
        {
            var dt = new CaesariusDataType(strName);
            // Initialize runs here, after construction, before the type is returned.
            dt.Initialize();
            return dt;
        }
    }
}
