/*
 * Converts a flat dictionary of short citation field codes into a dictionary keyed by CSL variable
 * names. ConvertCitationFieldsToCslFields picks a CSL type first, then maps each known code in a
 * fixed order. Where two codes share a target key, writes through AddOrUpdateCslField make the
 * later one win and log the overwrite. Names go through ConvertNamesToCslNamesObject, and year
 * plus day/month go through UpdateCslDate. Some codes are only logged as unhandled, and every key
 * not in the exclusion list is then copied across as-is. The regexes and lists are static,
 * read-only and shared by all calls.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text.RegularExpressions;
using Sytato.Utility.Invariant;
using Sytato.Utility.Logging;
using Sytato.Utility.Numerals;
using Sytato.Utility;

namespace Sytato.Utility.Citations
{
    public static class CslCitationFormatUtility
    {
        /// <summary>
        /// Converts a property bag of Citation fields to the CSL citation format.
        /// </summary>
        /// <param name="citationFields">The Citation fields to iterate through and convert.</param>
        /// <returns>A Dictionary of property names and its CSL value pairs</returns>
        public static Dictionary<string, object> ConvertCitationFieldsToCslFields(IDictionary<string, string> citationFields)
        {
            // Values are plain strings, arrays of name dictionaries, or nested date dictionaries
            // that hold "date-parts" or "literal".
            var cslCitation = new Dictionary<string, object>();

            string fieldValue;

            // Get the resource info type
            citationFields.TryGetValue("type", out fieldValue);
            // If "type" is absent, fieldValue is null, and the switch's default branch infers a
            // type from other fields. "type" is in the exclusion list, so the final loop never
            // overwrites this entry.
            var cslType = ConvertResourceInfoTypeToCslType(fieldValue, citationFields);
            cslCitation.Add("type", cslType);

            // Abstract
            if (citationFields.TryGetValue("ab", out fieldValue))
                cslCitation.Add("abstract", fieldValue);

            // Appendix
            LogUnhandledCitationField("ap", citationFields);

            // Article Title
            if (citationFields.TryGetValue("at", out fieldValue))
                AddOrUpdateCslField(cslCitation, "title", fieldValue);

            // Author(s)
            if (citationFields.TryGetValue("au", out fieldValue))
                cslCitation.Add("author", ConvertNamesToCslNamesObject(fieldValue));

            // Book title
            if (citationFields.TryGetValue("bt", out fieldValue))
            {
                // "bt" becomes the container title when an article title is also present or the
                // type is a container type. Otherwise it is the work's own title.
                string cslTitle;
                if (citationFields.ContainsKey("at") || IsContainerType(citationFields))
                    cslTitle = "container-title";
                else
                    cslTitle = "title";

                // Finds an optional colon or comma, a space, then "Volume", "Volumes", "Vol." or
                // "Vols.", then an arabic or Roman number, optionally followed by a hyphen or en
                // dash and a second number. In "History of Rome, Vol. III", it matches ", Vol.
                // III" with roman1 = "III".
                Match m = Regex.Match(fieldValue, @"[:,]? (?:Volume[s]?|Vol[s]?\.) (?:(?'arabic1'\d+)|(?'roman1'[MCDLXVI]+))(?:[–-](?:(?'arabic2'\d+)|(?'roman2'[MCDLXVI]+)))?");
                // Group 0 always exists on a successful match, so only m.Success decides this
                // test.
                if (m.Success && m.Groups.Count > 0)
                {
                    var volume = m.Groups[0].Value;
                    string newVolume = null;

                    var arabic1 = m.Groups["arabic1"];
                    var arabic2 = m.Groups["arabic2"];
                    var roman1 = m.Groups["roman1"];
                    var roman2 = m.Groups["roman2"];
                    // A Roman group that did not match yields 0. The branches below treat 0 as "no
                    // Roman number".
                    int roman1Value = roman1.Success ? RomanNumerals.ToInteger(roman1.Value) : 0;
                    int roman2Value = roman2.Success ? RomanNumerals.ToInteger(roman2.Value) : 0;

                    // Pure arabic or pure Roman ranges are rejoined with an en dash, for example
                    // "Vols. 3-5" becomes "3–5". Mixed forms match no branch: in "Vol. 2-IV",
                    // arabic1 and roman2 succeed, so the first two branches fail and roman1Value
                    // is 0. newVolume stays null and the title is left untouched.
                    if (arabic1.Success && arabic2.Success)
                        newVolume = arabic1.Value + '–' + arabic2.Value;
                    else if (arabic1.Success && !roman2.Success)
                        newVolume = arabic1.Value;
                    else if (roman1Value != 0 && roman2Value != 0)
                        newVolume = StringUtility.FormatInvariant("{0}–{1}", roman1Value, roman2Value);
                    else if (roman1Value != 0 && !arabic2.Success)
                        newVolume = StringUtility.FormatInvariant("{0}", roman1Value);

                    if (newVolume != null)
                    {
                        // Every occurrence of the matched text is removed, including its leading
                        // separator, so "History of Rome, Vol. III" is stored as "History of
                        // Rome". A later "vo" field still overwrites this volume.
                        fieldValue = fieldValue.Replace(volume, "");
                        AddOrUpdateCslField(cslCitation, "volume", newVolume);
                    }
                }
                // The title is written whether or not a volume was split out.
                AddOrUpdateCslField(cslCitation, cslTitle, fieldValue);
            }

            // Collection title
            if (citationFields.TryGetValue("ct", out fieldValue))
                cslCitation.Add("collection-title", fieldValue);

            // First citation field may need to be disambiguated
            if (citationFields.TryGetValue("c1", out fieldValue))
                AddOrUpdateCslField(cslCitation, "title-short", fieldValue);

            // Second citation field may need to be disambiguated
            if (citationFields.TryGetValue("c2", out fieldValue))
                AddOrUpdateCslField(cslCitation, "title-short", fieldValue);

            // Date (includes day, month, and/or year or range, may include text but also may not)
            string year = null;
            // TryGetValue leaves year null when "yr" is absent. The same holds for dayMonth below.
            citationFields.TryGetValue("yr", out year);

            string dayMonth = null;
            citationFields.TryGetValue("dm", out dayMonth);

            // UpdateCslDate is only called when at least one of the two is non-empty. Its
            // year-only branch therefore always gets a non-null year.
            if (!string.IsNullOrEmpty(year) || !string.IsNullOrEmpty(dayMonth))
                UpdateCslDate(cslCitation, year, dayMonth);

            // Description
            LogUnhandledCitationField("de", citationFields);

            // Editors
            if (citationFields.TryGetValue("ed", out fieldValue))
                cslCitation.Add("editor", ConvertNamesToCslNamesObject(fieldValue));

            // Edition or issue
            if (citationFields.TryGetValue("is", out fieldValue))
            {
                // Depends on the type inferred at the top, so journal and magazine articles get
                // "issue" and everything else gets "edition".
                if (cslType == c_cslArticleJournal || cslType == c_cslArticleMagazine)
                    cslCitation.Add("issue", fieldValue);
                else
                    cslCitation.Add("edition", fieldValue);
            }

            // Journal Title
            if (citationFields.TryGetValue("jr", out fieldValue))
                AddOrUpdateCslField(cslCitation, "container-title", fieldValue);

            // Keywords
            if (citationFields.TryGetValue("kw", out fieldValue))
                cslCitation.Add("keyword", fieldValue);

            // Extent
            if (citationFields.TryGetValue("lc", out fieldValue))
            {
                // Only a leading count followed by "vol", "vols" or "volume(s)", with an optional
                // period, is used. "3 vols." yields "3". The original digit text is stored, not
                // the parsed number, and counts of zero are skipped.
                Match m = Regex.Match(fieldValue, @"^(\d+) [Vv]ol(ume)?s?\.?");
                int volumeNumber;
                if (m.Success && int.TryParse(m.Groups[1].Value, out volumeNumber) && volumeNumber > 0)
                    cslCitation.Add("number-of-volumes", m.Groups[1].Value);
            }

            // Pages or locator
            if (citationFields.TryGetValue("pg", out fieldValue))
            {
                string label;
                // When a "label" field exists, only label and locator are set and "page" is
                // omitted. Otherwise the pages go to both "page" and "locator", with label "page".
                if (citationFields.TryGetValue("label", out label))
                {
                    cslCitation.Add("label", label);
                }
                else
                {
                    cslCitation.Add("page", fieldValue);
                    cslCitation.Add("label", "page");
                }

                cslCitation.Add("locator", fieldValue);
            }

            // Publication place
            if (citationFields.TryGetValue("pl", out fieldValue))
                cslCitation.Add("publisher-place", fieldValue);

            // Publisher
            if (citationFields.TryGetValue("pr", out fieldValue))
                cslCitation.Add("publisher", fieldValue);

            // Reference text, may be a URL
            Uri url;
            if (citationFields.TryGetValue("rf", out fieldValue))
            {
                if (Uri.TryCreate(fieldValue, UriKind.Absolute, out url))
                {
                    cslCitation.Add("URL", fieldValue);
                }
                else
                {
                    string fullUrlString = Uri.UriSchemeHttp + Uri.SchemeDelimiter + fieldValue;
                    if (Uri.TryCreate(fullUrlString, UriKind.Absolute, out url))
                        cslCitation.Add("URL", fieldValue); // They left off the url scheme
                    else // If its not a valid URL then stick it in a callnumber
                        cslCitation.Add("call-number", fieldValue);
                }
            }

            // Review text
            LogUnhandledCitationField("ro", citationFields);

            // Series title
            if (citationFields.TryGetValue("sr", out fieldValue))
                AddOrUpdateCslField(cslCitation, "collection-title", fieldValue);

            // Translators
            if (citationFields.TryGetValue("tr", out fieldValue))
                cslCitation.Add("translator", ConvertNamesToCslNamesObject(fieldValue));

            // Volume
            if (citationFields.TryGetValue("vo", out fieldValue))
                AddOrUpdateCslField(cslCitation, "volume", fieldValue);

            // Index Terms
            LogUnhandledCitationField("??", citationFields);

            // Footnote
            LogUnhandledCitationField("fo", citationFields);

            // Now handle all unhandled citation fields
            foreach (var kvp in citationFields)
            {
                // "ct" was added with Add and "sr" above overwrites it, as "c2" overwrites "c1"
                // for title-short. This loop uses the indexer, so a raw key equal to a CSL name
                // already set, such as "title" or a parsable "issued", replaces the mapped value.
                string key = kvp.Key;
                if (c_excludedCitationFields.Contains((key)))
                    continue; // already added

                // Values under CSL date variable names that fail ISO 8601 parsing are dropped
                // entirely rather than copied as text.
                if (s_cslDateVariables.Contains(key))
                {
                    DateTime date;
                    if (DateTimeUtility.TryParseIso8601(kvp.Value, out date))
                    {
                        // The result is a single date part of year, month and day strings, e.g.
                        // [[year, month, day]], with no range.
                        cslCitation[key] = new Dictionary<string, object>
                        {
                            {
                                "date-parts",
                                new string[][]
                                {
                                    new[] {date.Year.ToInvariantString(), date.Month.ToInvariantString(), date.Day.ToInvariantString()}
                                }
                            }
                        };
                    }
                }
                else
                {
                    cslCitation[key] = kvp.Value;
                }
            }

            return cslCitation;
        }

        /// <summary>
        /// Converts a string of fields to a structure which will satisfy the CSL formatter
        /// </summary>
        /// <param name="value">String value of a name or set of names.</param>
        /// <returns>A list of dictionaries with the correct key/value pairs for csl names.</returns>
        internal static Dictionary<string, string>[] ConvertNamesToCslNamesObject(string value)
        {
            // Each semicolon-separated segment is one person. An empty segment, such as one after
            // a trailing ";", still produces an entry with an empty "literal".
            var fields = value.Split(new[] {';'});
            
            var list = new Dictionary<string, string>[fields.Length];

            int i = 0;
            foreach (string f in fields)
            {
                // Every part of the pattern is optional, so it always matches and the groups can
                // be read without checking success. Group 5 takes the rest of the segment, commas
                // included.
                Match m = c_reNameBreaker.Match(f);
                string field1 = m.Groups[1].Value.Trim();
                string field2 = m.Groups[3].Value.Trim();
                string field3 = m.Groups[5].Value.Trim();
                var d = new Dictionary<string, string>();
                // "Smith, John, Jr." gives family "Smith", given "John" and suffix "Jr.". "Plato"
                // or "Smith," lack a given name, so the whole first part becomes "literal".
                if (!string.IsNullOrEmpty(field2) && !string.IsNullOrEmpty(field1))
                {
                    // Last name, first name
                    d["family"] = field1;
                    d["given"] = field2;

                    if (!string.IsNullOrEmpty(field3))
                        d["suffix"] = field3;
                }
                else
                {
                    d["literal"] = field1;
                }
                list[i++] = d;
            }

            return list;
        }

        /// <summary>
        /// Known resource types map directly. Otherwise the rules are tried in order on bt/at/jr
        /// presence. bt without at gives book. bt and at without jr gives chapter. at with jr gives
        /// article-journal, so bt+at+jr is a journal article. An empty type gives book, and any
        /// other unknown type string is returned unchanged.
        /// </summary>
        internal static string ConvertResourceInfoTypeToCslType(string type, IDictionary<string, string> citationFields)
        {
            switch (type)
            {
                case "text.serial.journal":
                    return c_cslArticleJournal;
                case "text.monograph.encyclopedia":
                    return "entry-encyclopedia";
                case "text.monograph.dictionary":
                case "text.monograph.lexicon":
                case "text.monograph.thesaurus":
                    return c_cslEntryDictionary;
                case "text.serial.magazine":
                    return c_cslArticleMagazine;
                case "text.monograph.ancient-manuscript":
                    return "manuscript";
                default: // We don't know, so generate one based on other fields.
                    bool hasBookTitle = citationFields.ContainsKey("bt");
                    bool hasArticleTitle = citationFields.ContainsKey("at");
                    bool hasJournalTitle = citationFields.ContainsKey("jr");

                    if (hasBookTitle && !hasArticleTitle)
                        return c_cslBook;
                    if (hasBookTitle && hasArticleTitle && !hasJournalTitle)
                        return c_cslChapter;
                    if (hasArticleTitle && hasJournalTitle)
                        return c_cslArticleJournal;
                    if (string.IsNullOrEmpty(type))
                        return c_cslBook;
                    return type;
            }
        }

        /// <summary>
        /// The dictionary Add calls elsewhere throw on an existing key, so keys that two codes can
        /// target must go through here. The last writer wins.
        /// </summary>
        private static void AddOrUpdateCslField(Dictionary<string, object> cslFieldDictionary, string cslFieldName, string value)
        {
            if (cslFieldDictionary.ContainsKey(cslFieldName))
                Log.Debug("Overwriting '{0}' CitationField value: previous value: {1}, new value: {2}", cslFieldName, cslFieldDictionary[cslFieldName], value);

            cslFieldDictionary[cslFieldName] = value;
        }

        /// <summary>
        /// Matches the first three-letter prefix, case-insensitively, and returns its 1-based
        /// number as a string. "Sept." and "June" give "9" and "6", and a string with no known
        /// prefix gives null.
        /// </summary>
        private static string ConvertMonth(string monthString)
        {
            var months = new[] { "Jan", "Feb", "Mar", "Apr", "May", "Jun", "Jul", "Aug", "Sep", "Oct", "Nov", "Dec" };
            var monthNumber = ListUtility.FindIndex(months, x => monthString.StartsWith(x, StringComparison.OrdinalIgnoreCase));

            return monthNumber == -1 ? null : (monthNumber + 1).ToInvariantString();
        }

        /// <summary>
        /// Stores "issued" as either date-parts (one part, or two for a range) or a literal. When a
        /// day/month value exists, the year string is not parsed as a range. It is used whole
        /// unless the day/month text carries its own year, which then takes precedence.
        /// </summary>
        private static void UpdateCslDate(Dictionary<string, object> cslFieldDictionary, string year, string dayMonth)
        {
            string month1 = null;
            string month2 = null;
            string day = null;
            string year1 = null;
            string year2 = null;
            bool isLiteral = false;

            if (year != null)
                year = year.Trim();

            object[] dateParts;
            if (dayMonth != null)
            {
                // The regex is unanchored and searches within the text. If no month is found,
                // every group fails, and the result is a single part holding only the year.
                Match m = s_dayMonthRegex.Match(dayMonth);
                month1 = m.Groups["month1"].Success ? ConvertMonth(m.Groups["month1"].Value) : null;
                month2 = m.Groups["month2"].Success ? ConvertMonth(m.Groups["month2"].Value) : null;
                // A month range gives two parts. For "Mar - May 12, 1999", the parts are
                // [1999,3,12] and [1999,5,12], because the one day and year apply to both.
                dateParts = new object[month2 != null ? 2 : 1];
                day = m.Groups["day"].Success ? m.Groups["day"].Value : null;
                year1 = m.Groups["year"].Success ? m.Groups["year"].Value : year;
            }
            else
            {
                // The pattern is anchored. "1990-95" expands year2 to "1995", "1990-2" to "1992",
                // and "1990-" to "0". "1990 95" matches without a hyphen, so the end year stays
                // "95" unexpanded.
                Match m = c_yearRegex.Match(year);
                if (m.Groups["year1"].Success)
                {
                    year1 = m.Groups["year1"].Value;
                    if (m.Groups["year2"].Success)
                        year2 = m.Groups["year2"].Value;

                    if (m.Groups["separator"].Success && m.Groups["separator"].Value == "-")
                    {
                        // an open range ends in year zero; a shortened end year takes the leading digits of the start year
                        if (year2 == null)
                            year2 = "0";
                        else if (year2.Length < year1.Length)
                            year2 = year1.Substring(0, year1.Length - year2.Length) + year2;
                    }
                    dateParts = new object[year2 != null ? 2 : 1];
                }
                else
                {
                    // Text such as "c. 1900" or "n.d." is kept whole as a literal date.
                    year1 = year;
                    isLiteral = true;
                    dateParts = null;
                }
            }

            Dictionary<string, object> date;
            if (!isLiteral)
            {
                // The first part uses month1 and year1. The second uses month2 and year2 when one
                // was set, else year1. A day is only kept alongside a month.
                for (int index = 0; index < dateParts.Length; index++)
                {
                    string month = index == 0 ? month1 : month2;
                    string partYear = index == 0 || year2 == null ? year1 : year2;
                    if (day != null && month != null)
                        dateParts[index] = new[] { partYear, month, day };
                    else if (month != null)
                        dateParts[index] = new[] { partYear, month };
                    else
                        dateParts[index] = new[] { partYear };
                }
                date = new Dictionary<string, object> { { "date-parts", dateParts } };
            }
            else
            {
                date = new Dictionary<string, object> { { "literal", year1 } };
            }

            // Add is safe here because nothing earlier sets "issued". The final loop in the caller
            // runs later and may replace it.
            cslFieldDictionary.Add("issued", date);
        }

        /// <summary>
        /// This pattern matches a month or a month range, an optional 1–2 digit day, and an
        /// optional comma and 1–4 digit year, as in "Oct. 3, 2004". It has no IgnoreCase, so
        /// lowercase month names do not match.
        /// </summary>
        private static readonly Regex s_dayMonthRegex = new Regex(
            StringUtility.FormatInvariant("(?'month1'{0})(?:\\s*-\\s*(?'month2'{1}))?", CslCitationFormatUtility.c_monthRegexPattern, CslCitationFormatUtility.c_monthRegexPattern) +
            "(?:\\s+(?'day'[0-9]{1,2}))?" +
            "(?:,?\\s+(?'year'[0-9]{1,4}))?");

        private static readonly Sytato.Utility.Logging.Logger Log = Sytato.Utility.Logging.LogManager.GetLogger("CslCitationFormatUtility");
        /// <summary>
        /// Full names come before their abbreviations in the alternation, so "January" is matched
        /// whole rather than stopping at "Jan".
        /// </summary>
        private const string c_monthRegexPattern = "January|Jan\\.?|February|Feb\\.?|March|Mar\\.?|April|Apr\\.?|May|June|Jun\\.?|July|Jul\\.?|August|Aug\\.?|September|Sept?\\.?|October|Oct\\.?|November|Nov\\.?|December|Dec\\.?";
        
        /// <remarks>
        /// Parses last name/first name/suffix separated by commas. 
        /// Actual separator might be a comma, semicolon, or colon, 
        /// but they're all converted to commas by aggregator.
        ///
        /// Match[1] is the last name.
        /// Match[3] is the first name and everything else.
        /// Match[5] is the suffix.
        /// </remarks>
        private static readonly Regex c_reNameBreaker = new Regex(" *([^,]*)( *, *([^,]*)( *, *(.*))?)?", RegexOptions.Compiled);
        private static readonly Regex c_yearRegex = new Regex(@"^(?'year1'[0-9]{3,4})\s*(?'separator'-)?\s*(?'year2'[0-9]{1,4})?$", RegexOptions.Compiled);
        /// <summary>
        /// Codes handled above, plus "xi", are skipped by the final copy loop. "label" is not
        /// listed, so the loop writes the same label value a second time.
        /// </summary>
        private static readonly ReadOnlyCollection<string> c_excludedCitationFields = new[]
            {
                // These are the ones we already handled
                "ab", "ap", "at", "au", "bt", "ct", "c1", "c2", "yr", "dm", "de", "ed", "is", "jr", "kw", "lc", "pg", "pl", "pr", "rf", "ro", "sr", "tr", "vo", "??", "xi", "fo",
                // This is already represented but because they let it be sequence order it seems basically useless
                // but will present itself anyway so exclude it
                "lbid", "type"
            }.ToReadOnlyCollection();

        /// <summary>
        /// These type names are shared by type inference and by the issue-versus-edition choice.
        /// </summary>
        private const string c_cslArticleJournal = "article-journal";
        private const string c_cslArticleMagazine = "article-magazine";
        private const string c_cslBook = "book";
        private const string c_cslChapter = "chapter";
        private const string c_cslEntryDictionary = "entry-dictionary";

        /// <summary>
        /// The list of all the values in CSL that represent dates.
        /// </summary>
        private static readonly ReadOnlyCollection<string> s_cslDateVariables = new[]
            {
                "accessed", "event-date", "issued", "original-date", "submitted"
            }.ToReadOnlyCollection();

        /// <summary>
        /// Every code logged here is also in the exclusion list, so its value is logged but never
        /// reaches the CSL output.
        /// </summary>
        private static void LogUnhandledCitationField(string field, IDictionary<string, string> citationFields)
        {
            string fieldValue;
            if (citationFields.TryGetValue(field, out fieldValue))
                Log.Info("Unhandled citation field: {0} value: {1}", field, fieldValue);
        }

        /// <summary>
        /// Checks to see if the resource info type is one of types that would
        /// have a Book Title field in CSL but not in our Citation vocabulary.
        /// </summary>
        /// <param name="citationFields">The citation properties which includes the type field.</param>
        /// <returns>True if its one of said CSL container types that need a Book Title.</returns>
        private static bool IsContainerType(IDictionary<string, string> citationFields)
        {
            // These are the explicitly mapped resource types, except ancient manuscripts, plus
            // "text.monograph.lexicon". Only they send "bt" to "container-title" when no "at" is
            // present.
            string resourceInfoType;
            if (citationFields.TryGetValue("type", out resourceInfoType))
            {
                switch (resourceInfoType)
                {
                    case "text.monograph.encyclopedia":
                    case "text.monograph.dictionary":
                    case "text.monograph.thesaurus":
                    case "text.monograph.lexicon":
                    case "text.serial.journal":
                    case "text.serial.magazine":
                        return true;
                    default:
                        return false;
                }
            }
            return false;
        }
    }
}
