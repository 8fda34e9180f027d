/*
 * Converts prayer tags between a list and one pipe-separated string, and turns a versioned XML
 * prayer-list document into sync items. LoadFromXml reads each child of the root as one prayer and
 * builds its Prayer and PrayerSchedule from attributes and nested tag, frequency and limiter
 * elements. When a required part is missing, the small helper methods supply the FormatException
 * it throws. GenerateGuidFromPrayer hashes each finished prayer into a content-derived GUID under
 * a fixed namespace. That GUID is the prayer's key, filters out repeats of the same content and
 * seeds the ID of any last-prayed status.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Sytato.Utility;
using Sytato.Utility.IfNotNull;

namespace Lorvinix.Documents.Contracts.PrayerLists
{
    /// <summary>
    /// Various miscellaneous prayer-list utility functions.
    /// </summary>
    public static class PrayerListsUtility
    {
        /// <summary>
        /// Only documents whose root carries exactly this xml-version are read; any other number
        /// throws.
        /// </summary>
        private const Int32 c_nXmlVersion = 6;
        /// <summary>
        /// Used both by XmlStringToDate and when dates are written into the hash input, so changing
        /// it alters parsing and every generated prayer GUID.
        /// </summary>
        private const String c_strXmlDateFormat = "yyyy-MM-dd";

        #region Public Utility Functions

        /// <summary>
        /// Converts a tag string to a tag list.
        /// </summary>
        /// <param name="tagString">The tag string</param>
        /// <returns>The tag list</returns>
        public static ReadOnlyCollection<String> TagStringToList(String tagString)
        {
            // deal with null or empty input value
            if (tagString.IsNullOrEmpty())
                return ListUtility.CreateReadOnlyCollection<String>();

            // Each piece between separators is decoded on its own, so only unencoded pipes split
            // tags; round-tripping with TagListToString relies on the encoder escaping a pipe
            // inside tag text.
            var encodingSettings = UrlEncodingSettings.HttpUtilitySettings;
            return
                (tagString ?? "").Split('|')
                                 .Select(x => UrlEncoding.Decode(x, encodingSettings))
                                 .ToReadOnlyCollection();
        }

        /// <summary>
        /// Converts a tag list to a tag string.
        /// </summary>
        /// <param name="tagList">The tag list.</param>
        /// <returns>The tag string</returns>
        public static String TagListToString(IList<String> tagList)
        {
            // A null list and an empty list both give an empty string, and so does a list holding
            // a single empty tag, which TagStringToList turns back into an empty list. Example:
            // tags "a" and "b" give "a|b".
            var encodingSettings = UrlEncodingSettings.HttpUtilitySettings;
            return
                tagList.EmptyIfNull()
                       .Select(x => UrlEncoding.Encode(x, encodingSettings))
                       .Join("|");
        }

        /// <summary>
        /// Load a prayer list from an XML document.
        /// </summary>
        /// <param name="xml">The XML text.</param>
        /// <param name="prayerListId">The ID of the PrayerListDataStore the prayers will be placed into.</param>
        /// <param name="userId">The user ID.</param>
        /// <param name="prayerListSyncItem">The deserialized prayer list</param>
        /// <param name="prayerStatusSyncItems">The deserialized prayer statuses</param>
        public static void LoadFromXml(string xml, Guid prayerListId, string userId,
            out PrayerListSyncItem prayerListSyncItem, out List<PrayerStatusSyncItem> prayerStatusSyncItems)
        {
            // Text that is not well-formed XML throws from the parser before any of the checks
            // below run.
            var xRoot = XElement.Parse(xml);

            // Receives an entry only for a prayer that has a last-prayed attribute and is not a
            // duplicate.
            prayerStatusSyncItems = new List<PrayerStatusSyncItem>();
            // Keyed by the content GUID, so the first prayer with given content is kept and later
            // identical ones are skipped.
            Dictionary<Guid, Prayer> prayerGuids = new Dictionary<Guid, Prayer>();

            if (xRoot.Name != "prayer-list" || xRoot == null)
            {
                throw CreateMissingElementException("prayer-list");
            }
            var strVersion = xRoot.Attribute("xml-version").IfNotNull(x => x.Value);
            if (strVersion.IsNullOrEmpty())
            {
                throw CreateMissingAttributeException("xml-version", "prayer-list");
            }
            // A non-numeric version makes int.Parse throw FormatException, the same exception type
            // as the other rejections.
            if (int.Parse(strVersion) != c_nXmlVersion)
                throw new FormatException("Cannot parse XML prayer list: Incorrect XML schema version");

            // Every child element of the root is read as a prayer whatever its name; document
            // order decides which of several identical prayers is kept.
            foreach (var xPrayer in xRoot.Elements())
            {
                var prayerItem = new Prayer
                    {
                        Title = xPrayer.Attribute("title").IfNotNull(x => x.Value),
                        Notes = xPrayer.Attribute("notes").IfNotNull(x => x.Value),
                        Answer = xPrayer.Attribute("answer").IfNotNull(x => x.Value)
                    };
                // repeat is required and must parse as a Boolean; it only sets IsEnabled, and the
                // schedule elements below are still read when it is false.
                var strRepeat = xPrayer.Attribute("repeat").IfNotNull(x => x.Value);
                if (strRepeat.IsNullOrEmpty())
                {
                    throw CreateMissingAttributeException("repeat", "prayer");
                }
                var scheduleItem = new PrayerSchedule {IsEnabled = bool.Parse(strRepeat)};

                var tagList = new List<String>();

                // Children other than tag and frequency are ignored; with several frequency
                // elements, the later one's values replace the earlier ones.
                foreach (var xChild in xPrayer.Elements())
                {
                    if (xChild.Name == "tag")
                    {
                        tagList.Add(xChild.Value);
                    }
                    else if (xChild.Name == "frequency")
                    {
                        // Each of these four attributes is optional, but a present one must match
                        // the date format or parse as a Boolean, otherwise a FormatException is
                        // thrown.
                        scheduleItem.StartDate = xChild.Attribute("start-date").IfNotNull(x => XmlStringToDate(x.Value));
                        scheduleItem.UseStartDate = xChild.Attribute("start-date-selected").IfNotNull(x => Boolean.Parse(x.Value));
                        scheduleItem.EndDate = xChild.Attribute("end-date").IfNotNull(x => XmlStringToDate(x.Value));
                        scheduleItem.UseEndDate = xChild.Attribute("end-date-selected").IfNotNull(x => Boolean.Parse(x.Value));

                        // A frequency element without a limiter child is rejected.
                        XElement xLimiter = xChild.Element("limiter");
                        if (xLimiter == null)
                        {
                            throw CreateMissingElementException("limiter");
                        }
                        // Each recognised child sets Recurrence, so with several the last
                        // recognised one decides; unrecognised names fall through the switch
                        // without effect.
                        foreach (var xLimits in xLimiter.Elements())
                        {
                            switch (xLimits.Name.ToString())
                            {
                                case "day":
                                    scheduleItem.Recurrence = PrayerScheduleRecurrence.Daily;
                                    break;
                                case "week":
                                    scheduleItem.Recurrence = PrayerScheduleRecurrence.Weekly;
                                    // A missing day attribute counts as false. Days are appended
                                    // in fixed Sunday-first order whatever the attribute order,
                                    // e.g. monday and friday true gives "monday,friday"; no days
                                    // gives an empty string.
                                    List<String> weekList = new List<String>();
                                    if (bool.Parse(xLimits.Attribute("sunday").IfNotNull(x => x.Value) ?? "false"))
                                        weekList.Add("sunday");
                                    if (bool.Parse(xLimits.Attribute("monday").IfNotNull(x => x.Value) ?? "false"))
                                        weekList.Add("monday");
                                    if (bool.Parse(xLimits.Attribute("tuesday").IfNotNull(x => x.Value) ?? "false"))
                                        weekList.Add("tuesday");
                                    if (bool.Parse(xLimits.Attribute("wednesday").IfNotNull(x => x.Value) ?? "false"))
                                        weekList.Add("wednesday");
                                    if (bool.Parse(xLimits.Attribute("thursday").IfNotNull(x => x.Value) ?? "false"))
                                        weekList.Add("thursday");
                                    if (bool.Parse(xLimits.Attribute("friday").IfNotNull(x => x.Value) ?? "false"))
                                        weekList.Add("friday");
                                    if (bool.Parse(xLimits.Attribute("saturday").IfNotNull(x => x.Value) ?? "false"))
                                        weekList.Add("saturday");
                                    scheduleItem.WeeklyDays = String.Join(",", weekList.ToArray());
                                    break;
                                case "month":
                                    // A missing or unrecognised option throws, reported as a
                                    // missing option attribute on the month element.
                                    switch (xLimits.Attribute("option").IfNotNull(x => x.Value))
                                    {
                                        case "DayNumber":
                                            scheduleItem.Recurrence = PrayerScheduleRecurrence.Monthly;
                                            var strMonthlyDay = xLimits.Attribute("day-of-month").IfNotNull(x => x.Value);
                                            if (strMonthlyDay.IsNullOrEmpty())
                                            {
                                                throw CreateMissingAttributeException("day-of-month", "month");
                                            }
                                            // Parsed as an integer with no range check here.
                                            scheduleItem.MonthlyDay = Int32.Parse(strMonthlyDay);
                                            break;
                                        case "OrdinalWeekday":
                                            scheduleItem.Recurrence = PrayerScheduleRecurrence.MonthlyByWeek;
                                            var strMonthlyByWeekNumber = xLimits.Attribute("ordinal-day-in-month").IfNotNull(x => x.Value);
                                            if (strMonthlyByWeekNumber.IsNullOrEmpty())
                                            {
                                                throw CreateMissingAttributeException("ordinal-day-in-month", "month");
                                            }
                                            scheduleItem.MonthlyByWeekNumber = Int32.Parse(strMonthlyByWeekNumber);
                                            var strMonthlyByWeekDay = xLimits.Attribute("day-of-week-in-month").IfNotNull(x => x.Value);
                                            if (strMonthlyByWeekDay.IsNullOrEmpty())
                                            {
                                                throw CreateMissingAttributeException("day-of-week-in-month", "month");
                                            }
                                            // A weekday name that does not parse does not throw;
                                            // it becomes the enum default, Sunday.
                                            scheduleItem.MonthlyByWeekDay = EnumUtility.TryParse<DayOfWeek>(strMonthlyByWeekDay).GetValueOrDefault();
                                            break;
                                        default:
                                            throw CreateMissingAttributeException("option", xLimits.Name.ToString());
                                    }
                                    break;
                                case "year":
                                    scheduleItem.Recurrence = PrayerScheduleRecurrence.Yearly;
                                    var strSpecificDate = xLimits.Attribute("specific-date").IfNotNull(x => x.Value);
                                    if (strSpecificDate.IsNullOrEmpty())
                                    {
                                        throw CreateMissingAttributeException("specific-date", "year");
                                    }
                                    // Only yearly recurrence requires its date, and it must match
                                    // the exact date format.
                                    scheduleItem.YearlyDate = XmlStringToDate(strSpecificDate);
                                    break;
                            }
                        }
                    }
                }

                // Tags, schedule and user are set before hashing because all of them feed the
                // GUID.
                prayerItem.Tags = tagList.AsReadOnly();
                prayerItem.Schedule = scheduleItem;
                prayerItem.UserId = userId;

                var prayerGuid = GenerateGuidFromPrayer(prayerItem, prayerListId);

                // A duplicate is skipped entirely, including its last-prayed value.
                if (!prayerGuids.ContainsKey(prayerGuid))
                {
                    prayerGuids.Add(prayerGuid, prayerItem);

                    var xItemSavedStatus = xPrayer.Attribute("last-prayed");

                    // The status ID is derived from the same GUID, so it stays tied to the
                    // prayer's content.
                    if (xItemSavedStatus != null)
                        prayerStatusSyncItems.Add(new PrayerStatusSyncItem {Id = PrayerStatusSyncItem.ConvertGuidToId(prayerGuid), LastPrayed = XmlStringToDate(xItemSavedStatus.Value)});
                }
            }

            // A root with no children yields an empty prayer set rather than an error.
            prayerListSyncItem = new PrayerListSyncItem
            {
                Prayers = prayerGuids.AsReadOnly()
            };
        }

        /// <summary>
        /// Returned rather than thrown, so each call site writes its own throw.
        /// </summary>
        static FormatException CreateMissingElementException(string element)
        {
            return new FormatException("Missing element \"" + element + "\" in XML prayer list source.");
        }

        static FormatException CreateMissingAttributeException(string attribute, string element)
        {
            return new FormatException("Missing attribute \"" + attribute + "\" in element \"" + element + "\" in XML prayer list source.");
        }

        /// <summary>
        /// Parsed exactly under the invariant culture: four-digit year, two-digit month and day,
        /// hyphen separated; a single-digit month or an added time part throws FormatException.
        /// </summary>
        static DateTime XmlStringToDate(String strDate)
        {
            return DateTime.ParseExact(strDate, c_strXmlDateFormat, CultureInfo.InvariantCulture);
        }

        #endregion

        #region Private Utility Functions

        /// <summary>
        /// Namespace for every prayer GUID; changing it changes the IDs produced for the same
        /// content.
        /// </summary>
        private static readonly Guid s_prayerListNamespace = new Guid("ff566cad-a554-4d84-b8c8-0b1c199a3d5a");

        /// <summary>
        /// Gets a combined guid based on the prayer list guid, modified date, 
        /// title, notes, tags, and prayer schedule.
        /// </summary>
        /// <param name="prayerItem">The Prayer struct</param>
        /// <param name="prayerListId">The guid of the document the prayer resides in.</param>
        /// <returns>Combined guid created from hashing the document guid and the prayer data.</returns>
        private static Guid GenerateGuidFromPrayer(Prayer prayerItem, Guid prayerListId)
        {
            // Fields go one per line in a fixed order and the resulting bytes are hashed, so
            // reordering, adding or removing a line changes every GUID.
            using (var stream = new MemoryStream())
            {
                using (var textWriter = new StreamWriter(stream))
                {
                    // Forces a plain line feed so the hashed bytes don't depend on the platform's
                    // newline.
                    textWriter.NewLine = "\n";
                    textWriter.WriteLine(prayerListId.ToLowerNoDashString());
                    textWriter.WriteLine(prayerItem.ModifiedDate.ToIso8601());
                    textWriter.WriteLine(prayerItem.UserId);

                    // Null text becomes an empty line so later fields keep their positions; a null
                    // and an empty title therefore hash the same.
                    textWriter.WriteLine(prayerItem.Title ?? "");
                    textWriter.WriteLine(prayerItem.Notes ?? "");
                    textWriter.WriteLine(prayerItem.Answer ?? "");

                    // Each tag takes one line, with no count written before them.
                    prayerItem.Tags.IfNotNull(x => x.ForEach(y => textWriter.WriteLine(y)));

                    // Schedule details feed the hash only when enabled, so two disabled schedules
                    // that differ in dates or recurrence give the same GUID.
                    if (prayerItem.Schedule.IsEnabled)
                    {
                        textWriter.WriteLine(prayerItem.Schedule.StartDate.IfNotNull(x => x.ToString(c_strXmlDateFormat)) ?? "");
                        textWriter.WriteLine(prayerItem.Schedule.UseStartDate);
                        textWriter.WriteLine(prayerItem.Schedule.EndDate.IfNotNull(x => x.ToString(c_strXmlDateFormat)) ?? "");
                        textWriter.WriteLine(prayerItem.Schedule.UseEndDate);
                        textWriter.WriteLine(prayerItem.Schedule.Recurrence);
                        textWriter.WriteLine(prayerItem.Schedule.Interval ?? 0);
                        // WeeklyDays is written one character per line, commas included.
                        prayerItem.Schedule.WeeklyDays.IfNotNull(x => x.ToCharArray().ForEach(y => textWriter.WriteLine(y)));
                        // Missing numeric values are written as 0 so each field still occupies its
                        // line.
                        textWriter.WriteLine(prayerItem.Schedule.MonthlyDay ?? 0);
                        textWriter.WriteLine(prayerItem.Schedule.MonthlyByWeekNumber ?? 0);
                        textWriter.WriteLine(prayerItem.Schedule.MonthlyByWeekDay ?? 0);
                        textWriter.WriteLine(prayerItem.Schedule.YearlyDate.IfNotNull(x => x.ToString(c_strXmlDateFormat)) ?? "");
                    }

                    // Flushing moves buffered text into the memory stream; without it ToArray
                    // could miss some or all of the bytes.
                    textWriter.Flush();

                    // The duplicate check in LoadFromXml depends on this call returning the same
                    // GUID for the same namespace and bytes.
                    return GuidUtility.Create(s_prayerListNamespace, stream.ToArray());
                }
            }
        }
        #endregion
    }
}
