/*
 * Converts bibliographic metadata between raw MARC bytes, a ZenmevioDublinCore element list and a
 * ZenmevioCitation field set. Each public method builds its input object (a MarcRecord from bytes,
 * or a ZenmevioDublinCore from a dictionary), calls one internal converter and returns that
 * converter's SaveToDictionary output. MarcToDublinCore copies chosen MARC fields and subfields
 * into named Dublin Core elements; MarcToCitation assembles names, titles, series and imprint data
 * into citation fields, choosing where the title goes from the leader and form-of-item text;
 * DublinCoreToCitation maps elements onto citation fields by name prefix. A citation length hint
 * of Basic leaves out the supplementary data each MARC converter gathers under its hint check.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text.RegularExpressions;
using Sytato.DigitalLibrary.Metadata;
using Sytato.Utility;

namespace Sytato.DigitalLibrary
{
    public static class MetadataUtility
    {
        /// <summary>
        /// Converts the MARC record into key-value pairs representing a Dublin Core record.
        /// </summary>
        /// <param name="abyMarcRecord">An array of bytes representing a MARC record.</param>
        /// <param name="citationLengthHint">A hint for the amount of information to parse out of the MARC record.</param>
        /// <returns>A dictionary of values found in the MARC record.</returns>
        public static ReadOnlyDictionary<string, ReadOnlyCollection<SortableTitle>> ConvertMarcRecordToDublinCore(byte[] abyMarcRecord, MetadataUtilityCitationLength citationLengthHint)
        {
            // The bytes are parsed and converted without the RecordLength test that
            // ConvertMarcRecordToCitationFields applies.
            ZenmevioDublinCore dcDublinCoreOut = MetadataUtility.MarcToDublinCore(new MarcRecord(abyMarcRecord), citationLengthHint);
            return dcDublinCoreOut.SaveToDictionary();
        }

        /// <summary>
        /// Converts the MARC record into key-value pairs representing citation fields, such as contributors,
        /// editors, translators, and other bibliographic information.
        /// </summary>
        /// <param name="abyMarcRecord">An array of bytes representing a MARC record.</param>
        /// <param name="citationLengthHint">A hint for the amount of information to parse out of the MARC record.</param>
        /// <returns>A dictionary of values found in the MARC record, or null if the record is empty.</returns>
        public static ReadOnlyDictionary<string, string> ConvertMarcRecordToCitationFields(byte[] abyMarcRecord, MetadataUtilityCitationLength citationLengthHint)
        {
            // Stays null when the parsed record has a RecordLength of zero, so callers get null
            // rather than an empty dictionary for an empty record.
            ReadOnlyDictionary<string, string> retDictMetadataValues = null;
            MarcRecord marcRecord = new MarcRecord(abyMarcRecord);
            if (marcRecord.RecordLength > 0)
            {
                retDictMetadataValues = MetadataUtility.MarcToCitation(marcRecord, citationLengthHint).SaveToDictionary();
            }
            return retDictMetadataValues;
        }

        /// <summary>
        /// Converts a Dublin Core metadata record to a citation record. A Dublin Core record cannot be converted losslessly.
        /// </summary>
        /// <param name="dictDublinCore">
        /// A dictionary of values found in a Dublin Core record.
        /// </param>
        /// <returns>A dictionary of values found in a citation record.</returns>
        public static ReadOnlyDictionary<string, string> ConvertDublinCoreToCitationFields(IDictionary<string, ICollection<SortableTitle>> dictDublinCore)
        {
            // LoadFromDictionary rebuilds the element list first; DublinCoreToCitation then keeps
            // only the element families it maps, so anything else in the input is absent from the
            // result.
            ZenmevioCitation citCitationOut = MetadataUtility.DublinCoreToCitation(ZenmevioDublinCore.LoadFromDictionary(dictDublinCore));
            return citCitationOut.SaveToDictionary();
        }

        /// <summary>
        /// Each AddMarcFieldDataToElement call copies the listed subfields of one MARC tag into one
        /// named element, and its return value is summed into counters. Several tags feed the same
        /// element name, so dc.subject gathers entries from 650, 50, 82 and 653 in call order.
        /// </summary>
        internal static ZenmevioDublinCore MarcToDublinCore(MarcRecord marc, MetadataUtilityCitationLength citationLengthHint)
        {
            ZenmevioDublinCore dcDublinCoreOut = new ZenmevioDublinCore();

            int nElementsAdded = 0;

            // Titles
            nElementsAdded += dcDublinCoreOut.AddMarcFieldDataToElement(marc, 245, "abnp", "dc.title");
            nElementsAdded += dcDublinCoreOut.AddMarcFieldDataToElement(marc, 246, "abnp", "dc.title.alternative");
            nElementsAdded += dcDublinCoreOut.AddMarcFieldDataToElement(marc, 242, "abnp", "dc.title.translated");
            nElementsAdded += dcDublinCoreOut.AddMarcFieldDataToElement(marc, 130, "aklnps", "dc.title.uniform");

            // Creators
            nElementsAdded += dcDublinCoreOut.AddMarcFieldDataToElement(marc, 100, "abc", "dc.creator.personalname");
            // Tags 100 and 700 both feed dc.creator.personalname, so main and added personal names
            // share one element name, 100 first.
            nElementsAdded += dcDublinCoreOut.AddMarcFieldDataToElement(marc, 700, "abc", "dc.creator.personalname");
            nElementsAdded += dcDublinCoreOut.AddMarcFieldDataToElement(marc, 710, "abcdn", "dc.creator.corporatename");
            nElementsAdded += dcDublinCoreOut.AddMarcFieldDataToElement(marc, 711, "abcdefn", "dc.creator.conferencename");
            nElementsAdded += dcDublinCoreOut.AddMarcFieldDataToElement(marc, 720, "a", "dc.creator");

            // Subjects
            nElementsAdded += dcDublinCoreOut.AddMarcFieldDataToElement(marc, 600, "abc-t-u-v-x-y-z", "dc.subject.personalname");
            nElementsAdded += dcDublinCoreOut.AddMarcFieldDataToElement(marc, 610, "a-b-c-d-n-s-t-u-v-x-y-z", "dc.subject.corporatename");
            nElementsAdded += dcDublinCoreOut.AddMarcFieldDataToElement(marc, 611, "a-b-c-d-n-s-t-u-v-x-y-z", "dc.subject.conferencename");
            nElementsAdded += dcDublinCoreOut.AddMarcFieldDataToElement(marc, 630, "a-d-f-n-p-s-t-v-x-y-z", "dc.subject.uniformtitle");
            nElementsAdded += dcDublinCoreOut.AddMarcFieldDataToElement(marc, 650, "a-b-c-d-v-x-y-z", "dc.subject");
            nElementsAdded += dcDublinCoreOut.AddMarcFieldDataToElement(marc, 651, "a-v-x-y-z", "dc.subject.geographic");

            // Classification numbers
            nElementsAdded += dcDublinCoreOut.AddMarcFieldDataToElement(marc, 50, "ab", "dc.subject");
            nElementsAdded += dcDublinCoreOut.AddMarcFieldDataToElement(marc, 82, "ab", "dc.subject");

            // Keyword Taxonomy
            nElementsAdded += dcDublinCoreOut.AddMarcFieldDataToElement(marc, 653, "a", "dc.subject");

            // Languages
            int nElementsAddedForLanguages = 0;
            byte bFieldCode;
            int nField;
            int nFieldCount;
            int nTagForLanguage;
            int nLanguageCode;
            int nLanguageCoordinates;
            int nLanguageCoordinatesAfter;
            string strLanguages;
            string strLanguageBare;
            string strIsoLangCode;

            // The language code is the three characters at offset 35 of field 8's text: if that
            // text starts at byte 1000, the range read covers bytes 1035 to 1037.
            MarcRange rangeField008 = marc.GetFieldAt(marc.FindField(8)).Text;
            rangeField008 = new MarcRange(rangeField008.Start + 35, 3);
            marc.GetStringAt(rangeField008, out strLanguages);
            
            // Check if the 3-letter code can be converted to a 2-letter code.
            strIsoLangCode = MetadataUtilityCommon.GetIsoLangTwoLetterFromThreeLetter (strLanguages);
            // A null result means no two-letter form is known, and the three-letter code is kept
            // as read; either way the element is labelled iso639.
            if (strIsoLangCode != null)
            {
                strLanguages = strIsoLangCode;
            }

            // Remembered so the field 41 loop skips codes equal to the field 8 language;
            // comparison is only against this one value, so any other code is added once per
            // occurrence in field 41.
            string strCanonicalLanguage = strLanguages;

            strLanguageBare = strLanguages;
            // The field 8 language is always added first, whatever field 41 holds.
            dcDublinCoreOut.AddElement("dc.language", "iso639", strLanguageBare, null);
            nElementsAddedForLanguages++;

            nTagForLanguage = marc.FindField(41);
            nFieldCount = marc.GetSubFieldCount(nTagForLanguage);

            for (nField = 0; nField < nFieldCount; nField++)
            {

                var subField = marc.GetSubFieldAt(nTagForLanguage, nField);
                bFieldCode = subField.Tag;
                // Only subfields whose tag byte is 97, 100, 101 or 103, the character codes of a,
                // d, e and g, are read.
                if (bFieldCode != 97 &&
                    bFieldCode != 100 &&
                    bFieldCode != 101 &&
                    bFieldCode != 103)
                {
                    continue;
                }

                // rangeField008 is reused for the subfield's own text, which is read as
                // back-to-back three-character codes.
                rangeField008 = marc.GetSubFieldAt(nTagForLanguage, nField).Text;
                nLanguageCoordinates = rangeField008.Start;
                nLanguageCoordinatesAfter = nLanguageCoordinates + rangeField008.Length;
                // A trailing piece shorter than three characters is never read: for text of length
                // 7 starting at 0, the loop reads offsets 0 and 3, stops because 6+3 exceeds 7,
                // and ignores the last character.
                for (nLanguageCode = nLanguageCoordinates; nLanguageCode + 3 <= nLanguageCoordinatesAfter; nLanguageCode += 3)
                {
                    rangeField008 = new MarcRange(nLanguageCode, 3);
                    marc.GetStringAt(rangeField008, out strLanguages);

                    // See comment about strIsoLangCode above.
                    strIsoLangCode = MetadataUtilityCommon.GetIsoLangTwoLetterFromThreeLetter (strLanguages);
                    if (strIsoLangCode != null)
                    {
                        strLanguages = strIsoLangCode;
                    }

                    // Compared after the two-letter conversion, so a field 41 code that converts
                    // to the same form as the field 8 language is not added again.
                    if (strLanguages != strCanonicalLanguage)
                    {
                        strLanguageBare = strLanguages;

                        dcDublinCoreOut.AddElement ("dc.language", "iso639", strLanguageBare, null);
                        nElementsAddedForLanguages++;
                    }
                }
            }

            // Beyond the notes named below, every non-Basic hint also adds publisher, date, type,
            // identifier, source and rights elements.
            if (citationLengthHint != MetadataUtilityCitationLength.Basic)
            {
                // Abstracts, audience and general notes are only extracted beyond the basic citation length.
                int nElementsAddedForSupplementaryInformation;

                nElementsAddedForSupplementaryInformation = dcDublinCoreOut.AddMarcFieldDataToElement(marc, 520, "ab", "dc.description.abstract");
                nElementsAddedForSupplementaryInformation += dcDublinCoreOut.AddMarcFieldDataToElement(marc, 521, "ab", "dc.description.audience");
                nElementsAddedForSupplementaryInformation += dcDublinCoreOut.AddMarcFieldDataToElement(marc, 500, "a", "dc.description.notes");

                // Publication
                dcDublinCoreOut.AddMarcFieldDataToElement(marc, 260, "b", "dc.publisher");
                // Field 260 is read a second time, for subfield c, so publisher and date land in
                // separate elements.
                dcDublinCoreOut.AddMarcFieldDataToElement(marc, 260, "c", "dc.date");

                dcDublinCoreOut.AddMarcFieldDataToElement(marc, 655, "abcvxy", "dc.type");

                // Identifiers
                int nElementsAddedForIdentifiers;

                // Tags 20, 22, 24, 27 and 30 all append to the single dc.identifier element; only
                // 24 contributes two subfields.
                nElementsAddedForIdentifiers = dcDublinCoreOut.AddMarcFieldDataToElement(marc, 20, "a", "dc.identifier");
                nElementsAddedForIdentifiers += dcDublinCoreOut.AddMarcFieldDataToElement(marc, 22, "a", "dc.identifier");
                nElementsAddedForIdentifiers += dcDublinCoreOut.AddMarcFieldDataToElement(marc, 24, "ad", "dc.identifier");
                nElementsAddedForIdentifiers += dcDublinCoreOut.AddMarcFieldDataToElement(marc, 27, "a", "dc.identifier");
                nElementsAddedForIdentifiers += dcDublinCoreOut.AddMarcFieldDataToElement(marc, 30, "a", "dc.identifier");

                // Relationships
                dcDublinCoreOut.AddMarcFieldDataToElement(marc, 786, "abcdorstuwxyz", "dc.source");

                // Rights
                dcDublinCoreOut.AddMarcFieldDataToElement(marc, 540, "abcd35", "dc.rights");
            }
            return dcDublinCoreOut;
        }
        
        /// <summary>
        /// Fills the citation in an order whose steps depend on each other: the form-of-item text
        /// read first later helps pick the title field, ED and TR filled during the name loop
        /// decide whether unmarked names count as authors, and a title classified as SR replaces
        /// the series title stored before it. Most fields use SetField and so replace what they
        /// held; KW and VO append their second source.
        /// </summary>
        internal static ZenmevioCitation MarcToCitation(MarcRecord marc, MetadataUtilityCitationLength citationLengthHint)
        {
            string strTempClean;
            ZenmevioCitation citCitationOut = new ZenmevioCitation();
            // Taken from the citation so values joined from repeating MARC fields use the same
            // separator as AddFieldData.
            string strDelim = citCitationOut.Delimiter;

            // FO
            string strFormOfItem;
            // Repeating 655 subfield a values are joined into one string; besides filling FO, it
            // is matched against the genre patterns when the title field is chosen.
            MarcRecord.MarcGetUStringRRepeating(marc, 655, 97, strDelim, out strFormOfItem);
            citCitationOut.SetField(ZenmevioCitationField.FO, strFormOfItem);

            // ED, TR, AU
            Regex regExEditor = new Regex(@"\b(editor|edd|ed|hrsg|herausgegeben)");
            // None of these patterns ignore case, so a capitalized Editor does not match. Only the
            // editor pattern starts at a word boundary; the others match anywhere, so contr also
            // hits inside contributor.
            Regex regExAuthor = new Regex("author|writer");
            Regex regExContributor = new Regex("contributor|contributed|contr");
            Regex regExTranslator = new Regex("translator|translated|transl");
            // Relationship terms are read afresh for each name field, so a term applies only to
            // the name it is given with.
            string strRelationship = "";

            // Tags are visited in this order, every occurrence of one tag before the next; the
            // loop bound of 4 equals the array length.
            int[] arrAuthFieldCodeOrder = {100, 700, 710, 720};

            string strUnconvertedAuth;
            for (int nAuthFieldIndexCodeOrder = 0; nAuthFieldIndexCodeOrder < 4; nAuthFieldIndexCodeOrder++)
            {
                int nAuthFieldCount;
                int nAuthField;
                int nAuthFieldCode;

                nAuthFieldCode = arrAuthFieldCodeOrder[nAuthFieldIndexCodeOrder];
                // The Second value of FindFieldRange serves as the number of occurrences of this
                // tag to visit.
                nAuthFieldCount = marc.FindFieldRange(nAuthFieldCode, nAuthFieldCode).Second;
                for (nAuthField = 0; nAuthField < nAuthFieldCount; nAuthField++)
                {
                    // Subfields a, b and c (97, 98, 99) are joined by one space, added only when
                    // the text so far does not end in one: a of 'Name,' and b of 'II' give 'Name,
                    // II'.
                    MarcRecord.MarcGetUString(marc, nAuthFieldCode, 97, nAuthField, out strUnconvertedAuth);

                    string strTemp;
                    MarcRecord.MarcGetUString(marc, nAuthFieldCode, 98, nAuthField, out strTemp);

                    if (strTemp.Length > 0)
                    {
                        if (!StringUtility.EndsWith(strUnconvertedAuth, ' ')) strUnconvertedAuth += ' ';
                        strUnconvertedAuth += strTemp;
                    }

                    MarcRecord.MarcGetUString(marc, nAuthFieldCode, 99, nAuthField, out strTemp);

                    if (strTemp.Length > 0)
                    {
                        if (!StringUtility.EndsWith(strUnconvertedAuth, ' ')) strUnconvertedAuth += ' ';
                        strUnconvertedAuth += strTemp;
                    }

                    strRelationship = "";

                    // Subfield e (101) supplies the relationship terms tested below; repeats
                    // within the field are joined with the delimiter.
                    MarcRecord.MarcGetUStringRSubField(marc, nAuthFieldCode, 101, nAuthField, strDelim, out strTemp);

                    strRelationship += strTemp;

                    strUnconvertedAuth = MetadataUtilityCommon.StripLeadingCharacters(strUnconvertedAuth, " ,;:/=[");
                    strUnconvertedAuth = MetadataUtilityCommon.StripTrailingCharacters(strUnconvertedAuth, " ,;:/=]");
                    // A final period is dropped unless the name is four characters or shorter,
                    // ends in Mr., Dr., Ms., Mrs., Rev. or PhD., or has a letter A-Z just before
                    // the period, which keeps initials: 'Name, 1950-1990.' loses its period
                    // because '0' precedes it, while 'Name, J.' keeps it.
                    if (strUnconvertedAuth.Length > 4 && strUnconvertedAuth[strUnconvertedAuth.Length - 1] == '.')
                    {
                        string strPossiblePrefix = strUnconvertedAuth.Substring(strUnconvertedAuth.Length-3, 3);
                        string strPossiblePrefix2 = strUnconvertedAuth.Substring(strUnconvertedAuth.Length-4, 4);
                        if (strPossiblePrefix != "Mr." && strPossiblePrefix != "Dr." && strPossiblePrefix != "Ms." &&
                            strPossiblePrefix2 != "Mrs." && strPossiblePrefix2 != "Rev." && strPossiblePrefix2 != "PhD.")
                        {
                            if (strUnconvertedAuth[strUnconvertedAuth.Length-2] < 'A' ||
                                strUnconvertedAuth[strUnconvertedAuth.Length-2] > 'Z')
                            {
                                strUnconvertedAuth = strUnconvertedAuth.Remove(strUnconvertedAuth.Length-1);
                            }
                        }
                    }

                    // One name can land in several fields: terms matching both editor and
                    // translator put it in ED and TR, and in AU too if author or contributor also
                    // matches. The fallback checks ED and TR across all names so far, so once an
                    // earlier name went to ED, a later name with no terms is not stored anywhere.
                    if (regExEditor.IsMatch(strRelationship))
                    {
                        citCitationOut.AddFieldData(ZenmevioCitationField.ED, strUnconvertedAuth);
                    }
                    if (regExTranslator.IsMatch(strRelationship))
                    {
                        citCitationOut.AddFieldData(ZenmevioCitationField.TR, strUnconvertedAuth);
                    }
                    if (regExAuthor.IsMatch(strRelationship) || regExContributor.IsMatch(strRelationship))
                    {
                        citCitationOut.AddFieldData(ZenmevioCitationField.AU, strUnconvertedAuth);
                    }

                    // If the name has no author term and nothing so far is an editor or
                    // translator, the name is added to AU.
                    else if (citCitationOut.IsEmptyField(ZenmevioCitationField.ED) && citCitationOut.IsEmptyField(ZenmevioCitationField.TR))
                    {
                        citCitationOut.AddFieldData(ZenmevioCitationField.AU, strUnconvertedAuth);
                    }
                }
            }

            // SR, VO
            string strCollectionTitle;
            MarcRecord.MarcGetUStringRRepeating(marc, 440, 97, strDelim, out strCollectionTitle);
            const string strMultichildFileTitle = "Lorvinix Library System";
            // Compared before stripping punctuation; on a match SR keeps its empty value.
            if (strCollectionTitle != strMultichildFileTitle)
            {
                string strToStrip = " ,;:/=";
                strCollectionTitle = MetadataUtilityCommon.StripLeadingCharacters(strCollectionTitle, strToStrip);
                strCollectionTitle = MetadataUtilityCommon.StripTrailingCharacters(strCollectionTitle, strToStrip);
                citCitationOut.SetField(ZenmevioCitationField.SR, strCollectionTitle);
            }

            string strVolumeNumber;
            // Subfield n (110) sets VO; subfield v (118) is then trimmed and appended, so when
            // both exist they are joined by the delimiter, as n of 'Part 2' and a trimmed v of
            // '12' give 'Part 2; 12'.
            MarcRecord.MarcGetUStringRRepeating (marc, 440, 110, strDelim, out strVolumeNumber);

            string strToStrip2 = " ,;:/=";
            strVolumeNumber = MetadataUtilityCommon.StripLeadingCharacters(strVolumeNumber, strToStrip2);
            strVolumeNumber = MetadataUtilityCommon.StripTrailingCharacters(strVolumeNumber, strToStrip2);
            citCitationOut.SetField(ZenmevioCitationField.VO, strVolumeNumber);

            MarcRecord.MarcGetUStringRRepeating (marc, 440, 118, strDelim, out strVolumeNumber);
            strVolumeNumber = MetadataUtilityCommon.StripUntilFirstInstanceOf(strVolumeNumber, "0123456789");
            string strToStrip3 = " ,;:/=";
            strVolumeNumber = MetadataUtilityCommon.StripTrailingCharacters(strVolumeNumber, strToStrip3);
            citCitationOut.AddFieldData(ZenmevioCitationField.VO, strVolumeNumber);

            // CT, SR, BT, AT, JR
            string strLeader;
            // Field index 0 is the leader; its character at position 7 is the MARC bibliographic
            // level tested below.
            marc.GetStringAt(marc.GetFieldAt(0).Text, out strLeader);

            const int iLdrBibLvl = 7;
            bool bIsCollectionRecord;
            bool bIsMonographRecord;
            bool bIsComponentPartRecord;
            bool bIsSerialRecord;

            bIsCollectionRecord = strLeader[iLdrBibLvl] == 'c';
            bIsMonographRecord = strLeader[iLdrBibLvl] == 'm';
            bIsComponentPartRecord = strLeader[iLdrBibLvl] == 'a' || strLeader[iLdrBibLvl] == 'b';
            bIsSerialRecord = strLeader[iLdrBibLvl] == 's';

            string strTitle;
            // The title joins subfields a, b, n and p (97, 98, 110, 112) of 245 with single
            // spaces, the same subfields MarcToDublinCore copies into dc.title.
            MarcRecord.MarcGetUStringRRepeating (marc, 245, 97, strDelim, out strTitle);

            string strTitleTemp;
            MarcRecord.MarcGetUStringRRepeating (marc, 245, 98, strDelim, out strTitleTemp);

            if (strTitleTemp.Length > 0)
            {
                if (strTitle[strTitle.Length-1] != ' ') strTitle += ' ';
                strTitle += strTitleTemp;
            }
            MarcRecord.MarcGetUStringRRepeating (marc, 245, 110, strDelim, out strTitleTemp);
            if (strTitleTemp.Length > 0)
            {
                if (strTitle[strTitle.Length-1] != ' ') strTitle += ' ';
                strTitle += strTitleTemp;
            }

            MarcRecord.MarcGetUStringRRepeating (marc, 245, 112, strDelim, out strTitleTemp);
            if (strTitleTemp.Length > 0)
            {
                if (strTitle[strTitle.Length-1] != ' ') strTitle += ' ';
                strTitle += strTitleTemp;
            }
            
            Regex regExPaper = new Regex("abstract|advertisement|article|correspondence|form|homepage|minutes|preprint|promotion");
            Regex regExBack = new Regex("dictionary|manual|manuscript|monograph|pamphlet|proceedings|thesis");
            Regex regExCollection = new Regex("collection");
            Regex regExSerial = new Regex("journal|serial|magazine|newsletter|newspaper");
            Regex regExCompFileSeries = new Regex("series");

            // BT stays when neither the leader level nor the form-of-item text matches any branch.
            ZenmevioCitationField cfTitleFieldCode = ZenmevioCitationField.BT;

            // The first matching branch wins: a record with level s goes to SR even if its
            // form-of-item says article. JR is reached only when the level is none of c, s, m, a
            // or b and no earlier pattern matched.
            if (bIsCollectionRecord || regExCollection.IsMatch(strFormOfItem)) cfTitleFieldCode = ZenmevioCitationField.CT;
            else if (bIsSerialRecord || regExCompFileSeries.IsMatch(strFormOfItem)) cfTitleFieldCode = ZenmevioCitationField.SR;
            else if (bIsMonographRecord || regExBack.IsMatch(strFormOfItem)) cfTitleFieldCode = ZenmevioCitationField.BT;
            else if (bIsComponentPartRecord || regExPaper.IsMatch(strFormOfItem)) cfTitleFieldCode = ZenmevioCitationField.AT;
            else if (regExSerial.IsMatch(strFormOfItem)) cfTitleFieldCode = ZenmevioCitationField.JR;

            string strToStrip4 = " ,;:/=";
            strTitle = MetadataUtilityCommon.StripLeadingCharacters(strTitle, strToStrip4);
            strTitle = MetadataUtilityCommon.StripTrailingCharacters(strTitle, strToStrip4);
            citCitationOut.SetField(cfTitleFieldCode, strTitle);

            // IS
            string strEdition;
            MarcRecord.MarcGetUStringRRepeating(marc, 250, 97, strDelim, out strEdition);
            citCitationOut.SetField(ZenmevioCitationField.IS, strEdition);
            
            // KW takes 650 subfield a and then appends 653 subfield a; DE and AB come from 500 and
            // 520.
            if (citationLengthHint != MetadataUtilityCitationLength.Basic)
            {
                // KW
                MarcRecord.MarcGetUStringRRepeating(marc, 650, 97, strDelim, out strTempClean);
                citCitationOut.SetField(ZenmevioCitationField.KW, strTempClean);
                MarcRecord.MarcGetUStringRRepeating(marc, 653, 97, strDelim, out strTempClean);
                citCitationOut.AddFieldData(ZenmevioCitationField.KW, strTempClean);

                // DE
                MarcRecord.MarcGetUStringRRepeating(marc, 500, 97, strDelim, out strTempClean);
                citCitationOut.SetField(ZenmevioCitationField.DE, strTempClean);
                
                // AB
                MarcRecord.MarcGetUStringRRepeating(marc, 520, 97, strDelim, out strTempClean);
                citCitationOut.SetField(ZenmevioCitationField.AB, strTempClean);
            }

        // PL, PR, YR
        MarcRecord.MarcGetUStringRRepeating(marc, 260, 97, strDelim, out strTempClean);
        strTempClean = MetadataUtilityCommon.StripLeadingCharacters(strTempClean, " ,;:/=[");
        strTempClean = MetadataUtilityCommon.StripTrailingCharacters(strTempClean, " ,;:/=]");
        citCitationOut.SetField(ZenmevioCitationField.PL, strTempClean);
        
        MarcRecord.MarcGetUStringRRepeating(marc, 260, 98, strDelim, out strTempClean);
        strTempClean = MetadataUtilityCommon.StripLeadingCharacters(strTempClean, " ,;:/=[");
        strTempClean = MetadataUtilityCommon.StripTrailingCharacters(strTempClean, " ,;:/=]");
        citCitationOut.SetField(ZenmevioCitationField.PR, strTempClean);

        MarcRecord.MarcGetUStringRRepeating(marc, 260, 99, strDelim, out strTempClean);
        
        // Skips leading non-digits, then captures a digit followed by digits and hyphens: 'c1998.'
        // yields 1998, '[1990-1995]' yields 1990-1995, and '1998-' keeps its trailing hyphen. With
        // no digit, YR stays empty.
        var yearMatch = Regex.Match(strTempClean, @"^[^\d]*(?'year'[\d][\d-]*)");
        if (yearMatch.Success)
        {
            citCitationOut.SetField(ZenmevioCitationField.YR, yearMatch.Groups["year"].Value);
        }

        return citCitationOut;
    }

    // DublinCoreToCitation()
    /////////////////////////
    internal static ZenmevioCitation DublinCoreToCitation(ZenmevioDublinCore dc)
    {
        // Elements are taken in stored order and matched by ordinal name prefix; the first
        // matching branch wins and each content is appended with the delimiter, so several
        // creators become one AU string. Other families, such as dc.language or dc.rights,
        // contribute nothing.
        ZenmevioCitation citCitationOut = new ZenmevioCitation();
        int nElementCount = dc.ElementCount;
        for (int iCount = 0; iCount < nElementCount; iCount++)
        {
            ZenmevioDublinCoreElement element = dc.GetElement(iCount);
            if (element.Name.StartsWith("dc.creator", StringComparison.Ordinal))
            {
                citCitationOut.AddFieldData(ZenmevioCitationField.AU, element.Content);
            }
            else if (element.Name.StartsWith("dc.subject", StringComparison.Ordinal))
            {
                citCitationOut.AddFieldData(ZenmevioCitationField.KW, element.Content);
            }
            else if (element.Name.StartsWith("dc.publisher", StringComparison.Ordinal))
            {
                citCitationOut.AddFieldData(ZenmevioCitationField.PR, element.Content);
            }
            else if (element.Name.StartsWith("dc.description", StringComparison.Ordinal))
            {
                citCitationOut.AddFieldData(ZenmevioCitationField.DE, element.Content);
            }
            else if (element.Name.StartsWith("dc.date", StringComparison.Ordinal))
            {
                // Dates go into YR as stored, without the year extraction MarcToCitation applies.
                citCitationOut.AddFieldData(ZenmevioCitationField.YR, element.Content);
            }
            else if (element.Name.StartsWith("dc.title", StringComparison.Ordinal) && !element.Name.StartsWith("dc.title.abbrev", StringComparison.Ordinal))
            {
                // Every title element except those starting with dc.title.abbrev goes to BT,
                // alternative and translated ones included; content is cut at the first '|', so
                // 'Main|Other' adds only 'Main'.
                string sBook = element.Content;
                int nDelim = sBook.IndexOf("|");
                if (nDelim != -1)
                {
                    sBook = sBook.Remove(nDelim);
                }
                citCitationOut.AddFieldData(ZenmevioCitationField.BT, sBook);
            }
        }
        return citCitationOut;
    }

    } // class MetadataUtility
} // namespace Sytato.DigitalLibrary
