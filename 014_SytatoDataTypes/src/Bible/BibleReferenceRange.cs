/*
 * Represents a reference from a start point to an end point, optionally with a middle point whose
 * verse part must be "f" or "ff" and which must lie between them. Previous and first items are
 * reached through the start point, and next and last items through the end point. Equality,
 * ordering, hashing, sort keys and saved bytes all take the middle point into account when it is
 * present. An instance is built empty and then filled by TryInitialize, which checks each point.
 */
using System.IO;
using Sytato.Utility;
using Sytato.Utility.Numerals;

namespace Sytato.DataTypes.Bible
{
    [ObjectiveCVisible]
    public sealed class BibleReferenceRange : BibleReference, System.IEquatable<BibleReferenceRange>
    {
        /// <summary>
        /// Holds the start and end points. Its own TryInitialize checks them before the middle
        /// point is considered.
        /// </summary>
        DataTypeReferenceRangeData<BibleReferencePoint> m_data;

        /// <summary>
        /// Null when the range has no middle point.
        /// </summary>
        BibleReferencePoint m_refMiddle;

        public override string SaveToString()
        {
            return DataType.SaveReferenceToString( this );
        }

        public override BibleDataType DataType
        {
            // The range's data type is that of its start point.
            get { return m_data.Start.DataType; }
        }

        public override bool IsRange
        {
            get { return true; }
        }

        /// <summary>
        /// Next and last items come from the end point, while previous and first items come from
        /// the start point.
        /// </summary>
        public override BibleReferencePoint NextBook
        {
            get { return EndPoint.NextBook; }
        }

        public override BibleReferencePoint NextChapter
        {
            get { return EndPoint.NextChapter; }
        }

        public override BibleReferencePoint NextVerse
        {
            get { return EndPoint.NextVerse; }
        }

        public override BibleReferencePoint PreviousBook
        {
            get { return StartPoint.PreviousBook; }
        }

        public override BibleReferencePoint PreviousChapter
        {
            get { return StartPoint.PreviousChapter; }
        }

        public override BibleReferencePoint PreviousVerse
        {
            get { return StartPoint.PreviousVerse; }
        }

        public override BibleReferencePoint FirstBook
        {
            get { return StartPoint.FirstBook; }
        }

        public override BibleReferencePoint FirstChapter
        {
            get { return StartPoint.FirstChapter; }
        }

        public override BibleReferencePoint FirstVerse
        {
            get { return StartPoint.FirstVerse; }
        }

        public override BibleReferencePoint LastBook
        {
            get { return EndPoint.LastBook; }
        }

        public override BibleReferencePoint LastChapter
        {
            get { return EndPoint.LastChapter; }
        }

        public override BibleReferencePoint LastVerse
        {
            get { return EndPoint.LastVerse; }
        }

        public override bool Equals( BibleReference other )
        {
            return Equals( other as BibleReferenceRange );
        }

        public bool Equals( BibleReferenceRange other )
        {
            // Ranges of different data types are never equal.
            if ( other == null || DataType != other.DataType )
                return false;

            bool fEqual = m_data.Equals( other.m_data );
            if ( fEqual )
            {
                // A middle point must match. Two ranges that both lack one are equal on start and
                // end alone.
                if ( MiddlePoint != null )
                    fEqual = MiddlePoint.Equals( other.MiddlePoint );
                else if ( other.MiddlePoint != null )
                    fEqual = false;
            }
            return fEqual;
        }

        public override int CompareTo( BibleReferencePoint other )
        {
            // Negates the point's own comparison with this range so both directions agree. A null
            // point sorts before any range.
            if ( other != null )
                return ( -other.CompareTo( this ) );
            else
                return 1;
        }

        public override int CompareTo( BibleReferenceRange other )
        {
            // A null range makes the result 1, so the middle-point check is never reached for it.
            // When start and end tie, a range without a middle point sorts before one with a
            // middle point.
            int nCompare = (other == null) ? 1 : m_data.CompareTo( other.m_data );
            if ( nCompare == 0 )
            {
                if ( MiddlePoint != null )
                    nCompare = MiddlePoint.CompareTo( other.MiddlePoint );
                else if ( other.MiddlePoint != null )
                    nCompare = -1;
            }
            return nCompare;
        }

        public override BibleReferencePoint StartPoint
        {
            get { return m_data.Start; }
        }

        public BibleReferencePoint MiddlePoint
        {
            get { return m_refMiddle; }
        }

        public override BibleReferencePoint EndPoint
        {
            get { return m_data.End; }
        }

        public override int GetHashCode()
        {
            // Without a middle point the hash equals m_data's, matching Equals, which then
            // compares only start and end.
            if ( MiddlePoint == null )
                return m_data.GetHashCode();
            return HashCodeUtility.CombineHashCodes( m_data.GetHashCode(), MiddlePoint.GetHashCode() );
        }

        /// <summary>
        /// With a null buffer, only the needed size is computed, with bits rounded up to whole
        /// bytes. For example, 17 bits give (17 - 1) / 8 + 1 = 3 bytes.
        /// </summary>
        public override GetBytesResult GetSortKey( byte[] aby, int nOffset )
        {
            if ( aby == null )
            {
                int nBits = 0;
                var bitsResult = WriteSortKeyBits( null, ref nBits );
                return new GetBytesResult( ( bitsResult.Length - 1 ) / 8 + 1, bitsResult.Success );
            }
            using ( var stream = new MemoryStream( aby.Length - nOffset ) )
            using ( var writer = new BitWriter( stream ) )
            {
                // The bit budget is the number of bytes left after nOffset; for example, 10 bytes
                // with an offset of 4 give 48 bits.
                int nBits = ( aby.Length - nOffset ) * 8;
                var bitsResult = WriteSortKeyBits( writer, ref nBits );
                // When the key doesn't fit, the required byte count is returned with failure and
                // aby is not written.
                if ( !bitsResult.Success )
                    return new GetBytesResult( ( bitsResult.Length - 1 ) / 8 + 1, false );
                return GetBytesUtility.CopyBytes( stream.GetBufferOrArray(), 0, (int)stream.Length, aby, nOffset );
            }
        }

        WriteBitsResult WriteSortKeyBits( BitWriter writer, ref int nAvailableBits )
        {
            // With a middle point, the range key and the middle point's core key are joined;
            // otherwise only the range key is written.
            if ( MiddlePoint != null )
                return WriteBitsUtility.JoinBits( writer, ref nAvailableBits, null, null, 1, 1, 0, 1, m_data.GetSortKey, ( (IStandardRangedReferencePointImpl<BibleReferencePoint>)MiddlePoint ).GetSortKeyCore );
            else
                return WriteBitsUtility.WriteBits( writer, ref nAvailableBits, m_data.GetSortKey, 0, 1 );
        }

        /// <summary>
        /// Start, optional middle and end are written back to back. On success the low bit of the
        /// byte at nOffset is set, and with a middle point also the low bit of the byte at index
        /// nOffset + startBytes.Length.
        /// </summary>
        public override GetBytesResult SaveToBytes( byte[] aby, int nOffset )
        {
            GetBytesResult getBytesResult;
            // The start point is saved up front instead of through a handler, so its length can
            // locate the middle point's first byte.
            var startBytes = StartPoint.SaveToBytes();
            if ( MiddlePoint == null )
                getBytesResult = aby.JoinBytes( nOffset, null, EnumerableUtility.Enumerate<GetBytesHandler>( startBytes.CreateHandler(), EndPoint.SaveToBytes ) );
            else
                getBytesResult = aby.JoinBytes( nOffset, null, EnumerableUtility.Enumerate<GetBytesHandler>( startBytes.CreateHandler(), MiddlePoint.SaveToBytes, EndPoint.SaveToBytes ) );

            if ( getBytesResult.Success )
            {
                aby[ nOffset ] |= 1;
                if ( MiddlePoint != null )
                    aby[ nOffset + startBytes.Length ] |= 1;
            }
            return getBytesResult;
        }

        internal override BibleReferencePoint PastEnd
        {
            get { return m_data.End.PastEnd; }
        }

        /// <summary>
        /// The middle point is not part of either output.
        /// </summary>
        public override void SplitRange( out DataTypeReference refStart, out DataTypeReference refEnd )
        {
            refStart = m_data.Start;
            refEnd = m_data.End;
        }

        public override GetBytesResult GetStartSortKey( byte[] aby, int nOffset )
        {
            // Only the start point's key is used.
            return m_data.Start.GetStartSortKey( aby, nOffset );
        }

        /// <summary>
        /// Checks run in order: start and end through m_data, then whether the middle point has a
        /// verse part, whether that part reads "f" or "ff" in lower case, and whether the middle
        /// point is neither before start nor after end. Each failure throws
        /// ArgumentOutOfRangeException when throws is Yes and otherwise returns false. A null
        /// middle point skips these checks.
        /// </summary>
        internal bool TryInitialize( ThrowOnError throws, BibleReferencePoint refStart, BibleReferencePoint refEnd, BibleReferencePoint refMiddle )
        {
            bool fResult = false;
            if ( m_data.TryInitialize( throws, refStart, refEnd ) )
            {
                if ( refMiddle != null )
                {
                    if ( !refMiddle.HasVersePart )
                    {
                        if ( throws == ThrowOnError.Yes )
                            throw new System.ArgumentOutOfRangeException( "refMiddle", Messages.ReferenceRangeMiddleNoVersePart );
                        return false;
                    }

                    if ( refMiddle.HasVersePart )
                    {
                        // Upper-case forms such as "F" or "FF" also pass, because only the
                        // lower-case form is compared.
                        string strLower = AlphabeticNumerals.ToLowerCaseString( refMiddle.Value.VersePart );
                        if ( strLower != "f" && strLower != "ff" )
                        {
                            if ( throws == ThrowOnError.Yes )
                                throw new System.ArgumentOutOfRangeException( "refMiddle", Messages.ReferenceRangeMiddleWrongVersePart );
                            return false;
                        }
                    }

                    if ( refMiddle.CompareTo( refStart ) < 0 )
                    {
                        if ( throws == ThrowOnError.Yes )
                            throw new System.ArgumentOutOfRangeException( "refMiddle", Messages.ReferenceRangeMiddleBeforeStart );
                        return false;
                    }

                    if ( refMiddle.CompareTo( refEnd ) > 0 )
                    {
                        if ( throws == ThrowOnError.Yes )
                            throw new System.ArgumentOutOfRangeException( "refMiddle", Messages.ReferenceRangeMiddleAfterEnd );
                        return false;
                    }
                }

                // Reached only when every check has passed, so a stored middle point always
                // satisfies them.
                m_refMiddle = refMiddle;

                fResult = true;
            }

            return fResult;
        }

        /// <summary>
        /// Creates an empty range; TryInitialize supplies its points.
        /// </summary>
        internal BibleReferenceRange()
        {
        }
    }
}
