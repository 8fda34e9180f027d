/*
 * Holds the settings of a reading plan and converts them to and from the ReadingPlanSettings
 * contract object. LoadSettings takes the contract parts and turns the range's reference strings
 * into DataTypeReference objects. It passes range, frequency and timeframe through SetRange,
 * SetFrequency and SetTimeframe, which store them with the matching property name constants.
 * SaveSettings reads the same fields back into a new contract object. It writes a null range for
 * the entire resource, null days for the default weekday value, and only the number or date that
 * the current timeframe mode uses.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.DataTypes;
using Sytato.Utility;
using Lorvinix.Documents.Contracts.ReadingPlans;

namespace Sytato.DigitalLibrary.Documents.ReadingPlan
{

    public sealed class PlanSettings : NotifyPropertyChangedBase
    {
        private string m_resourceId = null;
        private ReadingPlanBoundaryKind m_boundaryKind;
        private ReadingPlanFrequencyMode m_frequencyOptions = default(ReadingPlanFrequencyMode);
        /// <summary>
        /// Starts as a fixed flag combination; LoadScheduleFrequency replaces it with the loaded
        /// days, or with the default value when none are stored.
        /// </summary>
        private ReadingPlanFrequencyDays m_weekdayOptions = (ReadingPlanFrequencyDays)42;
        private DateTime m_startDate;
        private DateTime m_endDate;
        private ReadingPlanTimeframeMode m_timeFrameMode;


        /// <summary>
        /// The outer list groups references and each inner list holds the references of one group;
        /// this stays null after loading a plan that covers the entire resource.
        /// </summary>
        private ReadOnlyCollection<ReadOnlyCollection<DataTypeReference>> m_rangeReferences;
        private string m_rangeTitle;
        private bool m_isRangeUserDefined = false;
        private string m_prebuiltCustomName = null;

        private bool m_isEntireResource = true;
        /// <summary>
        /// Only the count that matches m_timeFrameMode is saved; the other two keep whatever value
        /// they were last given.
        /// </summary>
        private int m_nWeeks;
        private int m_nSessions;
        private int m_nVerses;

        public PlanSettings()
        {
            // The start date is today until LoadSettings or the StartDate setter replaces it.
            m_startDate = DateTime.Today;
            m_timeFrameMode = default(ReadingPlanTimeframeMode);
        }


        /// <summary>
        /// Read-only from outside; only LoadSettings assigns it.
        /// </summary>
        public string ResourceId
        {
            get { return m_resourceId; }
        }
        public DateTime StartDate { set { SetPropertyField(StartDateProperty, value, ref m_startDate); } }
        /// <summary>
        /// This and the Weeks, Sessions and Verses setters are private and set-only; they store
        /// through SetPropertyField with the matching name constant, and SetTimeframe is their only
        /// caller.
        /// </summary>
        DateTime EndDate { set { SetPropertyField(EndDateProperty, value, ref m_endDate); } }
        public ReadingPlanTimeframeMode TimeFrameMode { set { SetPropertyField(TimeFrameModeProperty, value, ref m_timeFrameMode); } }




        /// <summary>
        /// Assigned only through SetRange, together with the other range fields.
        /// </summary>
        public string PrebuiltCustomName
        {
            get
            {
                return m_prebuiltCustomName;
            }
        }

        int Weeks
        {
            set
            {
                SetPropertyField(WeeksProperty, value, ref m_nWeeks);
            }
        }
        int Sessions
        {
            set
            {
                SetPropertyField(SessionsProperty, value, ref m_nSessions);
            }
        }
        int Verses
        {
            set
            {
                SetPropertyField(VersesProperty, value, ref m_nVerses);
            }
        }


        /// <summary>
        /// Replaces every range field in one call but raises notifications named EntireResource and
        /// Range only, so no separate event names RangeTitle, IsRangeUserDefined or
        /// PrebuiltCustomName.
        /// </summary>
        public void SetRange(bool bEntireResource, ReadOnlyCollection<ReadOnlyCollection<DataTypeReference>> listSpecificRange, string strRangeTitle, bool bIsUserDefined, string strPrebuiltCustomName)
        {
            m_isEntireResource = bEntireResource;
            m_rangeReferences = listSpecificRange;
            m_rangeTitle = strRangeTitle;
            m_isRangeUserDefined = bIsUserDefined;
            m_prebuiltCustomName = strPrebuiltCustomName;

            this.RaisePropertyChanged(EntireResourceProperty, RangeProperty);
        }

        public void SetFrequency(ReadingPlanFrequencyMode frequencyMode, ReadingPlanFrequencyDays weekdayOptions)
        {
            m_frequencyOptions = frequencyMode;
            m_weekdayOptions = weekdayOptions;

            this.RaisePropertyChanged(FrequencyOptionsProperty, WeekdayOptionsProperty);
        }

        /// <summary>
        /// Sets the mode first so that the switch reads the new value, then stores nValue in that
        /// mode's count. For example, FixedSessions with 20 sets Sessions to 20 and leaves Weeks
        /// and Verses unchanged. For FixedEndDate nValue is ignored, and a null date keeps the
        /// previous end date.
        /// </summary>
        public void SetTimeframe(ReadingPlanTimeframeMode timeframeOptions, int nValue, DateTime? dtEndDate)
        {
            TimeFrameMode = timeframeOptions;

            switch (m_timeFrameMode)
            {
                case ReadingPlanTimeframeMode.FixedWeeks:
                    Weeks = nValue;
                    break;

                case ReadingPlanTimeframeMode.FixedVerses:
                    Verses = nValue;
                    break;

                case ReadingPlanTimeframeMode.FixedSessions:
                    Sessions = nValue;
                    break;

                case ReadingPlanTimeframeMode.FixedEndDate:
                    if (dtEndDate != null)
                    {
                        EndDate = dtEndDate.Value;
                    }
                    break;
            }
        }


        #region

        /// <summary>
        /// Names passed to SetPropertyField and RaisePropertyChanged to identify which setting
        /// changed.
        /// </summary>
        public static readonly string ResourceIdProperty = "ResourceId";
        public static readonly string BoundaryKindProperty = "BoundaryKind";
        public static readonly string FrequencyOptionsProperty = "FrequencyOptions";
        public static readonly string WeekdayOptionsProperty = "WeekdayOptions";
        public static readonly string StartDateProperty = "StartDate";
        public static readonly string EndDateProperty = "EndDate";
        public static readonly string TimeFrameModeProperty = "TimeFrameMode";
        public static readonly string RangeProperty = "Range";
        public static readonly string RangeTitleProperty = "RangeTitle";
        public static readonly string IsRangeUserDefinedProperty = "IsRangeUserDefined";
        public static readonly string PrebuiltCustomNameProperty = "PrebuiltCustomName";
        public static readonly string EntireResourceProperty = "EntireResource";
        public static readonly string WeeksProperty = "Weeks";
        public static readonly string SessionsProperty = "Sessions";
        public static readonly string VersesProperty = "Verses";
        #endregion


        /// <summary>
        /// When a workspace is opened, the plan is loaded.
        /// </summary>
        public void LoadSettings(string resourceId, ReadingPlanBoundaryKind boundaryKind, ReadingPlanRange range, ReadingPlanFrequency frequency, DateTime startDate, ReadingPlanTimeframe timeFrame)
        {
            // Resource id and boundary kind are assigned straight to their fields, while the start
            // date below goes through its setter and the rest through the Load helpers.
            m_resourceId = resourceId;
            m_boundaryKind = boundaryKind;

            LoadScheduleRange(range);
            LoadScheduleFrequency(frequency);

            StartDate = startDate;

            LoadScheduleTimeframe(timeFrame);
        }

        /// <summary>
        /// When a workspace is saved, the plan is serialized.
        /// </summary>
        /// <returns>the ReadingPlanSettings object</returns>
        public ReadingPlanSettings SaveSettings()
        {

            // Boundary kinds other than Chapter and Pericope save as a null string.
            string boundaryKind = null;
            switch (m_boundaryKind)
            {
                case ReadingPlanBoundaryKind.Chapter:
                    boundaryKind = ReadingPlanSettingsBoundaryKind.Chapter;
                    break;
                case ReadingPlanBoundaryKind.Pericope:
                    boundaryKind = ReadingPlanSettingsBoundaryKind.Pericope;
                    break;
            }

            return new ReadingPlanSettings()
            {
                ResourceId = m_resourceId,
                BoundaryKind = boundaryKind,
                Range = SaveScheduleRange(),
                Frequency = SaveScheduleFrequency(),
                StartDate = m_startDate,
                Timeframe = SaveScheduleTimeframe()
            };

        }
        #region implementation

        private void LoadScheduleRange(ReadingPlanRange range)
        {

            // create wrapper objects for each string reference we find

            var bIsEntireResource = true;
            ReadOnlyCollection<ReadOnlyCollection<DataTypeReference>> references = null;
            String title = null;
            bool userDefined = false;
            String prebuilt = null;

            if (range != null)
            {
                bIsEntireResource = false;
                // Keeps the outer grouping and the order: each inner list of strings becomes a
                // read-only list of references loaded through DataTypeManager.
                references = range.References.Select(outer =>
                {
                    return outer.Select(inner =>
                    {
                        return DataTypeManager.Instance.LoadReference(inner);
                    }).ToList().AsReadOnly();
                }).ToList().AsReadOnly();
                title = range.Title;
                userDefined = range.IsUserDefined;
                prebuilt = range.PrebuiltCustomName;
            }

            // With a null range this passes the entire-resource flag, null references, title and
            // custom name, and a user-defined value of false.
            this.SetRange(bIsEntireResource, references, title, userDefined, prebuilt);
        }

        private ReadingPlanRange SaveScheduleRange()
        {
            // The entire resource, or no references, saves as a null range, which
            // LoadScheduleRange reads back as the entire resource.
            if (m_isEntireResource || m_rangeReferences == null)
            {
                return null;
            }

            return new ReadingPlanRange()
            {
                References = m_rangeReferences
                    .Select(outer =>
                        outer.Select(inner =>
                            inner.SaveToString()).ToList().AsReadOnly()).ToList().AsReadOnly(),
                Title = m_rangeTitle,
                IsUserDefined = m_isRangeUserDefined,
                PrebuiltCustomName = m_prebuiltCustomName
            };
        }


        private void LoadScheduleFrequency(ReadingPlanFrequency frequency)
        {
            // Missing days load as the default enum value, which SaveScheduleFrequency turns back
            // into null, so a plan saved without days still has none after a load and save.
            this.SetFrequency(frequency.Mode, frequency.Days.GetValueOrDefault());
        }

        /// <summary>
        /// Any non-default weekday value is saved as is; only the default value is written as null.
        /// </summary>
        private ReadingPlanFrequency SaveScheduleFrequency()
        {
            return new ReadingPlanFrequency()
            {
                Mode = m_frequencyOptions,
                Days = (m_weekdayOptions == default(ReadingPlanFrequencyDays)) ? null : m_weekdayOptions
            };
        }

        private void LoadScheduleTimeframe(ReadingPlanTimeframe timeframe)
        {
            // A missing number loads as 0, and the date is passed on even for modes that ignore
            // it.
            this.SetTimeframe(timeframe.Mode, timeframe.Number ?? 0, timeframe.Date);
        }

        /// <summary>
        /// Each mode writes only its own value: FixedWeeks with 12 saves Number 12 and Date null,
        /// while FixedEndDate saves a null Number and the stored end date.
        /// </summary>
        private ReadingPlanTimeframe SaveScheduleTimeframe()
        {
            return new ReadingPlanTimeframe()
            {
                Mode = m_timeFrameMode,
                Number = SaveScheduleTimeframeNumber(),
                Date = (m_timeFrameMode != ReadingPlanTimeframeMode.FixedEndDate) ? null : m_endDate
            };
        }

        private int? SaveScheduleTimeframeNumber()
        {
            // Modes without a count, FixedEndDate among them, fall to the default case and save no
            // number.
            switch (m_timeFrameMode)
            {
                case ReadingPlanTimeframeMode.FixedWeeks:
                    return m_nWeeks;
                case ReadingPlanTimeframeMode.FixedSessions:
                    return m_nSessions;
                case ReadingPlanTimeframeMode.FixedVerses:
                    return m_nVerses;
                default:
                    return null;
            }
        }

        #endregion
    }

}
