/*
 * Declares a grammar-driven data type whose references have four levels of fields, giving only the
 * start and end field names. Parsing, saving and render cases are all inherited from
 * GrammarDrivenDataTypeBase. Create builds the type by name and initializes it.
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
    public sealed class CassianDataType : GrammarDrivenDataTypeBase
    {
        protected override string[] StartHierarchy
        {
            // Four start names paired by position with the four end names; both lists must keep
            // the same length and order.
            get { return new string[] { "start-field1", "start-field2", "start-field3", "start-field4" }; }
        }
        protected override string[] EndHierarchy
        {
            get { return new string[] { "end-field1", "end-field2", "end-field3", "end-field4" }; }
        }

        public CassianDataType(string strName) : base(strName) {}

        public static DataType Create(DataTypeManager dtm, string strName)
        {
            var dt = new CassianDataType(strName);
            // Initialize runs on the new instance before Create returns it.
            dt.Initialize();
            return dt;
        }
    }
}
