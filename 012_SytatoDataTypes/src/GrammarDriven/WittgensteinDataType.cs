using System;
using System.Collections.Generic;
using Sytato.DataTypes.Grammar;
using Sytato.Globalization;
using Sytato.Utility;

namespace Sytato.DataTypes.GrammarDriven
{
    public sealed partial class WittgensteinDataType : GrammarDrivenDataTypeBase
    {
        /// <summary>
        /// This constructor does not call Initialize. Use Create to get an initialized instance.
        /// </summary>
        public WittgensteinDataType(string strName)
            : base(strName)
        {
            
        }

        protected override string[] StartHierarchy
        {


            // Each read builds a new array, so a caller that changes the returned array cannot
            // affect later reads.
            get { return new string[]{"start-field1"
                                    ,"start-field2"
                                    ,"start-field3"
                                    ,"start-field4"
                                    ,"start-field5"
                                    ,"start-field6"
                                    ,"start-field7"};}
        }

        protected override string[] EndHierarchy
        {

            // Each read returns a fresh array, like StartHierarchy.
            get { return new string[]{"end-field1"
                                    ,"end-field2"
                                    ,"end-field3"
                                    ,"end-field4"
                                    ,"end-field5"
                                    ,"end-field6"
                                    ,"end-field7"};}
        }

        /// <summary>
        /// The grammar of the 7 levels this type holds: the numbers of a point joined by periods (as its string
        /// data and render formats give them), a range joined by a dash, and (except for a static parse) lists joined
        /// by a comma or semicolon. The tokens AddTerminals registers stand for the levels they fill, after the
        /// level before them.
        /// No titles are read, so a detection finds nothing; an untitled parse scores 60.
        /// </summary>
        protected override Dictionary<string, IProductionElement<string, GrammarParsingResult>> GenerateGrammar(Culture culture, ParseType parseType)
        {
            return GenerateNumberedLevelsGrammar(culture, parseType, dict => AddTerminals(dict, culture, parseType), new[] { (2, "SubProposition2"), (2, "SubProposition3"), (2, "SubProposition4"), (2, "SubProposition5"), (3, "SubPropositionLevel4Same3"), (2, "SubPropositionLevel4Same2"), (4, "SubPropositionLevel5Same4"), (3, "SubPropositionLevel5Same3"), (2, "SubPropositionLevel5Same2"), (5, "SubPropositionLevel6Same5"), (4, "SubPropositionLevel6Same4"), (3, "SubPropositionLevel6Same3"), (2, "SubPropositionLevel6Same2"), (6, "SubPropositionLevel7Same6"), (5, "SubPropositionLevel7Same5"), (4, "SubPropositionLevel7Same4"), (3, "SubPropositionLevel7Same3"), (2, "SubPropositionLevel7Same2") });
        }

        #region Static


        /// <summary>
        /// Creates an instance of this data type. 
        /// </summary>
        /// <param name="dtm"></param>
        /// <param name="strName">The name for this data type instance. It is important that the name be unique within the DataTypeManager that this object is put into.</param>
        /// <returns></returns>
        public static DataType Create(DataTypeManager dtm, string strName)
        {
            WittgensteinDataType dataType = new WittgensteinDataType(strName);
            // Runs after construction has finished, so an instance is never returned from here
            // without being initialized.
            dataType.Initialize();
            return dataType;
        }

        #endregion
    }
}
