namespace Sytato.DigitalLibrary.Documents.PrayerList
{
	/// <summary>
	/// How a monthly prayer frequency picks its day: a day number, or an ordinal weekday (the 2nd Tuesday).
	/// </summary>
	public enum PrayerFrequencyMonthOption
	{
		DayNumber,
		OrdinalWeekday,
	}
}
