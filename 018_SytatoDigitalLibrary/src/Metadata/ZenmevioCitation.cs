/*
 * Holds one citation as a text value per ZenmevioCitationField and turns it into a read-only
 * dictionary keyed by short lowercase tags. The constructor seeds every enum value with an empty
 * string, so the accessors can index the sorted list without a missing key. SetField replaces a
 * value, AddFieldData appends with the current Delimiter between entries, and SaveToDictionary
 * emits only non-empty fields under the tags from CitationFieldIDToString. StringToCitationFieldID
 * maps those tags back to enum values.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Sytato.DigitalLibrary.Metadata
{
    // ZenmevioCitation
    //////////////
    internal class ZenmevioCitation
    {
        /// <summary>
        /// Holds one entry per enum member from construction on; an empty string marks a field as
        /// unset, which is what IsEmptyField tests.
        /// </summary>
        private SortedList<ZenmevioCitationField, string> m_slistFieldData;
        /// <summary>
        /// Separator AddFieldData puts between successive values of one field; changing it affects
        /// only later appends, not text already joined.
        /// </summary>
        private string m_strDelim;

        public ZenmevioCitation()
        {
            m_slistFieldData = new SortedList<ZenmevioCitationField, string>();
            foreach(ZenmevioCitationField iCount in Enum.GetValues(typeof(ZenmevioCitationField))) {
                m_slistFieldData[iCount] = "";
            }

            // With this default, appending x and then y to one field gives x; y.
            m_strDelim = "; ";
        }
        public string Delimiter
        {
            get { return m_strDelim; }
            set { m_strDelim = value; }
        }

        /// <summary>
        /// Empty means length zero, so a field holding only spaces counts as filled.
        /// </summary>
        public bool IsEmptyField(ZenmevioCitationField cfId)
        {
            return m_slistFieldData[cfId].Length == 0;
        }

        public string GetField(ZenmevioCitationField cfId)
        {
            return m_slistFieldData[cfId];
        }

        /// <summary>
        /// Overwrites any earlier value, including text joined by AddFieldData; the result is
        /// always true.
        /// </summary>
        public bool SetField(ZenmevioCitationField cfId, string strFieldData)
        {
            m_slistFieldData[cfId] = strFieldData;
            return true;
        }

        public bool AddFieldData(ZenmevioCitationField cfId, string strFieldData)
        {
            // Null, empty and NUL-led strings leave the field as it was; the call still returns
            // true.
            if ((strFieldData != null) && (strFieldData.Length > 0) && (strFieldData[0] != 0))
            {
                // The delimiter goes in only when the field already has text, so the first value
                // never has one in front.
                if (m_slistFieldData[cfId].Length > 0) m_slistFieldData[cfId] += m_strDelim;
                m_slistFieldData[cfId] += strFieldData;
            }
            return true;
        }

        /// <summary>
        /// Walks the enum values in Enum.GetValues order and keeps only fields with text, so unset
        /// fields produce no key at all.
        /// </summary>
        public ReadOnlyDictionary<string, string> SaveToDictionary()
        {
            var dictCitation = new Dictionary<string, string>();

            foreach(ZenmevioCitationField iCount in Enum.GetValues(typeof (ZenmevioCitationField))) {
                if (!IsEmptyField(iCount)) {
                    string sFieldTag = CitationFieldIDToString(iCount);
                    string sFieldVal = GetField(iCount);
                    dictCitation.Add(sFieldTag, sFieldVal);
                }
            }

            return new ReadOnlyDictionary<string, string>(dictCitation);
        }

        // StringToCitationFieldID()
        ////////////////////////////
        internal static ZenmevioCitationField StringToCitationFieldID(string strField)
        {
            // Matching is case-sensitive over 25 two-character tags, the same set
            // CitationFieldIDToString produces; any other string, including an upper-case tag such
            // as AU, yields None.
            switch (strField)
            {
                case "fo":
                    return ZenmevioCitationField.FO;
                case "au":
                    return ZenmevioCitationField.AU;
                case "ro":
                    return ZenmevioCitationField.RO;
                case "yr":
                    return ZenmevioCitationField.YR;
                case "at":
                    return ZenmevioCitationField.AT;
                case "bt":
                    return ZenmevioCitationField.BT;
                case "de":
                    return ZenmevioCitationField.DE;
                case "ct":
                    return ZenmevioCitationField.CT;
                case "ed":
                    return ZenmevioCitationField.ED;
                case "tr":
                    return ZenmevioCitationField.TR;
                case "pl":
                    return ZenmevioCitationField.PL;
                case "pr":
                    return ZenmevioCitationField.PR;
                case "pg":
                    return ZenmevioCitationField.PG;
                case "jr":
                    return ZenmevioCitationField.JR;
                case "vo":
                    return ZenmevioCitationField.VO;
                case "is":
                    return ZenmevioCitationField.IS;
                case "dm":
                    return ZenmevioCitationField.DM;
                case "sr":
                    return ZenmevioCitationField.SR;
                case "lc":
                    return ZenmevioCitationField.LC;
                case "ab":
                    return ZenmevioCitationField.AB;
                case "kw":
                    return ZenmevioCitationField.KW;
                case "ap":
                    return ZenmevioCitationField.AP;
                case "rf":
                    return ZenmevioCitationField.RF;
                case "c1":
                    return ZenmevioCitationField.C1;
                case "c2":
                    return ZenmevioCitationField.C2;
            }
            return ZenmevioCitationField.None;
        } // StringToCitationFieldID()

        // CitationFieldIDToString()
        ////////////////////////////
        internal static string CitationFieldIDToString(ZenmevioCitationField cfId)
        {
            // Inverse of StringToCitationFieldID for the 25 listed fields; any other value, such
            // as None, falls through to null.
            switch (cfId)
            {
                case ZenmevioCitationField.FO:
                    return "fo";
                case ZenmevioCitationField.AU:
                    return "au";
                case ZenmevioCitationField.RO:
                    return "ro";
                case ZenmevioCitationField.YR:
                    return "yr";
                case ZenmevioCitationField.AT:
                    return "at";
                case ZenmevioCitationField.BT:
                    return "bt";
                case ZenmevioCitationField.DE:
                    return "de";
                case ZenmevioCitationField.CT:
                    return "ct";
                case ZenmevioCitationField.ED:
                    return "ed";
                case ZenmevioCitationField.TR:
                    return "tr";
                case ZenmevioCitationField.PL:
                    return "pl";
                case ZenmevioCitationField.PR:
                    return "pr";
                case ZenmevioCitationField.PG:
                    return "pg";
                case ZenmevioCitationField.JR:
                    return "jr";
                case ZenmevioCitationField.VO:
                    return "vo";
                case ZenmevioCitationField.IS:
                    return "is";
                case ZenmevioCitationField.DM:
                    return "dm";
                case ZenmevioCitationField.SR:
                    return "sr";
                case ZenmevioCitationField.LC:
                    return "lc";
                case ZenmevioCitationField.AB:
                    return "ab";
                case ZenmevioCitationField.KW:
                    return "kw";
                case ZenmevioCitationField.AP:
                    return "ap";
                case ZenmevioCitationField.RF:
                    return "rf";
                case ZenmevioCitationField.C1:
                    return "c1";
                case ZenmevioCitationField.C2:
                    return "c2";
            }
            return null;
        }
    }
}
