/*
 * Declares a grammar-driven data type whose references have two levels of fields, giving only the
 * start and end field names. Parsing, saving and render cases come from GrammarDrivenDataTypeBase,
 * since nothing is overridden beyond the two name lists. Create builds the type by name and
 * initializes it.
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
    public sealed class BrownDriverBriggsDataType : GrammarDrivenDataTypeBase
    {
        protected override string[] StartHierarchy
        {
            // Start and end names pair up by position, two each; the end list must keep the same
            // count and order.
            get { return new string[] { "start-field1", "start-field2" }; }
        }
        protected override string[] EndHierarchy
        {
            get { return new string[] { "end-field1", "end-field2" }; }
        }

        public BrownDriverBriggsDataType(string strName) : base(strName) {}

        public static DataType Create(DataTypeManager dtm, string strName)
        {
            // The constructor alone doesn't run Initialize; Create calls it before handing the
            // type back.
            var dt = new BrownDriverBriggsDataType(strName);
            dt.Initialize();
            return dt;
        }
    }
}
