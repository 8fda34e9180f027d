/*
 * Parses a MARC record held in a caller's byte array without copying it. Attach reads the 24-byte
 * leader, takes the record length and base address from it, then walks the 12-byte directory
 * entries into a list of fields kept sorted by tag, with the leader itself as field 0 under tag 0.
 * FindField and FindFieldRange binary-search that list by tag, and the subfield methods scan a
 * field's bytes for 0x1F delimiters, with every read bounds-checked against the record length and
 * text decoded from MARC-8 through MetadataUtilityCommon. The static MarcGetUString helpers chain
 * these lookups to pull cleaned subfield text from a record. Field lookups read the list built by
 * a successful Attach, so Attach must succeed before they are used.
 */
using System;
using System.Collections.Generic;
using Sytato.DigitalLibrary.Metadata;
using Sytato.Utility;
using Wintellect.PowerCollections;

namespace Sytato.DigitalLibrary.Metadata
{
    internal sealed class MarcRecord
    {
        #region Public Constructor and Destructor

        /// <summary>
        /// Leaves the object detached, with no buffer and no field list until Attach succeeds.
        /// </summary>
        public MarcRecord()
        {
            m_abyReadBuffer = null;
            m_nRecordLength = 0;
            m_nBaseAddress = 0;
        }

        /// <summary>
        /// The result of Attach is discarded here, so the caller can only tell failure from the
        /// object's state: RecordLength is 0 after a failed Attach.
        /// </summary>
        public MarcRecord(byte[] pReadBuffer) : this()
        {
            Attach(pReadBuffer);
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Length taken from the first five leader digits; 0 while detached.
        /// </summary>
        public int RecordLength
        {
            get { return m_nRecordLength; }    
        }   

        /// <summary>
        /// Counts the leader entry at index 0 as well, so a record with three directory entries
        /// reports 4.
        /// </summary>
        public int FieldCount
        {
            get { return m_listFields.Count;}
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Attach the MarcRecord object to the specified byte buffer (where the Marc Record starts at offset 0).
        /// </summary>
        /// <param name="pBuffer">Buffer containing the encoded MARC record.</param>
        /// <returns>True if the MARC record is valid.</returns>
        public bool Attach(byte[] pBuffer)
        {
            bool bSucceeded = false;

            if (pBuffer != null)
            {
                // Set the buffer pointer
                m_abyReadBuffer = pBuffer;

                // Set the record length to the minimum
                m_nRecordLength = Math.Min(24, pBuffer.Length);

                // Get the record length
                m_nRecordLength = GetNumberAt(new MarcRange(0, 5));
                // GetNumberAt bounds its reads by m_nRecordLength, so that field is first set to
                // min(24, buffer length): this lets the five-digit length be read from the leader,
                // while a buffer shorter than five bytes yields -1 and fails here. The parsed
                // length must cover at least the leader and fit inside the buffer.
                if (m_nRecordLength >= 24 && pBuffer.Length >= m_nRecordLength)
                {
                    // Get the base address
                    m_nBaseAddress = GetNumberAt(new MarcRange(12, 5));
                    // The base address (five digits at leader offset 12) is where field data
                    // begins; it must lie past the 24-byte leader.
                    if (m_nBaseAddress > 24)
                    {
                        // Calculate the number of fields in this record.
                        int nFields = (m_nBaseAddress - 25) / 12 + 1;

                        // The directory runs from byte 24 up to the base address, 12 bytes per
                        // entry plus one terminator byte, so nFields is the entry count plus one
                        // slot for the leader. Example: base 61 gives (61-25)/12+1 = 4, that is
                        // three entries; base 62 leaves a remainder and the record is rejected.
                        if ((m_nBaseAddress - 25) % 12 == 0)
                        {
                            int i;
                            // Pre-filled with default fields (tag 0) so slots can be assigned by
                            // index and the insertion shift below has room; slots never reached
                            // keep tag 0.
                            m_listFields = new List<MarcField>(nFields);
                            for (i = 0; i < nFields; i++)
                                m_listFields.Add(new MarcField());

                            int nTag, nLength, nStart;
                            int nNext; //a variable that temporarily holds the end index of a series of fields

                            // The leader becomes field 0 with tag 0; since every parsed tag is at
                            // least 0, the sorting walk below never moves before slot 1.
                            m_listFields[0] = new MarcField(0, new MarcRange(0, 24));

                            // Set up the field array.
                            for (i = 0; i < (nFields - 1); i++)
                            {
                                // Get the tag.
                                nTag = GetNumberAt(new MarcRange(24 + (i * 12), 3));
                                // Each directory entry is a tag (3 digits), a length (4) and a
                                // start (5); a non-digit tag returns -1 and stops parsing, which
                                // leaves i short of nFields-1 so the record fails validation.
                                if (nTag < 0)
                                {
                                    // We hit a non-number, probably the field terminator
                                    break;
                                }

                                // keep the fields sorted by tag
                                nNext = i + 1;
                                // Insertion sort: walk back from slot i+1 past every filled slot
                                // whose tag is strictly greater, so fields with equal tags keep
                                // their directory order. Example: filled tags [0,100,650] and a
                                // new tag 245 give nNext = 2.
                                while (m_listFields[(nNext - 1)].Tag > nTag)
                                {
                                    nNext--;
                                }
                                if (nNext != (i + 1))
                                {
                                    //create 'copy' of array, shifted to the right by one (i-nNext)+2
                                    int copyLen = i - nNext + 1;
                                    // Shifts slots nNext..i right by one to open slot nNext,
                                    // overwriting the placeholder at i+1. In the example copyLen
                                    // is 1 and the 650 field moves from slot 2 to slot 3.
                                    var tempList = m_listFields.ToArray();
                                    Array.Copy(tempList, nNext, tempList, nNext + 1, copyLen);
                                    m_listFields = new List<MarcField>(tempList);
                                }

                                // Get the length and starting index...
                                nLength = GetNumberAt(new MarcRange(27 + (i * 12), 4));
                                nStart = GetNumberAt(new MarcRange(31 + (i * 12), 5));
                                // A non-numeric length or start also stops parsing and fails
                                // validation. Otherwise the field is stored at nNext with its
                                // start offset by the base address and its length reduced by one,
                                // which leaves out the field's terminator byte.
                                if (nLength < 0 || nStart < 0)
                                {
                                    break;
                                }

                                //store in array
                                m_listFields[nNext] = new MarcField(nTag, new MarcRange(m_nBaseAddress + nStart, (nLength - 1)));
                            } //end of for loop

                            // Validate the record
                            if (i == (nFields - 1) && pBuffer.Length >= m_nRecordLength)
                            {
                                // Succeeds only when the loop parsed every directory entry without
                                // breaking.
                                bSucceeded = true;
                            }
                        } // Record entries not an even multiple of 12
                    }
                }
            }
            if (bSucceeded == true)
            {
                return true;
            }
            else
            {
                // Any failure clears all state, including a partly built field list.
                Detach();
                return false;
            }
        }

        // Detach from the current MARC record.
        public void Detach()
        {
            // Drops the buffer reference and the field list; field lookups need another successful
            // Attach after this.
            m_abyReadBuffer = null;
            m_nRecordLength = 0;
            m_nBaseAddress = 0;
            m_listFields = null;
        }

        // Get a MARC field...
        public MarcField GetFieldAt(int nFieldIndex)
        {
            // An out-of-range index returns s_fieldNone, whose tag is 0 and whose range starts at
            // -1, so callers compare the returned Tag with the tag they expect.
            if (nFieldIndex >= 0 && nFieldIndex < m_listFields.Count)
            {
                return m_listFields[nFieldIndex];
            }
            return s_fieldNone;
        }

        // Look for a the specified indicator for given field
        public byte GetFieldIndicator(int nFieldIndex, int nIndicatorIndex)
        {
            if (nFieldIndex >= 0 && nFieldIndex < m_listFields.Count)
            {
                MarcField rMarcField = m_listFields[nFieldIndex];
                // Fields with tags below 10 are treated as having no indicators; for the rest, the
                // two indicator bytes are the first two bytes of the field text.
                if (rMarcField.Tag >= 10)
                {
                    if (nIndicatorIndex >= 0 && nIndicatorIndex < 2)
                    {
                        return GetByteAt(new MarcRange(m_listFields[nFieldIndex].Text.Start + nIndicatorIndex, 1));
                    }
                }
            }

            // A zero byte stands for a bad field index, a tag below 10, or an indicator index
            // other than 0 or 1.
            return (byte)'\0';
        }

        // Get the number of subfields for the specified field.
        public int GetSubFieldCount(int nFieldIndex)
        {
            if (nFieldIndex >= 0 && nFieldIndex < m_listFields.Count)
            {
                MarcField rMarcField = m_listFields[nFieldIndex];
                if (rMarcField.Tag >= 10)
                {
                    MarcRange range = m_listFields[nFieldIndex].Text;
                    if (range.Length > 0)
                    {
                        int nSubFieldCount = 0;
                        // Starts after the two indicator bytes and counts each 0x1F delimiter in
                        // the field text. Example: text 1 0 1F a Title 1F c Name gives 2.
                        for (int i = 2; i < range.Length; i++)
                        {
                            if (GetByteAt(new MarcRange(range.Start + i, 1)) == 0x1F)
                            {
                                nSubFieldCount++;
                            }
                        }
                        return nSubFieldCount;
                    }
                    // -1 marks an empty field here, and below it marks a tag under 10 or a bad
                    // index; a non-empty field without delimiters returns 0.
                    return -1;
                }
            }
            return -1;
        }

        // Get a MARC subfield
        public MarcSubField GetSubFieldAt(int nFieldIndex, int nSubFieldIndex)
        {
            if (nFieldIndex >= 0 && nFieldIndex < m_listFields.Count)
            {
                MarcField rMarcField = m_listFields[nFieldIndex];
                if (rMarcField.Tag >= 10)
                {
                    MarcRange range = m_listFields[nFieldIndex].Text;
                    if (range.Length > 0)
                    {
                        int nSubFieldCount = 0;
                        // Scans the same delimiters as GetSubFieldCount, so index n here is the
                        // n-th subfield that method counts.
                        for (int i = 2; i < range.Length; i++)
                        {
                            if (GetByteAt(new MarcRange(range.Start + i, 1)) == 0x1F)
                            {
                                if (nSubFieldIndex == nSubFieldCount)
                                {
                                    int j;
                                    // The subfield code is the byte after the delimiter; the data
                                    // runs from the byte after the code up to the next 0x1F or
                                    // 0x1E, or to the end of the field text.
                                    for (j = 0; i + 2 + j < range.Length; j++)
                                    {
                                        byte byteTest = GetByteAt(new MarcRange(range.Start + i + 2 + j, 1));
                                        if (byteTest == 0x1E || byteTest == 0x1F)
                                        {
                                            break;
                                        }
                                    }
                                    // Example: field text at offset S holding 1 0 1F a Title 1F
                                    // gives tag 'a' and range (S+4, 5).
                                    return new MarcSubField(GetByteAt(new MarcRange(range.Start + i + 1, 1)), new MarcRange(range.Start + i + 2, j));
                                }
                                nSubFieldCount++;
                            }
                        }
                        // An index past the last subfield, an empty field, a tag below 10 or a bad
                        // field index all give s_subfieldNone, whose zero-length range reads back
                        // as an empty string in GetStringAt.
                        return s_subfieldNone;
                    }
                    return s_subfieldNone;
                }
            }
            return s_subfieldNone;
        }


        /// <summary>
        /// Returns (first index, count) of the fields whose tags lie in nTagStart..nTagDest,
        /// relying on the list being sorted by tag.
        /// </summary>
        public Pair<int, int>FindFieldRange(int nTagStart, int nTagDest)
        {
            int nFieldCount = m_listFields.Count;
            int nBot = 0;
            int nTop = (nFieldCount - 1);
            int nMid = 0;
            if (nTagStart >= 0 && nTagDest >= 0 && nTagDest >= nTagStart)
            {
                if (nFieldCount > 0)
                {
                    while (true)
                    {
                        // Binary search for nTagStart; when it is absent, nMid ends at the
                        // position where it would be inserted, the first field with a larger tag.
                        nMid = (nBot + nTop) / 2;

                        MarcField rField = m_listFields[nMid];
                        int nFieldTag = rField.Tag;
                        if (nTagStart < nFieldTag)
                        {
                            nTop = nMid - 1;
                            if (nBot > nTop)
                            {
                                break;
                            }
                        }
                        else if (nTagStart > nFieldTag)
                        {
                            nBot = nMid + 1;
                            if (nBot > nTop)
                            {
                                nMid++;
                                break;
                            }
                        }
                        else
                        {
                            break;
                        }
                    }

                    // Equal tags sit next to each other, so step back to the first of them.
                    while (nMid > 0 && nTagStart <= m_listFields[nMid - 1].Tag)
                    {
                        nMid--;
                    } //end of while loop

                    int nStart = nMid;
                    // nMid moves one before nStart so the forward walk counts from nStart itself.
                    nMid--;
                    while (true)
                    {
                        // Extends while the next field's tag is still at most nTagDest.
                        if (nMid >= (nFieldCount - 1) || m_listFields[nMid + 1].Tag > nTagDest)
                        {
                            break;
                        }
                        nMid++;
                    }
                    // Example: tags [0,100,245,245,650] with range 245..245 give (2, 2); range
                    // 300..300 gives (4, 0), a zero count at the insertion position.
                    int nCount = nMid - nStart + 1;
                    return new Pair<int, int>(nStart, nCount);

                }
            }
            // Negative tags, a reversed range or an empty list give (0, 0).
            return new Pair<int, int>(0, 0);
        }

        // Find next MARC field...
        public int FindSubField(int nFieldIndex, byte byteTag)
        {
            if (m_abyReadBuffer == null)
            {
                return -1;
            }
            if (nFieldIndex >= 0 && nFieldIndex < m_listFields.Count)
            {
                MarcField rMarcField = m_listFields[nFieldIndex];
                if (rMarcField.Tag >= 10)
                {
                    MarcRange range = m_listFields[nFieldIndex].Text;
                    if (range.Length > 0)
                    {
                        int i;
                        int nSubFieldCount = 0;
                        // Returns the ordinal of the first subfield whose code byte equals
                        // byteTag, the same numbering GetSubFieldAt uses; -1 when none matches or
                        // the field can't be read.
                        for (i = 2; i < range.Length; i++)
                        {
                            if (m_abyReadBuffer[range.Start + i] == 0x1f)
                            {
                                if (m_abyReadBuffer[(range.Start + i) + 1] == byteTag)
                                {
                                    return nSubFieldCount;
                                }
                                nSubFieldCount++;
                            }
                        }
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// Uses binary search to quickly locate the first field with tag <paramref name="nTag"/> within the MARC directory.
        /// </summary>
        /// <param name="nTag">The tag to search for.</param>
        /// <returns>The zero-based index of the found tag, or -1 if the tag doesn't exist.</returns>
        public int FindField(int nTag)
        {
            int nFieldCount = m_listFields.Count;
            int nBottom = 0;
            int nTop = (nFieldCount - 1);
            int nMiddle;
            // Binary search over the tag-sorted list; returns -1 when the tag is absent or the
            // list is empty.
            for (; ; )
            {
                if (nBottom > nTop)
                {
                    return -1;
                }
                nMiddle = (nBottom + nTop) / 2;
                MarcField rField = m_listFields[nMiddle];
                int nFieldTag = rField.Tag;
                if (nTag < nFieldTag)
                {
                    nTop = nMiddle - 1;
                }
                else if (nTag > nFieldTag)
                {
                    nBottom = nMiddle + 1;
                }
                else
                {
                    break;
                }
            }

            int nFirstMatch;
            // The match may land inside a run of equal tags, so step back to the first. Example:
            // tags [0,245,245,245,245] first hit index 2 and return 1.
            for (nFirstMatch = nMiddle; (nFirstMatch > 0) && (nTag == m_listFields[(nFirstMatch - 1)].Tag); nFirstMatch--)
            {
            }
            return nFirstMatch;
        }

        public bool GetStringAt(MarcRange range, out string strResult)
        {
            strResult = null;
            // Returns false with a null result while detached.
            if (m_abyReadBuffer == null)
            {
                return false;
            }
            // A zero-length range succeeds with an empty string before any bounds check, which is
            // how s_subfieldNone (start -1) reads as "".
            if (range.Length == 0)
            {
                strResult = "";
                return true;
            }
            // Otherwise the whole range must lie within the record, and its bytes are decoded from
            // MARC-8/ANSEL.
            if (range.Start >= 0 && range.Length > 0 && range.Start + range.Length <= m_nRecordLength)
            {
                strResult = MetadataUtilityCommon.AnselToUnicode(m_abyReadBuffer, range.Start, range.Length);
                return true;
            }
            return false;
        }

        public static void MarcGetUString(MarcRecord rMarc, int nTag, byte byteTag, int nFieldIndexOffset, out string rstrRetVal)
        {
            rstrRetVal = "";
            // FindField returns -1 for a missing tag, so the sum may point at an unrelated field;
            // the tag comparison catches that and also an offset past the last occurrence.
            // Example: an absent tag with offset 1 gives index 0, the leader, with tag 0.
            int nFieldIndex = rMarc.FindField(nTag) + nFieldIndexOffset;
            if (rMarc.GetFieldAt(nFieldIndex).Tag != nTag)
            {
                return;
            }
            // Takes the first subfield with the code in that occurrence; a missing code gives -1,
            // GetSubFieldAt then returns the empty placeholder, and the result stays an empty
            // string.
            int nSubFieldIndex = rMarc.FindSubField(nFieldIndex, byteTag);
            MarcRange range = rMarc.GetSubFieldAt(nFieldIndex, nSubFieldIndex).Text;

            rMarc.GetStringAt(range, out rstrRetVal);
        }
        
        public static void MarcGetUStringRRepeating(MarcRecord rMarc, int nTag, byte byteTag, String strDelim, out string rstrRetVal)
        {
            rstrRetVal = "";
            // Second of the pair is the number of occurrences of nTag. Each occurrence is read by
            // offset and empty results are skipped, so three fields giving A, empty and C yield A,
            // strDelim, C.
            int nFieldCount = rMarc.FindFieldRange(nTag, nTag).Second;
            for (int i = 0; i < nFieldCount; i++)
            {
                string strTemp;
                MarcGetUStringRSubField(rMarc, nTag, byteTag, i, strDelim, out strTemp);
                if (strTemp.Length > 0)
                {
                    if (rstrRetVal.Length > 0)
                    {
                        rstrRetVal = rstrRetVal + strDelim;
                    }
                    rstrRetVal = rstrRetVal + strTemp;
                }
            }
        }

        public static void MarcGetUStringRSubField(MarcRecord rMarc, int nTag, byte byteTag, int nFieldIndexOffset, string strDelim, out string rstrRetVal)
        {
            rstrRetVal = "";
            int nFieldIndex = rMarc.FindField(nTag) + nFieldIndexOffset;
            if (rMarc.GetFieldAt(nFieldIndex).Tag != nTag)
            {
                return;
            }

            // Joins every subfield with code byteTag in this one occurrence, separated by strDelim
            // followed by a space. Example: parts A and B with delimiter ";" give "A; B".
            int nSubFieldCount = rMarc.GetSubFieldCount(nFieldIndex);
            for (int i = 0; i < nSubFieldCount; i++)
            {
                if (byteTag == rMarc.GetSubFieldAt(nFieldIndex, i).Tag)
                {
                    MarcRange range = rMarc.GetSubFieldAt(nFieldIndex, i).Text;
                    string strTemp;
                    if (rMarc.GetStringAt(range, out strTemp) && strTemp.Length > 0)
                    {
                        if (nTag == 245)
                        {
                            strTemp = strTemp.Replace("[computer file]", ""); // We don't want this string to appear in metadata.
                        }

                        if (strTemp.Length > 0)
                        {
                            // Leading spaces, separators and an opening bracket are removed, then
                            // trailing ones and a closing bracket; the sets for other tags also
                            // include ':'. Example: tag 100 text " Smith, John," becomes "Smith,
                            // John".
                            string strPunctuation = (nTag == 245) ? " ,;/=[" : " ,;:/=[";   // Only the 245 field uses '/' and '='.
                            strTemp = MetadataUtilityCommon.StripLeadingCharacters(strTemp, strPunctuation);
                        }

                        if (strTemp.Length > 0)
                        {
                            string strPunctuation = (nTag == 245) ? " ,;/=]" : " ,;:/=]";   // Only the 245 field uses '/' and '='.
                            strTemp = MetadataUtilityCommon.StripTrailingCharacters(strTemp, strPunctuation);
                        }

                        if (rstrRetVal.Length > 0)
                        {
                            rstrRetVal = rstrRetVal + strDelim;
                            rstrRetVal += ' ';
                        }
                        rstrRetVal = rstrRetVal + strTemp;
                    }
                }
            }
        }

        #endregion

        #region Private Methods
        /// <summary>
        /// Returns the single byte at range.Start; Length only takes part in the bounds check, and
        /// 0 is returned when detached or out of bounds.
        /// </summary>
        private byte GetByteAt(MarcRange range)
        {
            if (m_abyReadBuffer != null)
            {
                if (range.Start >= 0 && range.Start > 0 && range.Start + range.Length <= m_nRecordLength)
                {
                    return m_abyReadBuffer[range.Start];
                }
            }
            return (byte)0;
        }

        /// <summary>
        /// Parses ASCII decimal digits; -1 marks a detached record, a range outside the record or
        /// any non-digit byte, so callers treat negative results as failure. Example: bytes 00714
        /// give 714, while 0071 followed by a space gives -1.
        /// </summary>
        private int GetNumberAt(MarcRange range)
        {
            if (m_abyReadBuffer == null)
            {
                return -1;
            }
            if (range.Start >= 0 && range.Length > 0 && range.Start + range.Length <= m_nRecordLength)
            {
                int nValue = 0;
                for (int i = 0; i < range.Length; i++)
                {
                    byte byteDigit = m_abyReadBuffer[range.Start + i];
                    if (byteDigit < 0x30 || byteDigit > 0x39)
                    {
                        return -1;
                    }
                    nValue = (nValue * 10) + byteDigit - 0x30;
                }
                return nValue;
            }
            return -1;
        }
        #endregion

        #region Data Members

        /// <summary>
        /// Placeholder returned for a bad index: tag 0 with start -1 and length 0.
        /// </summary>
        private static MarcField s_fieldNone = new MarcField(0, new MarcRange(-1, 0));
        /// <summary>
        /// Subfield placeholder with the same empty range, so reading its text yields an empty
        /// string.
        /// </summary>
        private static MarcSubField s_subfieldNone = new MarcSubField(0, new MarcRange(-1, 0));

        /// <summary>
        /// Caller's buffer, held by reference; all field offsets index into it.
        /// </summary>
        private byte[] m_abyReadBuffer;
        /// <summary>
        /// Upper bound for every read; during Attach it briefly holds min(24, buffer length).
        /// </summary>
        private int m_nRecordLength;
        
        // Logically the MarcRecord is a list of MarcFields (accessed via GetFieldAt()).
        // The field data is located at offsets from the record's base address.
        private int m_nBaseAddress;
        /// <summary>
        /// Index 0 holds the leader and the rest are sorted by tag, with equal tags in directory
        /// order; null while detached.
        /// </summary>
        private List<MarcField> m_listFields;
        #endregion
    }
}
