/*
 * Handles references made of a number, optionally followed by a dot and either a single letter or
 * the marker ast. The parser and PointToStringData share one encoding: ast is stored as a zero
 * second value followed by 1. So 12.ast parses to 12, 0, 1 and is written back as 12.ast.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using Sytato.Utility;
using Sytato.Utility.Numerals;

namespace Sytato.DataTypes.GrammarDriven
{
    public sealed class SourcesOfCatholicDogmaDataType : GrammarDrivenDataTypeBase
    {
        static public DataType Create(DataTypeManager dtm, string strName)
        {
            SourcesOfCatholicDogmaDataType dataType = new SourcesOfCatholicDogmaDataType(strName);
            dataType.Initialize();
            return dataType;
        }

        public SourcesOfCatholicDogmaDataType(string strName)
            : base(strName)
        {
        }

        /// <summary>
        /// Reads slot 0 before any count check, so the point needs at least one value. A nonzero
        /// second value is written as its lowercase letter. A zero second value followed by a third
        /// value is written as ast.
        /// </summary>
        protected override string PointToStringData(NumericHierarchyReferencePoint point)
        {
            StringBuilder sbData = new StringBuilder();
            NumericHierarchyReferencePointValueCollection values = point.Values;
            int nValueCount = values.Count;
            sbData.Append(values[0].ToString(CultureInfo.InvariantCulture));
            if (nValueCount > 1)
            {
                sbData.Append(".");
                if (values[1] != 0)
                {
                    sbData.Append(values[1].ToLowerCaseString());
                }
                else if (nValueCount > 2)
                {
                    sbData.Append("ast");
                }
            }

            return sbData.ToString();
        }

        private static readonly Regex s_reStringFormatReference =
            new Regex(@"^(?'field1'[0-9]+)(\.(?'field2'(ast|[a-z])))?$",
                RegexOptions.ExplicitCapture | RegexOptions.CultureInvariant | RegexOptions.IgnoreCase);

        /// <summary>
        /// A failed match throws FormatException quoting segData.Owner. A single letter becomes its
        /// number through ToInteger.
        /// </summary>
        protected override int[] PointValuesFromStringData(StringSegment segData)
        {
            List<int> values = new List<int>();

            Match matchRef = s_reStringFormatReference.Match(segData.ToString());
            if (!matchRef.Success)
            {
                throw new FormatException(StringUtility.FormatInvariant("The string '{0}' has an invalid format.", segData.Owner));
            }
            Group groupField1 = matchRef.Groups["field1"];
            if (groupField1.Success)
            {
                values.Add(Int32.Parse(groupField1.Value));
                Group groupField2 = matchRef.Groups["field2"];
                if (groupField2.Success)
                {
                    // ast adds two values, 0 and 1, which PointToStringData turns back into ast.
                    if (groupField2.Value == "ast")
                    {
                        values.Add(0);
                        values.Add(1);
                    }
                    else
                    {
                        values.Add(groupField2.Value.ToInteger());
                    }
                }
            }
            return values.ToArray();
        }

        /// <summary>
        /// Three levels; the parser fills the third only for ast.
        /// </summary>
        protected override string[] StartHierarchy
        {
            get { return new string[] { "start-field1", "start-field2", "start-field3" }; }
        }

        protected override string[] EndHierarchy
        {
            get { return new string[] { "end-field1", "end-field2", "end-field3" }; }
        }
    };
}
