using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Sytato.Utility;

namespace Sytato.DataTypes.GrammarDriven
{
    /// <summary>
    /// Represents the George Lyman Kittredge edition of the Shakespeare library. 
    /// </summary>
    public sealed class ShakespeareKittredgeDataType: GrammarDrivenDataTypeBase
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
            var values = point.Values;
            int value = values[0];

            StringBuilder sbCase = new StringBuilder( base.DeterminePointRenderCase( point ) );
            if( values.Count > 1 )
            {
                // Only first values 40, 42 and 44 count as poem collections, and the check applies
                // only to points with at least two values.
                bool fIsPoem = value == 40 || value == 42 || value == 44;
                if( fIsPoem )
                    sbCase.Append( "poem-collection" );
                // Any other first value above 37 is rendered as a poem; 38, 39, 41, 43 and above
                // 44 fall here.
                bool fIsEpilogue = (!fIsPoem) && value > 37;
                if( fIsEpilogue )
                    sbCase.Append( "poem" );
                // A second value of 6 marks an epilogue only for first values of 37 or less,
                // matching the "e" written by PointToStringData.
                if( !fIsEpilogue && !fIsPoem && values[1] == 6 )
                    sbCase.Append( "epilogue" );

                // The "zero2" test reads the base case string, so it depends on what the base
                // class returns; the poem and epilogue text appended here does not contain it.
                if( sbCase.ToString().Contains( "zero2" ) )
                {
                    if( value == 5 || value == 11 )
                        sbCase.Append( "ind" );
                }
            }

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
            if( cCollectionNonNullIndexValues > 0 )
            {
                sbPointValues.Append( pointValues[0].ToString( CultureInfo.InvariantCulture ) );
                if( cCollectionNonNullIndexValues > 1 )
                {
                    sbPointValues.Append( "." );
                    // Below 38 a second value of 6 is written as "e", so 12 and 6 give "12.e";
                    // from 38 up it stays numeric, so 40 and 6 give "40.6".
                    if (pointValues[0] < 38 && pointValues[1] == 6)
                        sbPointValues.Append("e");
                    else
                        sbPointValues.Append( pointValues[1].ToString( CultureInfo.InvariantCulture ) );
                    // Values beyond the fourth are never written, so deeper points lose their
                    // extra levels in text form.
                    if( cCollectionNonNullIndexValues > 2 )
                    {
                        sbPointValues.Append( "." );
                        sbPointValues.Append( pointValues[2].ToString( CultureInfo.InvariantCulture ) );
                        if( cCollectionNonNullIndexValues > 3 )
                        {
                            sbPointValues.Append( "." );
                            sbPointValues.Append( pointValues[3].ToString( CultureInfo.InvariantCulture ) );
                        }
                    }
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

            // The pattern allows one to four dot-separated parts with only "e" allowed as a letter
            // in the second place; anything else throws.
            Match matchShakespeareReference = s_reShakespeareDataTypeReference.Match( segData.ToString() );
            if( !matchShakespeareReference.Success )
                throw new FormatException( StringUtility.FormatInvariant( "The string '{0}' has an invalid format.", segData.Owner ) );

            Group groupSegment1 = matchShakespeareReference.Groups[ "segment1" ];
            if( groupSegment1.Success )
                listResult.Add( Int32.Parse( groupSegment1.Value, NumberStyles.None, CultureInfo.InvariantCulture ) );

            Group groupSegment2 = matchShakespeareReference.Groups[ "segment2" ];
            if( groupSegment2.Success )
                listResult.Add( Int32.Parse( groupSegment2.Value, NumberStyles.None, CultureInfo.InvariantCulture ) );

            Group groupEpilogue = matchShakespeareReference.Groups[ "epilogue" ];
            // "e" is read back as 6 for any first value, so "40.e" parses to 40 and 6 but is then
            // written as "40.6".
            if( groupEpilogue.Success )
                listResult.Add( 6 );

            Group groupSegment3 = matchShakespeareReference.Groups[ "segment3" ];
            if( groupSegment3.Success )
                listResult.Add( Int32.Parse( groupSegment3.Value, NumberStyles.None, CultureInfo.InvariantCulture ) );

            Group groupSegment4 = matchShakespeareReference.Groups[ "segment4" ];
            if( groupSegment4.Success )
                listResult.Add( Int32.Parse( groupSegment4.Value, NumberStyles.None, CultureInfo.InvariantCulture ) );

            return listResult.ToArray();
        }

        /// <summary>
        /// ExplicitCapture keeps the unnamed groups from capturing, so only the named groups below
        /// are filled.
        /// </summary>
        static readonly Regex s_reShakespeareDataTypeReference = new Regex(
            @"^(?'segment1'[0-9]+)(\.((?'segment2'[0-9]+)|(?'epilogue'e))(\.(?'segment3'[0-9]+)(\.(?'segment4'[0-9]+))?)?)?$",
            RegexOptions.CultureInvariant | RegexOptions.ExplicitCapture );

        /// <summary>
        /// Initializes a new instance of the <see cref="ShakespeareKittredgeDataType"/> class with the specified name.
        /// </summary>
        /// <param name="strName">The data type's name.</param>
        public ShakespeareKittredgeDataType( string strName ) : base( strName )
        {}

        /// <summary>
        /// Creates a <see cref="ShakespeareKittredgeDataType"/> with the specified name.
        /// </summary>
        /// <param name="dtm">The <see cref="DataTypeManager"/> in which the data type is contained.</param>
        /// <param name="strName">The data type's name.</param>
        /// <returns>The created data type.</returns>
        public static DataType Create( DataTypeManager dtm, string strName )
        {
            var dt = new ShakespeareKittredgeDataType( strName );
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
                // Four levels, matching the at most four values the parser produces and the
                // formatter writes.
                return new []
                {
                    "start-field1",
                    "start-field2",
                    "start-field3",
                    "start-field4"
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
                    "end-field4"
                };
            }
        }
    }
}
