using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Sytato.Utility.Json;
using Contracts = Lorvinix.Documents.Contracts;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Documents.PrayerList
{
	/// <summary>
	/// Used by both the new SQLite code, as well as the iPhone code.  This needs to be a class. Too many dependencies to get around to make it a module-type method or a static method on a static class.
	/// This does mean that you should NOT make any changes to this class be making this NON-REENTRANT.
	/// </summary>
	public class PrayerListDocumentLoader
	{
		/// <summary>
		/// Quoted hyphens stay literal, whatever the culture's date separator.
		/// </summary>
		private const string c_lastPrayedDatabaseFormat = "yyyy'-'MM'-'dd";

		// The current user lorvinix ID for this installation.
		private readonly string m_lorvinixUserId;

		public PrayerListDocumentLoader(string lorvinixUserId)
		{
			if (lorvinixUserId == null) throw new ArgumentNullException("lorvinixUserId");

			m_lorvinixUserId = lorvinixUserId;
		}

		// Constructs a prayer from the info stored in the database. Defaults of the prayer's own schedule by what's stored for the prayer,
		// unless the prayer is owned by someone else (i.e., did not originate on this device), in which case we take the stored schedule
		// override, which contains the user's desired scehdule for the prayer.
		internal Prayer GetPrayerFromDatabaseInfo(Guid prayerId, string jsonPrayerForSync, string lastPrayed, string jsonScheduleOverride)
		{
			// Assumes the sync JSON deserializes to a non-null prayer. Its UserId decides
			// ownership below.
			var prayerDetails = jsonPrayerForSync.FromJson<Contracts::PrayerLists.Prayer>();

			var lastPrayedDate = GetLastPrayedFromString(lastPrayed);

			var scheduleOverride = jsonScheduleOverride == null ? null : jsonScheduleOverride.FromJson<Contracts::PrayerLists.PrayerSchedule>();
			var isPrayerOwnedByThisUser = m_lorvinixUserId == prayerDetails.UserId;
			// The override applies only to prayers not owned by this user, and only if it exists.
			// Otherwise the prayer's own schedule is used.
			var activeSchedule = isPrayerOwnedByThisUser || scheduleOverride == null ? prayerDetails.Schedule : scheduleOverride;

			// Repeat follows IsEnabled from whichever schedule is active, not from the stored
			// prayer.
			return GetPrayer(prayerId, prayerDetails.Title, prayerDetails.Notes, prayerDetails.Answer, activeSchedule.IsEnabled,
				prayerDetails.Tags, activeSchedule, isPrayerOwnedByThisUser, prayerDetails.UserId, prayerDetails.ModifiedDate, lastPrayedDate);
		}

		internal static DateTime? GetLastPrayedFromString(string lastPrayed)
		{
			if (lastPrayed == null) return null;
			// Throws FormatException for any text that is not exactly yyyy-MM-dd. Only null means
			// never prayed.
			return DateTime.ParseExact(lastPrayed, c_lastPrayedDatabaseFormat, CultureInfo.InvariantCulture);
		}

		private Prayer GetPrayer(
			Guid prayerId,
			string title, string notes, string answer,
			bool repeat,
			IList<string> tags,
			Contracts::PrayerLists.PrayerSchedule schedule,
			bool isPrayerOwnedByThisUser, string userId,
			DateTimeOffset modifiedDate,
			DateTime? lastPrayedDate
			)
		{
			var prayer = new Prayer(prayerId, isPrayerOwnedByThisUser, userId, modifiedDate)
			{
				Answer = answer,
				Title = title,
				LastPrayedDate = lastPrayedDate,
				Notes = notes,
				Repeat = repeat,
				Tags = tags,
			};

			LoadPrayerFrequency(prayer.Frequency, schedule);

			return prayer;
		}

		private static void LoadPrayerFrequency(PrayerFrequency prayerFrequency, Contracts::PrayerLists.PrayerSchedule prayerSchedule)
		{
			// Start Date
			if (prayerSchedule.UseStartDate)
			{
				prayerFrequency.StartDateSelected = true;
				// .Value throws if UseStartDate is set while StartDate is null. The same holds for
				// the end date.
				prayerFrequency.StartDate = prayerSchedule.StartDate.Value;
			}

			// End Date
			if (prayerSchedule.UseEndDate)
			{
				prayerFrequency.EndDateSelected = true;
				prayerFrequency.EndDate = prayerSchedule.EndDate.Value;
			}

			// Recurrence
			prayerFrequency.Limiter = LoadPrayerFrequencyLimiter(prayerSchedule);
		}

		private static PrayerFrequencyLimiter LoadPrayerFrequencyLimiter(Contracts::PrayerLists.PrayerSchedule prayerSchedule)
		{
			PrayerFrequencyLimiter limiter = null;

			// A missing interval defaults to 1, meaning every period.
			var nInterval = prayerSchedule.Interval ?? 1;

			// An unlisted recurrence leaves the limiter null.
			switch (prayerSchedule.Recurrence)
			{
				case Contracts::PrayerLists.PrayerScheduleRecurrence.Daily:
					limiter = new PrayerFrequencyDay
					{
						RecurrenceInterval = nInterval,
					};
					break;

				case Contracts::PrayerLists.PrayerScheduleRecurrence.Weekly:
					{
						// Parse
						var arrayDays = prayerSchedule.WeeklyDays.Split(new[] { PrayerListManager.WeeklyDaysSeparator }, StringSplitOptions.None).Select(x => x.Trim()).ToArray();

						// Every day is assigned explicitly, which overrides the constructor's
						// default of today's weekday.
						limiter = new PrayerFrequencyWeek
						{
							RecurrenceInterval = nInterval,
							Sunday = arrayDays.Contains("sunday", StringComparer.OrdinalIgnoreCase),
							Monday = arrayDays.Contains("monday", StringComparer.OrdinalIgnoreCase),
							Tuesday = arrayDays.Contains("tuesday", StringComparer.OrdinalIgnoreCase),
							Wednesday = arrayDays.Contains("wednesday", StringComparer.OrdinalIgnoreCase),
							Thursday = arrayDays.Contains("thursday", StringComparer.OrdinalIgnoreCase),
							Friday = arrayDays.Contains("friday", StringComparer.OrdinalIgnoreCase),
							Saturday = arrayDays.Contains("saturday", StringComparer.OrdinalIgnoreCase),
						};
					}
					break;

				case Contracts::PrayerLists.PrayerScheduleRecurrence.MonthlyDay:
				case Contracts::PrayerLists.PrayerScheduleRecurrence.MonthlyWeekday:
					{
						// DayNumber is the default here and is switched to OrdinalWeekday in the
						// inner switch below.
						var plFrequencyMonth = new PrayerFrequencyMonth
						{
							RecurrenceInterval = nInterval,
							Option = PrayerFrequencyMonthOption.DayNumber,
						};

						switch (prayerSchedule.Recurrence)
						{
							case Contracts::PrayerLists.PrayerScheduleRecurrence.MonthlyDay:
								plFrequencyMonth.DayOfMonth = prayerSchedule.MonthlyDay.Value;
								break;
							case Contracts::PrayerLists.PrayerScheduleRecurrence.MonthlyWeekday:
								plFrequencyMonth.Option = PrayerFrequencyMonthOption.OrdinalWeekday;
								plFrequencyMonth.OrdinalDayInMonth = prayerSchedule.MonthlyByWeekNumber.Value;
								plFrequencyMonth.DayOfWeekInMonth = prayerSchedule.MonthlyByWeekDay.Value;
								break;
						}

						limiter = plFrequencyMonth;
					}

					break;

				case Contracts::PrayerLists.PrayerScheduleRecurrence.Yearly:
					limiter = new PrayerFrequencyYear
					{
						RecurrenceInterval = nInterval,
						SpecificDate = prayerSchedule.YearlyDate.GetValueOrDefault(),
					};
					break;
			}

			return limiter;
		}
	}
}
