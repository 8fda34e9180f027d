using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Sytato.Utility;
using Sytato.Utility.Numerals;

namespace Sytato.DataTypes.GrammarDriven
{
    /// <summary>
    /// Represents the Syntax of the Moods and Tenses of New Testament Greek data type.
    /// </summary>
    public sealed class SMTNTGDataType: GrammarDrivenDataTypeBase
    {
        /// <summary>
        /// Determines the ID of the data format that is appropriate for a particular reference point.
        /// </summary>
        /// <param name="point">The reference point to evaluate.</param>
        /// <returns>The ID of the appropriate <see cref="DataFormat"/>.</returns>
        /// <remarks>
        /// This routine is defined to operate on a point that is contained within the data type per
        /// <see cref="NumericHierarchyReferencePoint.IsPointContainedWithinType"/>.
        /// </remarks>
        protected override string DeterminePointRenderCase( NumericHierarchyReferencePoint point )
        {
            StringBuilder sbCase = new StringBuilder( base.DeterminePointRenderCase( point ) );
            // Values at positions 1 and 3 are kind flags, with 2 meaning remark; a remark at
            // either level selects the remark case, so "4.r" and "4.1.r" both do.
            if( (point.Values.Count > 1 && point.Values[1] == 2) || (point.Values.Count > 3 && point.Values[3] == 2) )
                sbCase.Append("remark");
            return sbCase.ToString();
        }

        /// <summary>
        /// Converts a point to its corresponding textual representation
        /// </summary>
        /// <param name="point">The point to convert.</param>
        /// <returns>The textual representation of the point.</returns>
        protected override string PointToStringData( NumericHierarchyReferencePoint point )
        {
            StringBuilder sbPointValues = new StringBuilder();

            var pointValues = point.Values;
            int cCollectionNonNullIndexValues = pointValues.Count;
            // Unlike the other types this reads the first value without a count check, so an empty
            // point throws here.
            sbPointValues.Append( pointValues[0].ToString( CultureInfo.InvariantCulture ) );
            if( cCollectionNonNullIndexValues > 1 )
            {
                // Past the first value, points come in flag and value pairs: 0 is a number, 1 a
                // letter and 2 a remark letter, so 4, 1, 2 is written "4.b".
                sbPointValues.Append( "." );
                //If we have the "0" flag we have a number
                if( pointValues[1] == 0 )
                    sbPointValues.Append( pointValues[2].ToString( CultureInfo.InvariantCulture ) );
                //If we have the "1" flag we have a letter
                else if( pointValues[1] == 1 )
                    sbPointValues.Append( AlphabeticNumerals.ToLowerCaseString( pointValues[2] ) );
                //If we have the "2" flag we also have a letter
                else if( pointValues[1] == 2 )
                    sbPointValues.Append( AlphabeticNumerals.ToLowerCaseString( pointValues[2] ) );
                // The second pair is written only when a fourth value exists; a flag outside 0 to
                // 2 writes nothing after its dot.
                if( cCollectionNonNullIndexValues > 3 )
                {
                    sbPointValues.Append( "." );
                    //If we have the "0" flag we have a number
                    if( pointValues[3] == 0 )
                        sbPointValues.Append( pointValues[4].ToString( CultureInfo.InvariantCulture ) );
                    //If we have the "1" flag we have a letter
                    else if( pointValues[3] == 1 )
                        sbPointValues.Append( AlphabeticNumerals.ToLowerCaseString( pointValues[4] ) );
                    //If we have the "2" flag we also have a letter
                    else if( pointValues[3] == 2 )
                        sbPointValues.Append( AlphabeticNumerals.ToLowerCaseString( pointValues[4] ) );
                }
            }
            return sbPointValues.ToString();
        }

        /// <summary>
        /// Converts a string to its corresponding point
        /// </summary>
        /// <param name="segData">The string segment to convert.</param>
        /// <returns>The point corresponding to the string segment.</returns>
        protected override int[] PointValuesFromStringData( StringSegment segData )
        {
            List<int> listResult = new List<int>();

            // Each part after the first is a number, a run of the letters a to d, or a run of r,
            // and at most three parts are accepted.
            Match matchShakespeareReference = s_reSyntaxoftheMoodsandTensesofNTGreekDataTypeReference.Match( segData.ToString() );
            if( !matchShakespeareReference.Success )
                throw new FormatException( StringUtility.FormatInvariant( "The string '{0}' has an invalid format.", segData.Owner ) );

            //Read the root division as with any other data type
            Group groupSegment1 = matchShakespeareReference.Groups[ "segment1" ];
            // A point is therefore 1, 3 or 5 values long: the first number, then a flag and value
            // for each later part; "4.b.r" gives 4, 1, 2, 2, 1.
            if( groupSegment1.Success )
                listResult.Add( Int32.Parse( groupSegment1.Value, NumberStyles.None, CultureInfo.InvariantCulture ) );

            //Now we're going to read the first half of the sub division, as we need to determine if it's a numeric or a letter value
            Group groupSegment2Number = matchShakespeareReference.Groups[ "segment2number" ];
            Group groupSegment2Letter = matchShakespeareReference.Groups[ "segment2letter" ];
            Group groupSegment2Remark = matchShakespeareReference.Groups[ "segment2remark" ];
            //if we have a number in the string we need to read it and then mark everything after as a number
            if (groupSegment2Number.Success)
            {
                listResult.Add( 0 );
                // NumberStyles.None rejects signs and spaces; a digit run too large for Int32
                // throws OverflowException instead of FormatException.
                listResult.Add( Int32.Parse( groupSegment2Number.Value, NumberStyles.None, CultureInfo.InvariantCulture ) );
            }
            //If we have a letter in the string we need to read it and then mark everything after as a letter
            else if (groupSegment2Letter.Success)
            {
                listResult.Add( 1 );
                listResult.Add( AlphabeticNumerals.ToInteger( groupSegment2Letter.Value ) );
            }
            //if we have a remark in the string we need to read it and then mark everything after as a remark
            else if (groupSegment2Remark.Success)
            {
                // A remark is stored with flag 2 and its run of r read as a letter numeral, which
                // is why the formatter writes flags 1 and 2 the same way.
                listResult.Add( 2 );
                listResult.Add( AlphabeticNumerals.ToInteger( groupSegment2Remark.Value ) );
            }

            //Now we're going to read the second half of the sub division, as we need to determine if it's a numeric or a letter value
            Group groupSegment3Number = matchShakespeareReference.Groups[ "segment3number" ];
            Group groupSegment3Letter = matchShakespeareReference.Groups[ "segment3letter" ];
            Group groupSegment3Remark = matchShakespeareReference.Groups[ "segment3remark" ];
            //if we have a number in the string we need to read it and then mark everything after as a number
            if (groupSegment3Number.Success)
            {
                listResult.Add( 0 );
                listResult.Add( Int32.Parse( groupSegment3Number.Value, NumberStyles.None, CultureInfo.InvariantCulture ) );
            }
            //If we have a letter in the string we need to read it and then mark everything after as a letter
            else if (groupSegment3Letter.Success)
            {
                listResult.Add( 1 );
                listResult.Add( AlphabeticNumerals.ToInteger( groupSegment3Letter.Value ) );
            }
            //If we have a remark in the string we need to read it and then mark everything after as a remark
            else if (groupSegment3Remark.Success)
            {
                listResult.Add( 2 );
                listResult.Add( AlphabeticNumerals.ToInteger( groupSegment3Remark.Value ) );
            }

            return listResult.ToArray();
        }

        /// <summary>
        /// The third part is optional inside its own group, so a trailing dot as in "4.b." still
        /// matches and adds no pair.
        /// </summary>
        static readonly Regex s_reSyntaxoftheMoodsandTensesofNTGreekDataTypeReference = new Regex(
@"^(?'segment1'[0-9]+)(\.((?'segment2number'[0-9]+)|(?'segment2letter'[a-d]+)|(?'segment2remark'[r]+))(\.((?'segment3number'[0-9]+)|(?'segment3letter'[a-d]+)|(?'segment3remark'[r]+))?)?)?$",
            RegexOptions.CultureInvariant | RegexOptions.ExplicitCapture );

        /// <summary>
        /// Initializes a new instance of the <see cref="SMTNTGDataType"/> class with the specified name.
        /// </summary>
        /// <param name="strName">The data type's name.</param>
        public SMTNTGDataType( string strName ) : base( strName )
        {}

        /// <summary>
        /// Creates a <see cref="SMTNTGDataType"/> with the specified name.
        /// </summary>
        /// <param name="dtm">The <see cref="DataTypeManager"/> in which the data type is contained.</param>
        /// <param name="strName">The data type's name.</param>
        /// <returns>The created data type.</returns>
        public static DataType Create( DataTypeManager dtm, string strName )
        {
            var dt = new SMTNTGDataType( strName );
            // The manager argument is not used; the instance must be initialized before it is
            // handed out.
            dt.Initialize();
            return dt;
        }

        /// <summary>
        /// Gets the names of the data fields that mark the start of a point's hierarchy of abbreviated references.
        /// </summary>
        protected override string[] StartHierarchy
        {
            get
            {
                // Five fields match the five values of the longest point: the first number and two
                // flag and value pairs.
                return new []
                {
                    "start-field1",
                    "start-field2",
                    "start-field3",
                    "start-field4",
                    "start-field5"
                };
            }
        }

        /// <summary>
        /// Gets the names of the data fields that mark the end of a point's hierarchy of abbreviated references.
        /// </summary>
        protected override string[] EndHierarchy
        {
            get
            {
                // Must stay the same length and order as the start fields so each start level
                // pairs with its end level.
                return new []
                {
                    "end-field1",
                    "end-field2",
                    "end-field3",
                    "end-field4",
                    "end-field5"
                };
            }
        }

        /// <summary>
        /// Gets the name of each numeric hierarchy reference fragment descriptor field that forms connected fragment intervals.
        /// </summary>
        protected override string[] LinkedFields
        {
            get
            {
                // Each start field is followed by its end field, and all five levels are listed,
                // including the flag levels.
                return new []
                {
                    "start-field1",
                    "end-field1",
                    "start-field2",
                    "end-field2",
                    "start-field3",
                    "end-field3",
                    "start-field4",
                    "end-field4",
                    "start-field5",
                    "end-field5"
                };
            }
        }
    }
}
