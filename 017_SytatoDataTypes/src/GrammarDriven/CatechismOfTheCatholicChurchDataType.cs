/*
 * Declares a grammar-driven data type whose references have a single field, giving only one start
 * and one end field name. Everything else comes from GrammarDrivenDataTypeBase unchanged. Create
 * builds the type by name and initializes it.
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
    public sealed class CatechismOfTheCatholicChurchDataType : GrammarDrivenDataTypeBase
    {
        protected override string[] StartHierarchy
        {
            // A single field name for each end of a reference, so the start and end lists each
            // hold exactly one entry.
            get { return new string[] { "start-field1" }; }
        }
        protected override string[] EndHierarchy
        {
            get { return new string[] { "end-field1" }; }
        }

        public CatechismOfTheCatholicChurchDataType(string strName) : base(strName) {}

        public static DataType Create(DataTypeManager dtm, string strName)
        {
            var dt = new CatechismOfTheCatholicChurchDataType(strName);
            // Initialize is called on the new instance before it is handed back.
            dt.Initialize();
            return dt;
        }
    }
}
