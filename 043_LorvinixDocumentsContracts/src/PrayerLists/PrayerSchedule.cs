using System;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.PrayerLists
{
    /// <summary>
    /// When a prayer comes up: its dates, how it recurs and the day it recurs on.
    /// </summary>
    public sealed class PrayerSchedule
    {
        [JsonProperty("isEnabled")]
        public bool IsEnabled { get; set; }

        [JsonProperty("startDate", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? StartDate { get; set; }

        [JsonProperty("useStartDate")]
        public bool UseStartDate { get; set; }

        [JsonProperty("endDate", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? EndDate { get; set; }

        [JsonProperty("useEndDate")]
        public bool UseEndDate { get; set; }

        [JsonProperty("recurrence")]
        public PrayerScheduleRecurrence Recurrence { get; set; }

        /// <summary>
        /// Every how many days, weeks, months or years it recurs; null is every one.
        /// </summary>
        [JsonProperty("interval", NullValueHandling = NullValueHandling.Ignore)]
        public int? Interval { get; set; }

        /// <summary>
        /// The weekly days, comma-separated ("monday,friday").
        /// </summary>
        [JsonProperty("weeklyDays", NullValueHandling = NullValueHandling.Ignore)]
        public string WeeklyDays { get; set; }

        [JsonProperty("monthlyDay", NullValueHandling = NullValueHandling.Ignore)]
        public int? MonthlyDay { get; set; }

        [JsonProperty("monthlyByWeekNumber", NullValueHandling = NullValueHandling.Ignore)]
        public int? MonthlyByWeekNumber { get; set; }

        [JsonProperty("monthlyByWeekDay", NullValueHandling = NullValueHandling.Ignore)]
        public DayOfWeek? MonthlyByWeekDay { get; set; }

        [JsonProperty("yearlyDate", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? YearlyDate { get; set; }
    }
}
