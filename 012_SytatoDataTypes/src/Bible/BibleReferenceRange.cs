using System;
using System.Runtime.Serialization;

namespace Sytato.DataTypes.Bible
{
    /// <summary>
    /// Describes a Bible reference range, given a start point and an end point.  For example,
    /// John 1:1-51, Mark 2:3-Luke 4:18, etc.
    /// </summary>
    /// 
    /// <seealso cref="Sytato.DataTypes.Bible.BibleReferencePoint"/>
    /// <seealso cref="Sytato.DataTypes.Bible.BibleReference"/>
    /// 
    [Serializable]
    [Sytato.Utility.ObjectiveCVisibleAttribute]
    public sealed class BibleReferenceRange : BibleReference, IEquatable<BibleReferenceRange>
    {
        public override string GetOsisString()
        {
            BibleReferencePoint refStart = StartPoint;
            BibleReferencePoint refEnd = EndPoint;

            string strStart = refStart.GetOsisString();

            // Step the start forward past verses with no OSIS string. The loop stops before the
            // next verse would reach or overlap the end, so the start never crosses the end.
            while (((String.IsNullOrEmpty(strStart)) && (refStart.NextVerse < refEnd) && (!refEnd.Intersects(refStart.NextVerse))))
            {
                refStart = refStart.NextVerse;
                strStart = refStart.GetOsisString();
            }

            string strEnd = refEnd.GetOsisString();

            // Mirror of the start loop, stepping the end backward. It is bounded by the start as
            // already adjusted, so the two walks never cross each other.
            while (((String.IsNullOrEmpty(strEnd)) && (refEnd.PreviousVerse > refStart) && (!refStart.Intersects(refEnd.PreviousVerse))))
            {
                refEnd = refEnd.PreviousVerse;
                strEnd = refEnd.GetOsisString();
            }

            string strRef = String.Empty;

            // Join both ends with a hyphen when both have strings, fall back to whichever one
            // exists, and return an empty string when neither does.
            if (!String.IsNullOrEmpty(strStart) && !String.IsNullOrEmpty(strEnd))
                strRef = Sytato.Utility.StringUtility.FormatInvariant("{0}-{1}", strStart, strEnd);
            else if (!String.IsNullOrEmpty(strStart))
                strRef = strStart;
            else if (!String.IsNullOrEmpty(strEnd))
                strRef = strEnd;
            
            return strRef;
        }

        public override string SaveToString()
        {
            return DataType.SaveReferenceToString(this);
        }


        /// <summary>
        /// Gets the <see cref="Sytato.DataTypes.Bible.BibleDataType"/> of this reference object, which is
        /// the data type of its start point.
        /// </summary>
        public override BibleDataType DataType
        {
            // The range's data type is that of its start point. Equals compares this value.
            get { return m_data.Start.DataType; }
        }

        /// <summary>
        /// Gets a Boolean value indicating that this reference is a reference range.  This will always
        /// be true for instances of this type.  It exists to allow code to test generically for the
        /// case where a <see cref="BibleReference"/> may be either a point or a range.
        /// </summary>
        public override bool IsRange
        {
            get { return true; }
        }

        /// <summary>
        /// Gets the <see cref="Sytato.DataTypes.Bible.BibleReferencePoint"/> containing the first verse of
        /// the following book after this reference object.  May be null, if no following book exists.
        /// </summary>
        public override BibleReferencePoint NextBook
        {
            // Forward navigation (Next*, Last*) works from the end point. Backward navigation
            // (Previous*, First*) works from the start point.
            get { return EndPoint.NextBook; }
        }

        /// <summary>
        /// Gets the <see cref="Sytato.DataTypes.Bible.BibleReferencePoint"/> containing the first verse of
        /// the following chapter after this reference object.  May be null, if no following chapter exists.
        /// </summary>
        public override BibleReferencePoint NextChapter
        {
            get { return EndPoint.NextChapter; }
        }

        /// <summary>
        /// Gets the <see cref="Sytato.DataTypes.Bible.BibleReferencePoint"/> containing the following verse
        /// after this reference object.  May be null, if no following verse exists.
        /// </summary>
        public override BibleReferencePoint NextVerse
        {
            get { return EndPoint.NextVerse; }
        }

        /// <summary>
        /// Gets the <see cref="Sytato.DataTypes.Bible.BibleReferencePoint"/> containing the preceding book's
        /// last verse before this reference object.  May be null, if no preceding book exists.
        /// </summary>
        public override BibleReferencePoint PreviousBook
        {
            get { return StartPoint.PreviousBook; }
        }

        /// <summary>
        /// Gets the <see cref="Sytato.DataTypes.Bible.BibleReferencePoint"/> containing the preceding chapter's
        /// last verse before this reference object.  May be null, if no preceding chapter exists.
        /// </summary>
        public override BibleReferencePoint PreviousChapter
        {
            get { return StartPoint.PreviousChapter; }
        }

        /// <summary>
        /// Gets the <see cref="Sytato.DataTypes.Bible.BibleReferencePoint"/> containing the preceding verse
        /// before this reference object.  May be null, if no preceding verse exists.
        /// </summary>
        public override BibleReferencePoint PreviousVerse
        {
            get { return StartPoint.PreviousVerse; }
        }

        /// <summary>
        /// Gets the <see cref="Sytato.DataTypes.Bible.BibleReferencePoint"/> containing the first verse of the book containing
        /// this reference object.
        /// </summary>
        public override BibleReferencePoint FirstBook
        {
            get { return StartPoint.FirstBook; }
        }

        /// <summary>
        /// Gets the <see cref="Sytato.DataTypes.Bible.BibleReferencePoint"/> containing the first verse of the chapter containing
        /// this reference object.
        /// </summary>
        public override BibleReferencePoint FirstChapter
        {
            get { return StartPoint.FirstChapter; }
        }

        /// <summary>
        /// Gets the <see cref="Sytato.DataTypes.Bible.BibleReferencePoint"/> containing the first verse of
        /// this reference object.
        /// </summary>
        public override BibleReferencePoint FirstVerse
        {
            get { return StartPoint.FirstVerse; }
        }

        /// <summary>
        /// Gets the <see cref="Sytato.DataTypes.Bible.BibleReferencePoint"/> containing the last verse of the book containing
        /// this reference object.
        /// </summary>
        public override BibleReferencePoint LastBook
        {
            get { return EndPoint.LastBook; }
        }

        /// <summary>
        /// Gets the <see cref="Sytato.DataTypes.Bible.BibleReferencePoint"/> containing the last verse of the chapter containing
        /// this reference object.
        /// </summary>
        public override BibleReferencePoint LastChapter
        {
            get { return EndPoint.LastChapter; }
        }

        /// <summary>
        /// Gets the <see cref="Sytato.DataTypes.Bible.BibleReferencePoint"/> containing the last verse of
        /// this reference object.
        /// </summary>
        public override BibleReferencePoint LastVerse
        {
            get { return EndPoint.LastVerse; }
        }

        /// <name>BibleReference::Equals</name>
        /// <seealso cref="System.IEquatable&lt;BibleReference&gt;.Equals(BibleReference)"/>
        public override bool Equals(BibleReference other)
        {
            return Equals(other as BibleReferenceRange);
        }

        /// <name>BibleReferenceRange::Equals</name>
        /// <seealso cref="System.IEquatable&lt;BibleReferenceRange&gt;.Equals(BibleReferenceRange)"/>
        public bool Equals(BibleReferenceRange other)
        {
            // A null argument, or a different data type (taken from the start point), is never
            // equal.
            if (Object.ReferenceEquals(other, null) || (DataType != other.DataType))
                return false;

            bool eq = m_data.Equals(other.m_data);
            if (eq)
            {
                // Equal spans are equal only if the middle points also match. A range without a
                // middle point never equals one that has one.
                if (!Object.ReferenceEquals(MiddlePoint, null))
                {
                    eq = MiddlePoint.Equals(other.MiddlePoint);
                }
                else if (!Object.ReferenceEquals(other.MiddlePoint, null))
                {
                    eq = false;
                }
            }
            
            return eq;
        }

        /// <name>BibleReferenceRange::CompareTo</name>
        /// <seealso cref="System.IComparable&lt;BibleReference&gt;.CompareTo(BibleReference)"/>
        public override int CompareTo(BibleReferencePoint other)
        {
            // Delegates to the point's comparison and negates it, so a point and a range order the
            // same way whichever side is called.
            return Object.ReferenceEquals(other, null) ? 1 : -other.CompareTo(this);
        }

        /// <name>BibleReferenceRange::CompareTo</name>
        /// <seealso cref="System.IComparable&lt;BibleReference&gt;.CompareTo(BibleReference)"/>
        public override int CompareTo(BibleReferenceRange other)
        {
            // A null argument sorts before this range and returns 1, which also skips the
            // middle-point step below. Spans that are equal then fall back to the middle point.
            int nCompare = Object.ReferenceEquals(other, null) ? 1 : m_data.CompareTo(other.m_data);

            if (nCompare == 0)
            {
                if (!Object.ReferenceEquals(MiddlePoint, null))
                {
                    nCompare = MiddlePoint.CompareTo(other.MiddlePoint);
                }
                else if (!Object.ReferenceEquals(other.MiddlePoint, null))
                {
                    // With equal spans, a range without a middle point sorts before one that has
                    // one.
                    nCompare = -1;
                }
            }
            return nCompare;
        }


        /// <name>BibleReferenceRange::Parent</name>
        /// <seealso cref="Sytato.DataTypes.Bible.BibleReference.Parent"/>
        public override BibleReference Parent
        {
            // The parent of each endpoint is taken first. If either has none, the range has no
            // parent.
            get
            {
                BibleReferencePoint refStart = StartPoint.Parent as BibleReferencePoint;
                BibleReferencePoint refEnd = EndPoint.Parent as BibleReferencePoint;

                if ((refStart == null) || (refEnd == null))
                {
                    return null;
                }

                // When one endpoint's parent covers the other's, that single point is returned
                // instead of a range.
                RangeCompare rc = refStart.CompareToRange(refEnd);
                if (rc.IsSuperset)
                {
                    return refStart;
                }
                if (rc.IsSubset)
                {
                    return refEnd;
                }

                BibleReferenceRange refRange;
                // Otherwise a range over both parents is built, and null is returned if that
                // fails.
                if (!DataType.TryCreateReferenceRange(refStart, refEnd, out refRange))
                {
                    return null;
                }

                return refRange;
            }
        }
        

        /// <summary>
        /// Gets the starting <see cref="Sytato.DataTypes.Bible.BibleReferencePoint"/> of the range.
        /// </summary>
        public override BibleReferencePoint StartPoint
        {
            get { return m_data.Start; }
        }

        /// <summary>
        /// Gets the middle <see cref="Sytato.DataTypes.Bible.BibleReferencePoint"/> of the range.
        /// May be null; otherwise its verse part is "f" or "ff".
        /// </summary>
        public BibleReferencePoint MiddlePoint
        {
            get { return m_refMiddle; }
        }

        /// <summary>
        /// Gets the ending <see cref="Sytato.DataTypes.Bible.BibleReferencePoint"/> of the range.
        /// </summary>
        public override BibleReferencePoint EndPoint
        {
            get { return m_data.End; }
        }

        /// <summary>
        /// Gets the hash code of for this reference. Different references should have different hash codes.
        /// </summary>
        /// <returns>The hash code of this object.</returns>
        public override int GetHashCode()
        {
            // Without a middle point the hash is exactly the span's hash. Adding the middle point
            // only when present keeps this consistent with Equals.
            if (MiddlePoint == null)
                return m_data.GetHashCode();

            return Sytato.Utility.HashCodeUtility.CombineHashCodes(m_data.GetHashCode(), MiddlePoint.GetHashCode());
        }

        /// <name>BibleReferenceRange::GetSortKey</name>
        /// <seealso cref="Sytato.DataTypes.Bible.BibleReference.GetSortKey"/>
        public override Sytato.Utility.GetBytesResult GetSortKey(byte[] aby, int nOffset)
        {
            // A null buffer is a size query. A null writer with a zero bit budget measures the key
            // without storing it.
            if (aby == null)
            {
                int nBitCount = 0;
                Sytato.Utility.WriteBitsResult wbr = WriteSortKeyBits(null, ref nBitCount);

                // get the bits in terms of 8-bit bytes
                int nByteCount = ((wbr.Length - 1) / 8) + 1;

                // return what we have
                return new Sytato.Utility.GetBytesResult(nByteCount, wbr.Success);
            }
            else
            {
                // The bit budget is the space left after nOffset. Only ms.Length bytes of the
                // stream's buffer are copied, so any unused capacity is not copied. A failed
                // WriteSortKeyBits reports the size it needs as a failure.
                using (System.IO.MemoryStream ms = new System.IO.MemoryStream(aby.Length - nOffset))
                using (Sytato.Utility.BitWriter bw = new Sytato.Utility.BitWriter(ms, Sytato.Utility.Ownership.None))
                {
                    // calculate how many bits left we have
                    int nBitCount = (aby.Length - nOffset) * 8;

                    // write the data to the bit writer
                    Sytato.Utility.WriteBitsResult wbr = WriteSortKeyBits(bw, ref nBitCount);
                    if (!wbr.Success)
                        return new Sytato.Utility.GetBytesResult(((wbr.Length - 1) / 8) + 1, false);

                    // copy all that to the output
                    return Sytato.Utility.GetBytesUtility.CopyBytes(ms.GetBuffer(), 0, (int)(ms.Length), aby, nOffset);
                }
            }
        }


        private Sytato.Utility.WriteBitsResult WriteSortKeyBits(Sytato.Utility.BitWriter writer, ref int nAvailableBits)
        {
            // The middle point's key is written after the start/end key only when a middle point
            // exists.
            if (MiddlePoint != null)
                return Sytato.Utility.WriteBitsUtility.JoinBits(writer, ref nAvailableBits, null, null, 1, 1, 0, 1, m_data.GetSortKey, ((IStandardRangedReferencePointImpl<BibleReferencePoint>)MiddlePoint).GetSortKeyCore);
            else
                return Sytato.Utility.WriteBitsUtility.WriteBits(writer, ref nAvailableBits, m_data.GetSortKey, 0, 1);
        }

        /// <summary>
        /// Layout is start bytes, then the middle bytes if there is a middle point, then end bytes.
        /// Bit 0 of the first byte of every point except the last is set to show that another point
        /// follows.
        /// </summary>
        public override Sytato.Utility.GetBytesResult SaveToBytes(byte[] aby, int nOffset)
        {
                Sytato.Utility.GetBytesResult gbr;

                byte[] abyStart = StartPoint.SaveToBytes();
                if (MiddlePoint == null)
                {
                    gbr = Sytato.Utility.GetBytesUtility.JoinBytes(aby, nOffset, null,
                        Sytato.Utility.EnumerableUtility.Enumerate<Sytato.Utility.GetBytesHandler>(
                            Sytato.Utility.GetBytesUtility.CreateHandler(abyStart),
                            EndPoint.SaveToBytes
                        )
                    );
                }
                else
                {
                    gbr = Sytato.Utility.GetBytesUtility.JoinBytes(aby, nOffset, null,
                        Sytato.Utility.EnumerableUtility.Enumerate<Sytato.Utility.GetBytesHandler>(
                            Sytato.Utility.GetBytesUtility.CreateHandler(abyStart),
                            MiddlePoint.SaveToBytes,
                            EndPoint.SaveToBytes
                        )
                    );
                }

                // The follow-on flags are written only after a successful join, because only then
                // are the point bytes known to be in aby at these offsets.
                if (gbr.Success)
                {
                    // mark the points that are followed by another point
                    aby[nOffset] |= 0x01;
                    if (MiddlePoint != null)
                    {
                        aby[nOffset + abyStart.Length] |= 0x01;
                    }
                }

                return gbr;
        }

        /// <name>BibleReferenceRange:PastEnd</name>
        /// <seealso cref="Sytato.DataTypes.Bible.BibleReference.PastEnd"/>
        internal override BibleReferencePoint PastEnd
        {
            get { return m_data.End.PastEnd; }
        }


        /// <name>BibleReferenceRange::SplitRange</name>
        /// <seealso cref="Sytato.DataTypes.Bible.BibleReference.SplitRange"/>
        public override void SplitRange(out DataTypeReference refStart, out DataTypeReference refEnd)
        {
            // Only the start and end are returned. The middle point is dropped.
            refStart = m_data.Start;
            refEnd = m_data.End;
        }

        /// <name>BibleReferenceRange::GetStartSortKey</name>
        /// <seealso cref="Sytato.DataTypes.Bible.BibleReference.GetStartSortKey"/>
        public override Sytato.Utility.GetBytesResult GetStartSortKey(byte[] aby, int nOffset)
        {
            // Only the start point is used, so ranges with the same start get the same start key.
            return m_data.Start.GetStartSortKey(aby, nOffset);
        }

        [System.Security.Permissions.SecurityPermission(
          System.Security.Permissions.SecurityAction.Demand, SerializationFormatter=true)]
        private BibleReferenceRange (System.Runtime.Serialization.SerializationInfo info,
                                     System.Runtime.Serialization.StreamingContext context)
            : base (info, context)
        {
            // The "middle" key must match the name written in GetObjectData. It is read back as
            // null when no middle point was stored.
            m_data = new DataTypeReferenceRangeData<BibleReferencePoint> (info, context);
            m_refMiddle = (BibleReferencePoint) info.GetValue ("middle", typeof (BibleReferencePoint));
        }

        [System.Security.Permissions.SecurityPermission(
          System.Security.Permissions.SecurityAction.LinkDemand, SerializationFormatter=true)]
        public override void GetObjectData (System.Runtime.Serialization.SerializationInfo info,
                                            System.Runtime.Serialization.StreamingContext context)
        {
            base.GetObjectData (info, context);
            m_data.GetObjectData (info, context);

            if (info == null)
                throw new ArgumentNullException ("info");

            // The value is written even when null, so the deserializing constructor always finds
            // the key.
            info.AddValue("middle", m_refMiddle);
        }

        /// <summary>
        /// The do/while(false) lets each failed check break to a single return. Under
        /// ThrowOnError.Yes a failed middle-point check throws instead. The start and end are set
        /// before the middle point is checked.
        /// </summary>
        internal bool TryInitialize (Sytato.Utility.ThrowOnError throws,
                                     BibleReferencePoint refStart,
                                     BibleReferencePoint refEnd,
                                     BibleReferencePoint refMiddle)
        {
            bool success = false;
            do
            {
                // set the start and end points for the range
                if (!m_data.TryInitialize (throws, refStart, refEnd))
                {
                    break;
                }

                // if there is a middle point, do all the checks required to validate it
                if (refMiddle != null)
                {
                    // if the middle point has no verse, its invalid
                    if (!refMiddle.HasVersePart)
                    {
                        if (throws == Sytato.Utility.ThrowOnError.Yes)
                            throw new ArgumentOutOfRangeException ("refMiddle", Messages.ReferenceRangeMiddleNoVersePart);
                        break;
                    }

                    // only valid letters in the verse part are "f", and "ff"
                    if (refMiddle.HasVersePart)
                    {
                        // Comparison is on the lower-case form, so "F" and "FF" are accepted as
                        // well.
                        string strVersePart = Sytato.Utility.Numerals.AlphabeticNumerals.ToLowerCaseString (refMiddle.Value.VersePart);
                        if ((strVersePart != "f") && (strVersePart != "ff"))
                        {
                            if (throws == Sytato.Utility.ThrowOnError.Yes)
                                throw new ArgumentOutOfRangeException ("refMiddle", Messages.ReferenceRangeMiddleWrongVersePart);
                            break;
                        }
                    }

                    // start must precede middle
                    if (refMiddle.CompareTo (refStart) < 0)
                    {
                        if (throws == Sytato.Utility.ThrowOnError.Yes)
                            throw new ArgumentOutOfRangeException ("refMiddle", Messages.ReferenceRangeMiddleBeforeStart);
                        break;
                    }

                    // middle must precede end
                    if (refMiddle.CompareTo (refEnd) > 0)
                    {
                        if (throws == Sytato.Utility.ThrowOnError.Yes)
                            throw new ArgumentOutOfRangeException ("refMiddle", Messages.ReferenceRangeMiddleAfterEnd);
                        break;
                    }
                }

                // m_refMiddle is assigned only after every check has passed.
                m_refMiddle = refMiddle;
                success = true;

            } while (false);

            return success;
        }

        /// <summary>
        /// The middle point stays null until TryInitialize succeeds with one.
        /// </summary>
        internal BibleReferenceRange ()
        {
            m_data = new DataTypeReferenceRangeData<BibleReferencePoint> ();
        }


        private DataTypeReferenceRangeData<BibleReferencePoint> m_data;
        private BibleReferencePoint m_refMiddle;
    }
}
