/*
 * Declares a grammar-driven data type with three levels of fields, which adds one render case rule
 * on top of GrammarDrivenDataTypeBase. A point with exactly two values whose first value is 15, 16
 * or 17 gets "document" appended to the base render case. Create builds the type by name and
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
    public sealed class CanonsOfTheEcumenicalCouncilsDataType : GrammarDrivenDataTypeBase
    {
        protected override string[] StartHierarchy
        {
            get { return new string[] { "start-field1", "start-field2", "start-field3" }; }
        }
        protected override string[] EndHierarchy
        {
            get { return new string[] { "end-field1", "end-field2", "end-field3" }; }
        }

        /// <summary>
        /// Reads point.Values[0] before any count test, so the point must carry at least one value.
        /// Example: [16,3] gives the base case plus "document", while [16,3,1] or [14,2] keep the
        /// base case unchanged.
        /// </summary>
        protected override string DeterminePointRenderCase(NumericHierarchyReferencePoint point)
        {
            string renderCase = base.DeterminePointRenderCase(point);
            int nBookValue = point.Values[0];
            if (point.Values.Count == 2)
            {
                if(nBookValue == 15 || nBookValue == 16 || nBookValue == 17)
                    renderCase += "document";
            }
            return renderCase;
        }

        public CanonsOfTheEcumenicalCouncilsDataType(string strName) : base(strName) {}

        public static DataType Create(DataTypeManager dtm, string strName)
        {
            // Initialize is called before the new type is returned.
            var dt = new CanonsOfTheEcumenicalCouncilsDataType(strName);
            dt.Initialize();
            return dt;
        }
    }
}
