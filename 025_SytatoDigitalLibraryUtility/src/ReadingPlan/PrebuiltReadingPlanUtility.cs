/*
 * Supplies the prebuilt reading plans and turns them into dated sessions on a ReadingPlanDocument.
 * ApplyPlan dispatches a prebuilt-custom range by its stable id to AddMCheyneReadings, which reads
 * an embedded XML file of month/day readings for one year; AddPrebuiltReadings instead takes a
 * ReadingPlanTemplate, dates its sessions from a start day through GetPrebuiltReadingSessions, and
 * replaces the document's sessions. Both paths load Bible references, convert them to the target
 * data type when it differs, wrap them as resource references, and call BumpScheduleId after
 * adding.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using Sytato.DataTypes;
using Sytato.DataTypes.Bible;
using Sytato.DigitalLibrary.Documents.ReadingPlan;
using Sytato.DigitalLibrary.Misc;
using Sytato.DigitalLibrary.Resources;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.IfNotNull;
using Sytato.Utility.Logging;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Utility.ReadingPlan
{
    public static class PrebuiltReadingPlanUtility
    {
        static readonly Logger Log = LogManager.GetLogger(typeof(PrebuiltReadingPlanUtility).Name);

        const string c_strEmbeddedFilePath = "Sytato.DigitalLibrary.Utility.ReadingPlan.{0}";

        const string c_strMCheyneFile = "mcheyne.xml";

        const string c_strMCheyneId = "mcheyne";

        /// <summary>
        /// Built once by the static initializer; holds one range, the M'Cheyne plan, identified by
        /// its id rather than its localized title.
        /// </summary>
        static readonly ReadOnlyCollection<ParallelRange> s_listPrebuiltRanges = EnumeratePrebuiltReadingPlans().ToReadOnlyCollection();

        public static ReadOnlyCollection<ParallelRange> PrebuiltRanges
        {
            get { return s_listPrebuiltRanges; }
        }

        public static void ApplyPlan(ParallelRange rangePrebuilt, ReadingPlanDocument document, Resource resource, DataType targetType, DateTime startDate, Func<DateTime, bool> isDateOnPlan)
        {
            // Ranges that are not prebuilt custom are logged and ignored, leaving the document
            // untouched.
            if (!rangePrebuilt.IsPrebuiltCustom)
            {
                Log.Error("ApplyPlan called with a non-prebuilt range: title={0}, refsShort={1}, refsLong={2}", rangePrebuilt.Title, rangePrebuilt.ReferenceTextShort, rangePrebuilt.ReferenceTextLong);
                return;
            }
            switch (rangePrebuilt.PrebuiltCustomName)
            {
                case c_strMCheyneId:
                    // Only the year of startDate is used; each reading is dated by the XML's month
                    // and day, and isDateOnPlan is not consulted.
                    PrebuiltReadingPlanUtility.AddMCheyneReadings(document, resource, targetType, startDate.Year);
                    break;
                default:
                    Log.Error("ApplyPlan: unknown prebuilt plan name: {0}", rangePrebuilt.PrebuiltCustomName);
                    break;

            }
        }

        public static ReadOnlyCollection<ReadingPlanSession> GetPrebuiltReadingSessions(ReadingPlanTemplate plan, Resource resource, DataType targetType, DateTime startDate, Func<DateTime, bool> isDateOnPlan)
        {
            BibleDataType bibleType = CommonDataTypes.Bible;
           
            // Returns null when references cannot be converted, which AddPrebuiltReadings takes as
            // a signal to leave the document unchanged.
            if (bibleType != targetType && !bibleType.CanConvertReferencesTo(targetType))
            {
                Log.Error("Unable to make {1} plan: Cannot convert references from bible data type to {0}", targetType.Name, plan.Title);
                return null;
            }

            List<ReadingPlanSession> listSessions = new List<ReadingPlanSession>();

            DateTime currentDate = startDate;
            foreach (ReadingPlanTemplateSession planSession in plan.Sessions)
            {
                if (isDateOnPlan != null)
                {
                    // Skips days the predicate rejects; with a predicate that rejects weekends and
                    // a Saturday start, the first session lands on Monday.
                    while (!isDateOnPlan(currentDate))
                        currentDate = currentDate.AddDays(1);
                }

                // create references from strings
                IEnumerable<DataTypeReference> references = planSession.Readings.Select(s => bibleType.LoadReference(s)).ToReadOnlyCollection();
                ReadOnlyCollection<DataTypeReference> converted = references.ToReadOnlyCollection();

                // convert references if target type is different
                if (targetType != bibleType)
                {
                    converted = bibleType.ConvertReferencesTo(targetType, converted);
                }

                // convert into ResourceReferences and add session
                ReadOnlyCollection<ResourceReference> listReadings = converted.Select(dtr => (ResourceReference)new DataTypeResourceReference(resource, dtr)).ToReadOnlyCollection();
                // All readings of one template session go into a single parallel.
                ReadOnlyCollection<ReadOnlyCollection<ResourceReference>> listParallels = ListUtility.CreateReadOnlyCollection(listReadings);
                listSessions.Add(new ReadingPlanSession()
                {
                    Date = currentDate,
                    Readings = listParallels,
                    Title = planSession.Title
                });

                // The next session starts the day after this one and is then pushed forward again
                // by the predicate, so no two sessions share a date.
                currentDate = currentDate.AddDays(1);
            }

            return listSessions.ToReadOnlyCollection();
        }


        public static void AddPrebuiltReadings(ReadingPlanTemplate plan, ReadingPlanDocument document, Resource resource, DataType targetType, DateTime startDate, Func<DateTime, bool> isDateOnPlan)
        {
            var sessions = GetPrebuiltReadingSessions(plan, resource, targetType, startDate, isDateOnPlan);
            if (sessions != null)
            {
                // Existing sessions are cleared only once new sessions were built, so a failed
                // conversion keeps the old schedule.
                document.ClearSessions();
                foreach (ReadingPlanSession session in sessions)
                {
                    document.AddSession(session.Date, session.Readings, session.Title);
                }
                document.BumpScheduleId();
            }
        }

        /// <summary>
        /// Reading plans cannot store strings that change with the locale (such as prebuilt plan names).  Instead, we store a unique ID for the plan.
        /// </summary>
        public static string MCheyneId
        {
            get { return c_strMCheyneId; }
        }

        public static void AddMCheyneReadings(ReadingPlanDocument document, Resource resource, DataType targetType, int year)
        {
            {
                BibleDataType bibleType = CommonDataTypes.Bible;
                if (bibleType != targetType && !bibleType.CanConvertReferencesTo(targetType))
                {
                    Log.Error("Unable to make M'Cheyne plan: Cannot convert references from bible data type to {0}", targetType.Name);
                    return;
                }
                // The XML nests reading elements, carrying month and day attributes, over parallel
                // elements over reference elements with a value attribute; the reader and the
                // stream are both disposed after the walk.
                using (Stream stream = GetEmbeddedStream(c_strMCheyneFile))
                using (XmlReader xr = XmlReader.Create(stream))
                {
                    xr.MoveToContent();
                    xr.ForEachChildNode(xrReading =>
                    {
                        // month/day
                        int iMonth = xrReading.GetAttribute("month").IfNotNull(s => int.Parse(s, Culture.Invariant.FormatCultureInfo), 1);
                        int iDay = xrReading.GetAttribute("day").IfNotNull(s => int.Parse(s, Culture.Invariant.FormatCultureInfo), 1);
                        DateTime datePassageDate = new DateTime(year, iMonth, iDay);

                        // parallel refs
                        List<ReadOnlyCollection<ResourceReference>> listParallels = new List<ReadOnlyCollection<ResourceReference>>();

                        xrReading.ForEachChildNode(xrParallel =>
                        {
                            // references
                            List<ResourceReference> listReferencesForParallel = new List<ResourceReference>();
                            xrParallel.ForEachChildNode(xrReference =>
                            {
                                // create references from strings
                                string strReference = (xrReference.GetAttribute("value"));
                                BibleReference brReference = bibleType.LoadReference(strReference);

                                // convert references if target type is different
                                ReadOnlyCollection<DataTypeReference> listConverted = (targetType == bibleType ?
                                    ListUtility.CreateReadOnlyCollection<DataTypeReference>(brReference) : bibleType.ConvertReferencesTo(targetType, brReference.Enumerate()));

                                // References that convert to nothing are dropped, parallels left
                                // empty are dropped, and a reading with no parallels adds no
                                // session.
                                if (listConverted.Count > 0)
                                {
                                    listReferencesForParallel.AddRange(listConverted.Select(dtr => (ResourceReference)new DataTypeResourceReference(resource, dtr)));
                                }
                            });

                            // convert into ResourceReferences and add parallels
                            if (listReferencesForParallel.Count > 0)
                            {
                                listParallels.Add(listReferencesForParallel.AsReadOnly());
                            }
                        });

                        if (listParallels.Count > 0)
                        {
                            document.AddSession(datePassageDate, listParallels.AsReadOnly());
                        }
                    });
                }

                // Runs after every XML session is added, and also when the file yields none;
                // unlike AddPrebuiltReadings, existing sessions are not cleared first.
                document.BumpScheduleId();
            }
        }

        /// <summary>
        /// Pairs the localized title with the stable id that ApplyPlan switches on.
        /// </summary>
        static IEnumerable<ParallelRange> EnumeratePrebuiltReadingPlans()
        {
            yield return ParallelRange.CreatePrebuiltCustom(OurResources.ReadingPlanPrebuiltMCheyne, c_strMCheyneId);
        }

        private static Stream GetEmbeddedStream(string strFileName)
        {
            // The resource name is the namespace prefix plus the file name, such as
            // Sytato.DigitalLibrary.Utility.ReadingPlan.mcheyne.xml; renaming the namespace or
            // the file breaks the lookup.
            return Assembly.GetExecutingAssembly().GetManifestResourceStream(c_strEmbeddedFilePath.FormatInvariant(strFileName));
        }

    }
}
