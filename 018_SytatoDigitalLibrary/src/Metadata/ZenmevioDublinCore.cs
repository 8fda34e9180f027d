/*
 * Collects Dublin Core style metadata as an ordered list of elements, each a name, an optional
 * scheme, content and an optional sort form. Elements arrive from a dictionary keyed "name" or
 * "name:scheme", from direct AddElement calls, or from MARC fields through
 * AddMarcFieldDataToElement. That method reads each occurrence of one tag from a MarcRecord, picks
 * a scheme from the tag and its indicators, joins the chosen subfields and derives a sort form
 * from the non-filing indicator. SaveToDictionary groups the list back into read-only collections
 * under the same key format.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.Utility;
using Wintellect.PowerCollections;

namespace Sytato.DigitalLibrary.Metadata
{
    internal class ZenmevioDublinCore
    {
        public ZenmevioDublinCore()
        {
            m_dcElementVector = new List<ZenmevioDublinCoreElement>();
        }

        /// <summary>
        /// Indexes the element list directly; an out-of-range index throws from List.
        /// </summary>
        public ZenmevioDublinCoreElement this[int nIndex]
        {
            get
            {
                return m_dcElementVector[nIndex];
            }
            set
            {
                m_dcElementVector[nIndex] = value;
            }
        }

        public int ElementCount
        {
            get
            {
                return m_dcElementVector.Count;
            }
        }

        public ZenmevioDublinCoreElement GetElement(int nIndex)
        {
            return m_dcElementVector[nIndex];
        }

        public bool AddElement(ZenmevioDublinCoreElement rdcElement)
        {
            // Unlike the four-argument overload, this one rejects an element without a name and
            // returns false.
            if (rdcElement.Name == null || rdcElement.Name.Length == 0)
            {
                return false;
            }

            m_dcElementVector.Add(rdcElement);
            return true;
        }

        public bool AddElement(string strName, string strScheme, string strContent, string strFileAs)
        {
            // Adds without validation and always returns true; SaveToDictionary later throws on
            // any element whose name is null or empty.
            m_dcElementVector.Add(new ZenmevioDublinCoreElement(strName, strScheme, strContent, strFileAs));
            return true;
        }

        public static ZenmevioDublinCore LoadFromDictionary(IDictionary<string, ICollection<SortableTitle>> dictDublinCore)
        {
            ZenmevioDublinCore dc = new ZenmevioDublinCore();
            
            string strName, strScheme, strContent, strFileAs;
            foreach (KeyValuePair<string, ICollection<SortableTitle>> kvp in dictDublinCore)
            {
                // Only the first two ':'-separated parts are used: "subject:lcsh:x" gives name
                // "subject" and scheme "lcsh".
                if (kvp.Key.Contains(":"))
                {
                    strName   = kvp.Key.Split(':')[0];
                    strScheme = kvp.Key.Split(':')[1];
                }
                else
                {
                    strName = kvp.Key;
                    strScheme = "";
                }
                // Each title in the collection becomes its own element in iteration order, with
                // Text as content and SortAs as the file-as value.
                foreach (SortableTitle value in kvp.Value)
                {
                    strContent = value.Text;
                    strFileAs = value.SortAs;
                    dc.AddElement(strName, strScheme, strContent, strFileAs);
                }
            }
            return dc;
        }
        
        public ReadOnlyDictionary<string, ReadOnlyCollection<SortableTitle>> SaveToDictionary()
        {
            Dictionary<string, IList<SortableTitle>> dictDublinCore = new Dictionary<string, IList<SortableTitle>>();
            
            string strKey;
            SortableTitle value;
            foreach(ZenmevioDublinCoreElement metadataElement in m_dcElementVector)
            {
                // Throws ArgumentNullException for any element with a null or empty name, stopping
                // the whole save.
                if(String.IsNullOrEmpty(metadataElement.Name))
                    throw new ArgumentNullException();

                strKey = metadataElement.Name;
                // The key is the name, or name:scheme when a scheme is set, the format
                // LoadFromDictionary splits.
                if (!String.IsNullOrEmpty(metadataElement.Scheme))
                {
                    strKey += ":" + metadataElement.Scheme;
                }

                // An empty file-as value leaves the sort form off the title.
                if(!String.IsNullOrEmpty(metadataElement.FileAs))
                {
                    value = new SortableTitle(metadataElement.Content, metadataElement.FileAs);
                }
                else
                {
                    value = new SortableTitle(metadataElement.Content);
                }

                // Elements that share a key are gathered into one list in element order.
                dictDublinCore.GetOrAddValue(strKey,
                    () => new List<SortableTitle>()).Add(value);
            }

            // Builds a new dictionary whose values are read-only wrappers over the gathered lists.
            return dictDublinCore
                .ToDictionary(x => x.Key, x => x.Value.AsReadOnly())
                .AsReadOnly();
        }

        internal int AddMarcFieldDataToElement(MarcRecord rMarcRecord, int nField, string strSubFields, string strElementName)
        {
            // Returns how many elements were added. An empty name or code list, including one
            // starting with a NUL character, adds nothing; in strSubFields a '-' before a code
            // asks for a "--" separator before that subfield's text.
            if (strElementName == null || strElementName.Length == 0 || strElementName[0] == 0)
            {
                return 0;
            }
            if (strSubFields == null || strSubFields.Length == 0 || strSubFields[0] == 0)
            {
                return 0;
            }

            int nElementAddCount = 0;

            // FindFieldRange gives the occurrence count; since equal tags are adjacent, FindField
            // plus i addresses the i-th occurrence, and the tag check stops the loop if it runs
            // past them.
            int nOccurrences = rMarcRecord.FindFieldRange(nField, nField).Second;
            for (int i = 0; i < nOccurrences; i++)
            {
                int nFieldIndex = rMarcRecord.FindField(nField) + i;
                if (rMarcRecord.GetFieldAt(nFieldIndex).Tag != nField)
                {
                    break;
                }

                string strScheme = "";
                bool bFormattedIndicator = false; //If the scheme code is contained in $2 instead of the scheme indicator
                if (nField == 20) //ISBN
                {
                    strScheme = "isbn";
                }
                else if (nField == 22) //ISSN
                {
                    strScheme = "issn";
                }
                else if (nField == 24) //Other Standard Identifier Code
                {
                    // Field 024's first indicator picks the scheme; '7' defers to subfield $2, and
                    // any other value leaves the scheme empty.
                    byte byteScheme = rMarcRecord.GetFieldIndicator(nFieldIndex, 0);
                    if (byteScheme == '0')
                    {
                        strScheme = "isrc";
                    }
                    else if (byteScheme == '1')
                    {
                        strScheme = "upc";
                    }
                    else if (byteScheme == '2')
                    {
                        strScheme = "ismn";
                    }
                    else if (byteScheme == '3')
                    {
                        strScheme = "ian";
                    }
                    else if (byteScheme == '4')
                    {
                        strScheme = "sici";
                    }
                    else if (byteScheme == '7')
                    {
                        bFormattedIndicator = true;
                    }
                }
                else if (nField == 27) //Standardized Technical Report Number
                {
                    strScheme = "strn";
                }
                else if (nField == 30) //CODEN designation
                {
                    strScheme = "coden";
                }
                else if (nField == 50) //LC call number
                {
                    strScheme = "lcc";
                }
                else if (nField == 82) //DDC call number
                {
                    strScheme = "ddc";
                }
                else if (nField == 600 || nField == 610 || nField == 611 || nField == 630 || nField == 650 || nField == 651 || nField == 653)  //others
                {
                    // Subject fields use their second indicator in the same way, with '0' and '1'
                    // both mapping to lcsh.
                    byte byteScheme = rMarcRecord.GetFieldIndicator(nFieldIndex, 1);
                    if (byteScheme == '0' || byteScheme == '1')
                    {
                        strScheme = "lcsh";
                    }
                    else if (byteScheme == '2')
                    {
                        strScheme = "mesh";
                    }
                    else if (byteScheme == '3')
                    {
                        strScheme = "nal";
                    }
                    else if (byteScheme == '5')
                    {
                        strScheme = "csh";
                    }
                    else if (byteScheme == '7')
                    {
                        bFormattedIndicator = true;
                    }
                }

                uint nSortable = 0;
                // nSortable is the number of leading characters to skip when sorting, read from
                // the first indicator for 130 and from the second for the listed title fields; all
                // other tags leave it 0.
                if (nField == 130)
                {
                    nSortable = CastByteNumeralToUint(rMarcRecord.GetFieldIndicator(nFieldIndex, 0));
                }
                else if (nField == 222 || nField == 240 || nField == 242 || nField == 243 || nField == 245 || nField == 440 || nField == 830)
                {
                    nSortable = CastByteNumeralToUint(rMarcRecord.GetFieldIndicator(nFieldIndex, 1));
                }

                int nSubFieldCount = rMarcRecord.GetSubFieldCount(nFieldIndex);
                int nConsisted = 0;
                string strConsistedContent = "";
                string strSortContent = "";
                for (int j = 0; j < nSubFieldCount; j++)
                {
                    MarcSubField rSubField = rMarcRecord.GetSubFieldAt(nFieldIndex, j);
                    byte byteTag = rSubField.Tag;
                    // A $2 subfield replaces the scheme whenever one is seen, and the last one
                    // wins; because the element is added after the loop, its position among the
                    // subfields doesn't matter.
                    if (bFormattedIndicator && byteTag == (byte)'2')
                    {
                        MarcSubField rSubField2 = rMarcRecord.GetSubFieldAt(nFieldIndex, j);
                        MarcRange range = rSubField2.Text;
                        string strTemp = null;
                        if (rMarcRecord.GetStringAt(range, out strTemp))
                        {
                            strScheme = strTemp;
                        }
                    }
                    // The position of the code in strSubFields, not the subfield order, decides
                    // whether a '-' precedes it.
                    int nIndex = strSubFields.IndexOf((char)byteTag);
                    if (nIndex != -1)
                    {
                        MarcRange range = rMarcRecord.GetSubFieldAt(nFieldIndex, j).Text;
                        string strTemp = null;
                        if (rMarcRecord.GetStringAt(range, out strTemp))
                        {
                            // Example: strSubFields "a-x" with $a "Art," and $x "History" gives
                            // "Art--History": the first part is taken as is, then its trailing
                            // punctuation is cut before "--" is appended. Without a '-', parts are
                            // joined by one space unless the text already ends in one.
                            if (nConsisted > 0 && nIndex > 0 && strSubFields[nIndex - 1] == '-')
                            {
                                strConsistedContent = MetadataUtilityCommon.StripTrailingCharacters(strConsistedContent, " ,;:/=");
                                strConsistedContent += "--";
                            }
                            else if (nConsisted > 0 && strConsistedContent.Length > 0 && strConsistedContent[strConsistedContent.Length - 1] != ' ')
                            {
                                strConsistedContent += " ";
                            }
                            if (nField == 245)
                            {
                                strTemp = strTemp.Replace(" [computer file]", ""); // We don't want this string to appear in metadata.
                            }
                            strConsistedContent += strTemp;
                        }
                        // Counts matched subfields, including ones whose text couldn't be read.
                        nConsisted++;
                    }
                }
                if (strConsistedContent.Length > 0)
                {
                    strConsistedContent = MetadataUtilityCommon.StripTrailingCharacters(strConsistedContent, " ,;:/=");
                    // The sort form is the content after its first nSortable characters, made only
                    // when the code list starts with 'a' and the content is longer than that.
                    // Example: 245 with second indicator '4' and content "The Hobbit" gives
                    // "Hobbit"; otherwise it stays empty and the element gets no file-as value.
                    if (nSortable != 0 && strSubFields[0] == 'a' &&
                        nSortable < (uint)strConsistedContent.Length)
                    {
                        strSortContent = strConsistedContent.Substring((int)nSortable, (int)((long)strConsistedContent.Length - (int)nSortable));
                    }
                    // This overload always returns true, so every occurrence with non-empty
                    // content is counted.
                    if (AddElement(strElementName, strScheme, strConsistedContent, strSortContent))
                    {
                        nElementAddCount++;
                    }
                }
            }
            return nElementAddCount;
        }

        /// <summary>
        /// Maps '0'..'9' to 0..9; bytes below '0', such as a blank or the zero byte returned for a
        /// missing indicator, give 0.
        /// </summary>
        private static uint CastByteNumeralToUint(byte bIn)
        {
            int nTemp = bIn - '0';
            if (nTemp < 0)
            {
                return 0;
            }
            else
            {
                return (uint)nTemp;
            }
        }

        /// <summary>
        /// Keeps insertion order and may hold several elements with the same name and scheme.
        /// </summary>
        private readonly List<ZenmevioDublinCoreElement> m_dcElementVector;
    }

    /// <summary>
    /// Immutable value for one element; Scheme and FileAs may be empty when no scheme or sort form
    /// applies.
    /// </summary>
    internal struct ZenmevioDublinCoreElement
    {
        #region Public Constructor

        public ZenmevioDublinCoreElement(string strName, string strScheme, string strContent, string strFileAs)
        {
            Name = strName;
            Scheme = strScheme;
            Content = strContent;
            FileAs = strFileAs;
        }
        #endregion
        #region Public Fields
        public readonly string Name;
        public readonly string Scheme;
        public readonly string Content;
        public readonly string FileAs;
        #endregion
    }
}
