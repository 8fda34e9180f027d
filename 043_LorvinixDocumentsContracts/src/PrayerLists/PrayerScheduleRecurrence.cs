namespace Lorvinix.Documents.Contracts.PrayerLists
{
    /// <summary>
    /// How often a prayer's schedule repeats.
    /// </summary>
    public enum PrayerScheduleRecurrence
    {
        Daily,
        Weekly,
        MonthlyDay,
        MonthlyWeekday,
        Yearly,

        // The names the XML migration uses for the two monthly kinds.
        Monthly = MonthlyDay,
        MonthlyByWeek = MonthlyWeekday,
    }
}
