using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Xml.Serialization;

using Sytato.Globalization;
using Sytato.Utility;


namespace Sytato.DataTypes
{
    /// <summary>
    /// Describes the requirements of a StandardRangedDataType's reference class.
    /// </summary>
    /// <typeparam name="TReferencePoint">The data type's reference point class.</typeparam>
    /// <typeparam name="TReferenceRange">The data type's reference range class.</typeparam>
    public abstract class StandardRangedDataType<TReference, TReferencePoint, TReferenceRange> : StandardDataType<TReference>, IRangedDataType
        where TReference : DataTypeReference, IStandardRangedReferenceDefinition<TReferencePoint>
        where TReferencePoint : TReference, IComparable<TReferencePoint>
        where TReferenceRange : TReference
    {
        /// <summary>
        /// When overridden in a derived class, creates a new TReferenceRange that contains the given reference points.
        /// </summary>
        /// <param name="ptOne"></param>
        /// <param name="ptTwo"></param>
        /// <returns></returns>
        protected abstract TReferenceRange CreateMergedReferenceRange( TReferencePoint ptOne, TReferencePoint ptTwo );

        /// <summary>
        /// When overridden in a derived class, returns true if the given reference points are adjacent.
        /// </summary>
        /// <param name="ptOne"></param>
        /// <param name="ptTwo"></param>
        /// <returns></returns>
        protected abstract bool AreConsecutive( TReferencePoint ptOne, TReferencePoint ptTwo );

        /// <summary>
        /// When overridden in a derived class, returns a new reference range composed of the two given points.
        /// </summary>
        /// <param name="refStart"></param>
        /// <param name="refEnd"></param>
        /// <returns></returns>
        protected abstract TReferenceRange CreateReferenceRangeCore( ThrowOnError throws, TReferencePoint refStart, TReferencePoint refEnd );

        /// <summary>
        /// \p{Pd} matches every Unicode dash punctuation character, so en and em dashes pasted into
        /// a link read as the ASCII range hyphen.
        /// </summary>
        private static readonly Regex s_reDash = new Regex( @"\p{Pd}", RegexOptions.CultureInvariant );
        // Replaces all unicode dash-like characters (en-dash, em-dash, regular dashes) with a single regular dash character.
        // This method is used to allow users to copy/paste URLs from Word documents into our app without messing up.
        private static string RenderedTextForUri( string str )
        {
            return s_reDash.Replace( str, "-" );
        }

        /// <summary>
        /// When overriden in a derived class, returns a String representing the given reference point and data type.
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        protected abstract string PointToStringData( TReferencePoint point );

        /// <summary>
        /// When overridden in a derived class, returns a new reference point object constructed from the given String and data type.
        /// </summary>
        /// <param name="segData"></param>
        /// <returns></returns>
        protected abstract TReferencePoint PointFromStringData( StringSegment segData );

        /// <summary>
        /// When overridden in a derived class, builds a reference from the given sorted values list.
        /// </summary>
        /// <remarks>
        /// If the sorted values list does not contain enough information to build a valid reference,
        /// null should be returned, and the value of nScore will be ignored.
        /// </remarks>
        /// <param name="listFields"></param>
        /// <param name="culture">The desired culture for building a reference.</param>
        /// <param name="strContextType"></param>
        /// <param name="context"></param>
        /// <param name="settings">A collection of flags that may affect which fields (if any) in listFields
        ///     are significant</param>
        /// <param name="nScore"></param>
        /// <returns>Returns a new instance of TReferenceRange if the fields present in the sorted values list
        /// are sufficient to distinguish a unique instance of TReferenceRange, otherwise returns null.</returns>
        protected abstract TReferencePoint BuildParsedReference( SortedList<String, Object> listFields, Culture culture, String strContextType, Object context, StandardDataTypeParseSettings settings, ref int nScore );

        /// <summary>
        /// When overriden in a derived class, creates an array of data values for use in a custom render format.
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        protected abstract Object[] GetPointRenderValues( TReferencePoint point );

        /// <summary>
        /// Returns a reference object describing a range from a starting reference to an ending reference.
        /// </summary>
        /// <remarks>
        /// Any references such that start &lt; end will throw an exception.
        /// </remarks>
        /// <exception cref="WrongDataTypeException"></exception>
        /// <exception cref="ArgumentOutOfRangeException"></exception>
        /// <param name="refStart"></param>
        /// <param name="refEnd"></param>
        /// <returns></returns>
        public TReferenceRange CreateReferenceRange( TReferencePoint refStart, TReferencePoint refEnd )
        {
            return CreateReferenceRangeCore( ThrowOnError.Yes, refStart, refEnd );
        }

        /// <summary>
        /// Tries to create a new reference range with this data type.
        /// </summary>
        /// <param name="refStart"></param>
        /// <param name="refEnd"></param>
        /// <param name="reference"></param>
        /// <returns></returns>
        public bool TryCreateReferenceRange( TReferencePoint refStart, TReferencePoint refEnd, out TReferenceRange reference )
        {
            // Null from the core method means failure; the out value is then null as well.
            return ( reference = CreateReferenceRangeCore( ThrowOnError.No, refStart, refEnd ) ) != null;
        }

        /// <summary>
        /// Tries to create a new reference range with this data type.
        /// </summary>
        /// <param name="refStart"></param>
        /// <param name="refEnd"></param>
        /// <param name="reference"></param>
        /// <returns></returns>
        bool IRangedDataType.TryCreateReferenceRange( DataTypeReference refStart, DataTypeReference refEnd, out DataTypeReference refRange )
        {
            return DoCreateReferenceRange( refStart, refEnd, ThrowOnError.No, out refRange );
        }

        /// <summary>
        /// Construct a new instance of StandardRangedDataType.
        /// </summary>
        /// <param name="strName"></param>
        protected StandardRangedDataType( string strName )
            : base( strName )
        {
        }

        /// <summary>
        /// Reduces a sequence of data type references to a reduced sorted sequence of ranges.
        /// </summary>
        /// <param name="seqReferences"></param>
        /// <returns></returns>
        protected override ReadOnlyCollection<DataTypeReference> MergeReferencesCore( IEnumerable<DataTypeReference> seqReferences )
        {
            // Convert to array
            var seqRange = seqReferences.ToReadOnlyCollection();

            // Need to return a reduced list of references
            var listMerged = new List<DataTypeReference>( seqRange.Count );

            // Keep track of the range we're processing
            TReference rangeCurrent = default( TReference );

            // Iterate over all references passed in
            foreach( DataTypeReference value in seqRange )
            {
                // Convert it to our type
                var rangeCheck = (TReference) value;

                // First one
                if( rangeCurrent == null )
                {
                    rangeCurrent = rangeCheck;
                }
                // Next one in our range starting from the end? If so, combine them
                else if( AreConsecutive( rangeCurrent.EndPoint, rangeCheck.StartPoint ) ) 
                {
                    // Adjacent ranges join into one that spans from the current start to the new
                    // end.
                    rangeCurrent = (TReference) (Object) CreateMergedReferenceRange( rangeCurrent.StartPoint, rangeCheck.EndPoint );
                }
                // Otherwise, merge two ranges if they overlap or are superset or subset of each other
                else 
                {
                    // Is there an overlap between these two ranges?
                    var rc = rangeCurrent.CompareToRange( rangeCheck );

                    // If they do overlap by being a superset, just keep the current one, the superset one is thrown out
                    if( rc.IsSuperset )
                    {
                    }
                    // If we're a subreference, just use the new one, thereby removing the subreference.
                    else if( rc.IsSubset )
                    {
                        rangeCurrent = rangeCheck;
                    }
                    // If the two ranges intersect, create a new range
                    else if( rc.Intersects ) 
                    {
                        // The merged range takes the earlier start and the later end, with ends
                        // compared by their past-the-end positions.
                        rangeCurrent = (TReference) (Object) CreateMergedReferenceRange( ( rangeCurrent.StartPoint < rangeCheck.StartPoint ) ? rangeCurrent.StartPoint : rangeCheck.StartPoint, ( rangeCurrent.EndPoint.ComparePastEndToPastEnd( rangeCheck.EndPoint ) > 0 ) ? rangeCurrent.EndPoint : rangeCheck.EndPoint );
                    }
                    // If none of those are true, then this new range is disjoint from the current range, so we need to do the next one starting from this range
                    else 
                    {
                        // A disjoint range closes the current run; merging looks only at the
                        // previous range, so input must already be sorted for overlaps to collapse
                        // fully.
                        listMerged.Add( rangeCurrent );
                        rangeCurrent = rangeCheck;
                    }
                }
            }
            // Empty input leaves this null, so the result is an empty collection.
            if( rangeCurrent != null )
            {
                listMerged.Add( rangeCurrent );
            }
            return listMerged.AsReadOnly();
        }

        /// <summary>
        /// Loads a reference from a string segment.
        /// </summary>
        /// <remarks>
        /// Only guaranteed to be called with a valid string!
        /// </remarks>
        /// <param name="segData"></param>
        /// <returns></returns>
        /// <exception cref="FormatException">
        /// Value of data is null or empty OR The given data is not in the correct format.
        /// </exception>
        protected override TReference LoadReferenceFromStringData( StringSegment segData )
        {
            // Find where the divider is, if any
            var nLocation = FindRangeSplitFromStringData( segData );

            // If it's not a range, just return the reference
            if( nLocation < 0 ) 
            {
                return (TReference) (Object) PointFromStringData( segData );
            }

            // Build the range portion of it
            var refStart = PointFromStringData( segData.Substring( 0, nLocation ) );
            // The split index points at the dash itself, so the end text starts one character
            // after it.
            var refEnd = PointFromStringData( segData.Substring( nLocation + 1 ) );// add one to avoid the dash
            var refRange = CreateReferenceRangeCore( ThrowOnError.No, refStart, refEnd );
            // An end before the start, or any other invalid pair, comes back as null and is
            // reported as a format error that quotes the whole source string.
            if( refRange == null ) 
            {
                throw new FormatException( StringUtility.FormatInvariant( "The string '{0}' has an invalid format.", segData.Owner ) );
            }
            return (TReference) (Object)refRange;
        }

        /// <summary>
        /// By default, ranges are delimited using hyphens, but this method may be overridden
        /// to alter this behavior.  Any return values less than 0 invalidate the reference.
        /// </summary>
        /// <param name="segData"></param>
        /// <returns></returns>
        protected virtual int FindRangeSplitFromStringData( StringSegment segData )
        {
            // The first hyphen is the split, so any hyphen inside the start's own data would cut
            // it short; derived types override this when their data can hold one.
            return segData.IndexOf( '-' );
        }

        /// <summary>
        /// Given a data type reference and a culture, renders reference appropriately.  If reference
        /// is actually a reference range, culture's range delimiter will be used to delimit the start
        /// and end reference points.
        /// </summary>
        /// <param name="reference"></param>
        /// <param name="infoCulture"></param>
        /// <param name="context"></param>
        /// <param name="style"></param>
        /// <returns></returns>
        protected override string RenderStandardReferenceCore( TReference reference, StandardDataTypeCultureInfo infoCulture, DataTypeRenderStyle style, object context )
        {
            // Check for a range
            var rangeReference = reference as TReferenceRange;
            if( rangeReference != null )
            {
                return RenderRange( rangeReference, infoCulture, style, context );
            }

            // Otherwise, let the base deal with it
            return base.RenderStandardReferenceCore( reference, infoCulture, style, context );
        }

        /// <summary>
        /// Parses the given text as a single point or as a range of two points.
        /// </summary>
        /// <param name="strText"></param>
        /// <param name="infoCulture"></param>
        /// <param name="context"></param>
        /// <param name="settings"></param>
        /// <param name="nScore"></param>
        /// <returns></returns>
        protected override TReference ParseStandardReferenceCore( string strText, StandardDataTypeCultureInfo infoCulture, object context, StandardDataTypeParseSettings settings, out int nScore )
        {
            // Nothing to parse
            if( string.IsNullOrEmpty( strText ) )
            {
                nScore = 0;
                return default( TReference );
            }

            // Split into the start and the end of a range
            string[] astrParts = infoCulture.ParseRangeSplit.Split( strText );
            // More than one range delimiter makes the text unparseable, so it gets a score of zero
            // rather than a guess.
            if( astrParts.Length < 1 || astrParts.Length > 2 )
            {
                nScore = 0;
                return default( TReference );
            }

            // Parse the starting point
            int nStartScore;
            var pointStart = (TReferencePoint) (Object) ParsePoint( astrParts[0], infoCulture, context, settings, out nStartScore );
            if( pointStart == null )
            {
                nScore = 0;
                return default( TReference );
            }

            // Not a range, just return the point
            if( astrParts.Length == 1 )
            {
                nScore = nStartScore;
                return (TReference) (Object) pointStart;
            }

            // Expand a shortened ending number, e.g. "1234-56" ends at 1256
            if( infoCulture.UsesNaturalRanges )
            {
                // Only a trailing run of two or more digits counts, so a one-digit start such as
                // "5-3" is never expanded.
                var reStartNumber = new Regex( @"([0-9]{2,})\s*$" );
                var matchStart = reStartNumber.Match( astrParts[0] );
                if( matchStart.Success )
                {
                    // The end may hold at most one digit fewer than the start's trailing number,
                    // so "1234-5678" is not rewritten, while "1234-567" becomes 1567.
                    string strMaxDigits = ( matchStart.Groups[1].Length - 1 ).ToString( CultureInfo.InvariantCulture );
                    var reEndNumber = new Regex( @"^\s*([0-9]{1," + strMaxDigits + @"})\s*$" );
                    var matchEnd = reEndNumber.Match( astrParts[1] );
                    if( matchEnd.Success )
                    {
                        int nStart = int.Parse( matchStart.Groups[1].Value, CultureInfo.InvariantCulture );
                        int nEnd = int.Parse( matchEnd.Groups[1].Value, CultureInfo.InvariantCulture );
                        // Zero is skipped because Log10(0) is negative infinity; an end of "0" or
                        // "00" is left as typed.
                        if( nEnd != 0 )
                        {
                            // Worked example: start 1234, end 56 gives Log10(56) = 1.75, floor 1,
                            // plus 1 makes 2 digits, so the modulus is 100 and the prefix is 1234
                            // - 34 = 1200, for an end of 1256.
                            int nPrefix = nStart - nStart % (int) Math.Pow( 10, 1 + Math.Floor( Math.Log10( nEnd ) ) );
                            astrParts[1] = ( nEnd + nPrefix ).ToString( CultureInfo.InvariantCulture );
                        }
                    }
                }
            }

            // Parse the ending point in the context of the starting point
            int nEndScore;
            // The start point is passed as the context, so a bare end like "56" is read relative
            // to the start.
            var pointEnd = (TReferencePoint) (Object) ParsePoint( astrParts[1], infoCulture, pointStart, settings, out nEndScore );
            if( pointEnd == null )
            {
                nScore = 0;
                return default( TReference );
            }

            // Build the range
            var refRange = CreateReferenceRangeCore( ThrowOnError.No, pointStart, pointEnd );
            if( refRange == null )
            {
                nScore = 0;
                return default( TReference );
            }

            // If both halves score 50 or more, the start's score is kept; otherwise the weaker
            // half decides, so one poor half lowers the whole range.
            nScore = ( nStartScore >= 50 && nEndScore >= 50 ) ? nStartScore : Math.Min( nStartScore, nEndScore );
            return (TReference) (Object) refRange;
        }

        /// <summary>
        /// Internal accessor to allow other classes to re-use this code...
        /// partly because friends don't work across projects
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        internal string SaveReferenceToString( TReferencePoint point )
        {
            return PointToString( point );
        }

        /// <summary>
        /// Internal accessor to allow other classes to re-use this code...
        /// partly because friends don't work across projects
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        internal string SaveReferenceToString( TReferenceRange range )
        {
            return RangeToString( range );
        }

        /// <summary>
        /// Returns a String representing the given reference range and data type.
        /// </summary>
        /// <remarks>
        /// Should be overridden when a reference can produce any string
        /// that does not reference a valid data type.
        /// </remarks>
        /// <param name="point"></param>
        /// <returns></returns>
        protected virtual string PointToString( TReferencePoint point )
        {
            return Name + "." + PointToStringData( point );
        }

        /// <summary>
        /// Returns a String representing the given point and data type.
        /// </summary>
        /// <remarks>
        /// Should be overridden when a reference can produce any string
        /// that does not reference a valid data type.
        /// </remarks>
        /// <param name="point"></param>
        /// <returns></returns>
        protected virtual string RangeToString( TReferenceRange range )
        {
            var strBase = Name + "." + PointToStringData( range.StartPoint );
            // A range without an end point is saved in the same form as a single point.
            if( range.EndPoint != null ) 
            {
                strBase += "-" + PointToStringData( range.EndPoint );
            }
            return strBase;
        }

        protected sealed override object[] GetRenderValuesForReference( TReference reference )
        {
            return GetPointRenderValues( (TReferencePoint) (Object) reference );
        }

        protected sealed override TReference BuildParsedReferenceCore( SortedList<String, Object> listFields, Culture culture, String strContextType, Object context, StandardDataTypeParseSettings settings, ref int nScore )
        {
            return (TReference)(Object)BuildParsedReference( listFields, culture, strContextType, context, settings, ref nScore );
        }
        /// <summary>
        /// Returns a context type from the given point and contextual object.
        /// </summary>
        /// <exception cref="ArgumentOutOfRangeException">
        /// context is not null, not this data type or a reference for this data type.
        /// </exception>
        /// <param name="point"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        protected virtual string DeterminePointRenderContextType( TReferencePoint point, TReferencePoint pointEnd, object context )
        {
            if( context == null )
            {
                return "none";
            }

            if( context == this )
            {
                return "data-type";
            }

            if( ( context is TReference ) && ( ( (TReference) context ).DataType == this ) )
            {
                return "reference";
            }
            // Any other context, including a reference that belongs to another data type, is
            // rejected.
            throw new ArgumentOutOfRangeException( "context" );
        }

        /// <summary>
        /// Returns a string representing the render case for the given reference point,
        /// where a render case is a modifier suffix to the given context type that specifies
        /// how a particular point is to be rendered (i.e. the /bg-brackets case in Bible references).
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        protected virtual string DeterminePointRenderCase( TReferencePoint point )
        {
            return "";
        }

        protected sealed override string DetermineRenderCase( TReference point )
        {
            return DeterminePointRenderCase( (TReferencePoint) (Object) point );
        }

        protected sealed override string DetermineRenderContextType( TReference point, TReference pointEnd, object context )
        {
            return DeterminePointRenderContextType( (TReferencePoint) (Object) point, (TReferencePoint) (Object) pointEnd, context );
        }

        protected override string RenderReferenceForUriCore( DataTypeReference reference )
        {
            // Do we need to do any fixup?
            return RenderedTextForUri(base.RenderReferenceForUriCore( reference ));
        }

        /// <summary>
        /// Renders a range of points according to the given culture's settings.
        /// </summary>
        /// <exception cref="ArgumentNullException">
        /// refStart or refEnd is null
        /// </exception>
        /// <exception cref="WrongDataTypeException">
        /// refStart or refEnd is not a StandardRangedReference for this data type.
        /// </exception>
        /// <param name="refStart"></param>
        /// <param name="refEnd"></param>
        /// <param name="infoCulture"></param>
        /// <param name="style"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        internal string RenderRange( TReferenceRange range, StandardDataTypeCultureInfo infoCulture, DataTypeRenderStyle style, object context )
        {
            if( !DataTypeAlgorithms.IsValidRenderStyle( style ) )
            {
                throw new ArgumentOutOfRangeException( "style" );
            }

            // Get the point information
            var strStart = RenderPoint( range.StartPoint, range.EndPoint, infoCulture, style, context );
            // The end is rendered with the start as its context and no further end, so culture
            // formats can drop the parts it repeats from the start.
            var strEnd = RenderPoint( range.EndPoint, null, infoCulture, style, range.StartPoint );

            // The culture decides the delimiter, so rendered text can use a different dash than
            // the "-" used in stored strings.
            return strStart + infoCulture.RenderRangeDelimiter + strEnd;
        }

        /// <summary>
        /// Returns true if the two references specified creates a valid range,
        /// or false otherwise.  If throwOnError is true, an exception
        /// will be thrown if the parameters are null (ArgumentNullException) or
        /// not of the correct data type (WrongDataTypeException).
        /// </summary>
        /// <param name="refStart"></param>
        /// <param name="refEnd"></param>
        /// <param name="throwOnError"></param>
        /// <param name="refRange"></param>
        /// <returns></returns>
        private bool DoCreateReferenceRange( DataTypeReference refStart, DataTypeReference refEnd, ThrowOnError throwOnError, out DataTypeReference refRange )
        {
            // Do required parameter checks
            if( refStart == null )
            {
                throw new ArgumentNullException( "refStart" );
            }
            if( refEnd == null )
            {
                throw new ArgumentNullException( "refEnd" );
            }
            // These checks run even for the Try path; throwOnError only governs what
            // CreateReferenceRangeCore does.
            if( refStart.DataType != this )
            {
                throw new WrongDataTypeException( null, "refStart" );
            }
            if( refEnd.DataType != this )
            {
                throw new WrongDataTypeException( null, "refEnd" );
            }

            // Get the arguments we really need
            var point1 = ( (TReference) (Object) refStart ).StartPoint;
            // The range takes the start of the first reference and the end of the second, so two
            // ranges give one span covering both.
            var point2 = ( (TReference) (Object) refEnd ).EndPoint;

            // Do what we're supposed to
            return ( refRange = CreateReferenceRangeCore( throwOnError, point1, point2 ) ) != null;
        }
    }
}
