/*
 * Converts references of up to three levels between dotted strings and integer values: two numeric
 * levels, then a third written as lowercase letters through AlphabeticNumerals. PointToStringData
 * writes the levels in the same order and shape that PointValuesFromStringData reads, so a value
 * list survives a round trip through text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Globalization;
using Sytato.Utility.Numerals;

namespace Sytato.DataTypes.Specific
{
    public sealed class UgariticTextbookSectionsDataType : NumericHierarchyDataTypeBase
    {
        private UgariticTextbookSectionsDataType(string strName)
            : base(strName)
        {
        }

        public static DataType Create(DataTypeManager dtm, string strName)
        {
            UgariticTextbookSectionsDataType utgDataType = new UgariticTextbookSectionsDataType(strName);
            utgDataType.Initialize();
            return utgDataType;
        }

        /// <summary>
        /// Only the first three values are written. A point with values 4 and 2 gives "4.2", and an
        /// empty point gives an empty string.
        /// </summary>
        protected override string PointToStringData(NumericHierarchyReferencePoint point)
        {
            StringBuilder sbOut = new StringBuilder();
            NumericHierarchyReferencePointValueCollection rgOut = point.Values;
            int cValues = rgOut.Count;
            if( cValues > 0 )
            {
                sbOut.Append( rgOut[0].ToString( CultureInfo.InvariantCulture ) );
                if( cValues > 1 )
                {
                    sbOut.Append( '.' );
                    sbOut.Append( rgOut[1].ToString( CultureInfo.InvariantCulture ) );
                    if( cValues > 2 )
                    {
                        sbOut.Append( '.' );
                        sbOut.Append( AlphabeticNumerals.ToLowerCaseString( rgOut[2] ) );
                    }
                }
            }

            return sbOut.ToString();
        }

        /// <summary>
        /// Letters are allowed only after both numbers, and the anchors reject any trailing text,
        /// so "4.b" fails while "4.2" passes.
        /// </summary>
        static private readonly Regex s_reUtgDataTypeReference = new Regex(@"^(?'segment1'[0-9]+)(\.(?'segment2'[0-9]+)(\.(?'letters'[a-z]+))?)?$", RegexOptions.ExplicitCapture | RegexOptions.CultureInvariant);

        /// <summary>
        /// Throws FormatException for any string the regex rejects; a digit run too long for an int
        /// makes int.Parse throw OverflowException instead.
        /// </summary>
        protected override int[] PointValuesFromStringData(Utility.StringSegment segData)
        {
            List<int> list = new List<int>();

            Match match = s_reUtgDataTypeReference.Match(segData.ToString());
            if (!match.Success)
            {
                throw new FormatException(Utility.StringUtility.FormatInvariant("The string '{0}' has an invalid format.", segData.Owner));
            }

            if (match.Groups["segment1"].Success)
            {
                list.Add(int.Parse(match.Groups["segment1"].Value, NumberStyles.None, CultureInfo.InvariantCulture));
            }
            if (match.Groups["segment2"].Success)
            {
                list.Add(int.Parse(match.Groups["segment2"].Value, NumberStyles.None, CultureInfo.InvariantCulture));
            }
            if (match.Groups["letters"].Success)
            {
                list.Add(AlphabeticNumerals.ToInteger(match.Groups["letters"].Value));
            }

            return list.ToArray();
        }
    }
}
