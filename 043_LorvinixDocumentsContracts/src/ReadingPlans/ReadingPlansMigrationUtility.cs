/*
 * Converts an XML reading plan into a ReadingPlanSyncItem, which holds settings and schedule, and
 * a ReadingPlanStatusSyncItem, which records the sessions that were read. LoadFromXml reads
 * plan-settings first: frequency, start date, timeframe, an optional custom range and a timeframe
 * count. It then reads the readings, building one session per reading element in date order while
 * encoding which sessions were read. Required pieces that are absent or empty raise
 * FormatException through the two private helpers, and malformed booleans, integers and dates
 * throw from their Parse calls. LoadFrequencyDays and SaveFrequencyDays convert frequency days to
 * and from text, and both treat None as no value.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Linq;
using Sytato.Utility;
using Sytato.Utility.IfNotNull;

using System.Globalization;
using System.Text;


using Lorvinix.Sync.ComponentModel;

namespace Lorvinix.Documents.Contracts.ReadingPlans
{
	public sealed class ReadingPlansMigrationUtility
	{

		public static readonly string MissingResourceId = "MissingResourceId";

		/// <summary>
		/// Turns stored text into frequency days, matching names without regard to case; null input
		/// and a parsed None both yield null, so None never comes out of a load.
		/// </summary>
		public static ReadingPlanFrequencyDays? LoadFrequencyDays(string value)
		{
			if (value == null) return null;

			return EnumUtility.Parse<ReadingPlanFrequencyDays>(value, CaseSensitivity.Insensitive) switch
			{
				ReadingPlanFrequencyDays.None => null, // previous code did not have a setting for None
				var days => days
			};
		}
		/// <summary>
		/// Inverse of LoadFrequencyDays: null and None are written as null, and any other value is
		/// written as its enum member name from ToString, so it loads back unchanged.
		/// </summary>
		public static string? SaveFrequencyDays(ReadingPlanFrequencyDays? days)
		{
			if (days is null or ReadingPlanFrequencyDays.None) return null;

			return days.Value.ToString();
		}

		public static void LoadFromXml(string xml, out ReadingPlanSyncItem readingPlanSyncItem, out ReadingPlanStatusSyncItem readingPlanStatusSyncItem)
		{
			XElement xmlElement = XElement.Parse(xml);

			// Both outputs are created up front, with Frequency and Timeframe already set, so the
			// steps below can assign into Settings directly.
			readingPlanSyncItem = new ReadingPlanSyncItem()
			{
				Settings = new ReadingPlanSettings()
				{
					Frequency = new ReadingPlanFrequency(),
					Timeframe = new ReadingPlanTimeframe()
				}
			};

			readingPlanStatusSyncItem = new ReadingPlanStatusSyncItem();

			// <plan-settings>
			XElement settingsElement = xmlElement.Element("plan-settings");
			// plan-settings is mandatory, and every setting below is read from it.
			if (settingsElement == null)
				throw CreateMissingElementException("plan-settings");

			// <user-edited-title>

			string hasUserEditedTitleValue = settingsElement.Element("user-edited-title").IfNotNull(x => x.Attribute("value").IfNotNull(y => y.Value));
			if (hasUserEditedTitleValue.IsNullOrEmpty())
				throw CreateMissingElementException("user-edited-title");
			// bool.Parse accepts only true or false text, in any case, and throws FormatException
			// otherwise.
			readingPlanSyncItem.HasUserEditedTitle = bool.Parse(hasUserEditedTitleValue);

			// <resource>

			readingPlanSyncItem.Settings.ResourceId = settingsElement.Element("resource").IfNotNull(x => x.Attribute("id").IfNotNull(y => y.Value));

			// <frequency>

			XElement frequencyElement = settingsElement.Element("frequency");
			if (frequencyElement == null)
				throw CreateMissingElementException("frequency");

			string mode = frequencyElement.IfNotNull(x => x.Attribute("mode").IfNotNull(y => y.Value));
			if (mode.IsNullOrEmpty())
				throw CreateMissingAttributeException("mode", "frequency");

			// Mode goes through EnumUtility's default matching, while Days goes through
			// LoadFrequencyDays and may be absent.
			readingPlanSyncItem.Settings.Frequency.Mode = EnumUtility.Parse<ReadingPlanFrequencyMode>(mode);
			readingPlanSyncItem.Settings.Frequency.Days = LoadFrequencyDays(frequencyElement.IfNotNull(x => x.Attribute("days").IfNotNull(y => y.Value)));



			// <start-date>

			string startDate = settingsElement.Element("start-date").IfNotNull(x => x.Attribute("value").IfNotNull(y => y.Value));
			if (startDate.IsNullOrEmpty())
				throw CreateMissingElementException("start-date");

			// The start date is read with DateTime.Parse, which uses the current culture's
			// formats, unlike the fixed format used for session dates below.
			readingPlanSyncItem.Settings.StartDate = DateTime.Parse(startDate);

			// <timeframe>

			XElement timeframeElement = settingsElement.Element("timeframe");
			if (timeframeElement == null)
				throw CreateMissingElementException("timeframe");

			string timeframeMode = timeframeElement.IfNotNull(x => x.Attribute("mode").IfNotNull(y => y.Value));
			if (timeframeMode.IsNullOrEmpty())
				throw CreateMissingAttributeException("mode", "timeframe");

			readingPlanSyncItem.Settings.Timeframe.Mode = EnumUtility.Parse<ReadingPlanTimeframeMode>(timeframeMode);

			string timeframeDate = timeframeElement.IfNotNull(x => x.Attribute("date").IfNotNull(y => y.Value));

			// It's OK for date to be null--this is handled downstream.
			readingPlanSyncItem.Settings.Timeframe.Date = timeframeDate.IfNotNull(x => (DateTime?)DateTime.Parse(x));

			// <range>

			XElement rangeElement = settingsElement.Element("range");
			if (rangeElement == null)
				throw CreateMissingElementException("range");

			// The attribute is read straight off range; true means the whole resource is used and
			// no Range object is created.
			string useEntireResource = rangeElement.Attribute("use-entire-resource").IfNotNull(y => y.Value);
			if (useEntireResource.IsNullOrEmpty())
				throw CreateMissingElementException("use-entire-resource");

			// Each child of range is one record, and each child of a record is a reference with a
			// value; two records holding one and two references give References shaped
			// [[a],[b,c]].
			if (!bool.Parse(useEntireResource))
			{
				readingPlanSyncItem.Settings.Range = new ReadingPlanRange();

				List<ReadOnlyCollection<string>> rangeReferences = new List<ReadOnlyCollection<string>>();
				foreach (XElement rangeRecord in rangeElement.Elements())
				{
					List<string> recordReferences = new List<string>();

					foreach (XElement reference in rangeRecord.Elements())
					{
						string referenceValue = reference.Attribute("value").IfNotNull(y => y.Value);
						if (referenceValue.IsNullOrEmpty())
							throw CreateMissingAttributeException("value", "reference");

						recordReferences.Add(referenceValue);
					}

					rangeReferences.Add(recordReferences.AsReadOnly());
				}

				readingPlanSyncItem.Settings.Range.References = rangeReferences.AsReadOnly();

				// is-user-defined and title are read only for a custom range, and prebuilt-custom
				// is taken from plan-settings rather than from range.
				string isUserDefined = rangeElement.IfNotNull(x => x.Attribute("is-user-defined").IfNotNull(y => y.Value));
				if (isUserDefined.IsNullOrEmpty())
					throw CreateMissingAttributeException("is-user-defined", "range");

				readingPlanSyncItem.Settings.Range.IsUserDefined = bool.Parse(isUserDefined);
				readingPlanSyncItem.Settings.Range.Title = rangeElement.IfNotNull(x => x.Attribute("title").IfNotNull(y => y.Value));
				readingPlanSyncItem.Settings.Range.PrebuiltCustomName = settingsElement.Element("prebuilt-custom").IfNotNull(x => x.Attribute("value").IfNotNull(y => y.Value));
			}

			// weeks/sessions/verses
			{
				// The timeframe count comes from the first non-empty value of weeks, sessions and
				// verses, in that order; when none is present, Number is not assigned, and
				// non-numeric text makes int.Parse throw.
				string weeks = timeframeElement.IfNotNull(x => x.Attribute("weeks").IfNotNull(y => y.Value));
				if (!weeks.IsNullOrEmpty())
					readingPlanSyncItem.Settings.Timeframe.Number = int.Parse(weeks);
				else
				{
					string sessions = settingsElement.Element("timeframe").IfNotNull(x => x.Attribute("sessions").IfNotNull(y => y.Value));
					if (!sessions.IsNullOrEmpty())
					{
						readingPlanSyncItem.Settings.Timeframe.Number = int.Parse(sessions);
					}
					else
					{
						string verses = settingsElement.Element("timeframe").IfNotNull(x => x.Attribute("verses").IfNotNull(y => y.Value));
						if (!verses.IsNullOrEmpty())
						{
							readingPlanSyncItem.Settings.Timeframe.Number = int.Parse(verses);
						}
					}
				}
			}

			XElement readingsElement = xmlElement.Element("readings");
			if (readingsElement == null)
				throw CreateMissingElementException("readings");

			// Sessions are added in sorted order, so each index written to ReadSessions matches
			// that session's position in Schedule.Sessions; the sort compares date text, which
			// follows date order for the yyyy-MM-dd form parsed below.
			List<ReadingPlanSession> readingPlanSessions = new List<ReadingPlanSession>();

			//Note: to be safe, we want to sort the sessions by date before adding them to the schedule because
			//      if two sessions were saved in the same xml, that may have been saved out of order.
			List<XElement> xmlSessions = readingsElement
											.Elements("reading")
											.OrderBy(x => x.Attribute("date").Value)
									   .ToList();
			// -2 also marks that nothing has been written yet, so no leading comma is added; with
			// -1, a read first session would look like it continued a run.
			int lastRead = -2; // start at -2 in case the first one has not been read
			bool readUnspecified = false; //indicates whether last iteration ended on unspecified read state
			// ReadSessions is built from comma-separated indexes and hyphenated runs of read
			// sessions; read flags true,true,true,false,true give "0", then "-2" when index 3 is
			// unread, then ",4", for 0-2,4.
			StringBuilder readSessionStringBuilder = new StringBuilder(readingPlanStatusSyncItem.ReadSessions);
			for (int i = 0; i < xmlSessions.Count; i++)
			{
				XElement session = xmlSessions[i];
				string isReadValue = session.Attribute("is-read").IfNotNull(x => x.Value);
				if (isReadValue.IsNullOrEmpty())
					throw CreateMissingAttributeException("is-read", "session");
				// A read session that does not extend the previous one opens a new entry with its
				// index. A session that continues a run only sets readUnspecified, and the run is
				// closed with "-index" at the last session or when an unread session follows.
				if (bool.Parse(isReadValue))
				{
					if (i != lastRead + 1 && !readUnspecified)
					{
						if (lastRead != -2)
						{
							readSessionStringBuilder.Append(",");
						}
						readSessionStringBuilder.Append(i);
					}
					else if (i == lastRead + 1 && i == xmlSessions.Count - 1)
					{
						// A run that reaches the final session has no unread session after it to
						// close it, so it is closed here; true,true gives "0" and then "-1", for
						// 0-1.
						readSessionStringBuilder.Append("-" + i);
					}
					else if (i == lastRead + 1)
					{
						//start of a new unspecified sequence
						readUnspecified = true;
					}
					lastRead = i;
				}
				else
				{
					// An unread session right after a read run writes the run's end, while an
					// unread session after another unread one writes nothing.
					if (lastRead == i - 1) //finish unspecified sequence if prior iteration was read
					{
						if (readUnspecified)
						{
							readSessionStringBuilder.Append("-" + lastRead);
							readUnspecified = false;
						}
					}
				}
				// add session to sync item
				var readingPlanSession = new ReadingPlanSession();

				// add readings to session

				List<ReadOnlyCollection<ReadingPlanSessionReading>> readings = new List<ReadOnlyCollection<ReadingPlanSessionReading>>();
				// Each child of a reading element is a record, and each child of a record becomes
				// one ReadingPlanSessionReading whose field is chosen by element name; other names
				// still add a reading with no field set.
				foreach (XElement record in session.Elements())
				{
					List<ReadingPlanSessionReading> sessionReadings = new List<ReadingPlanSessionReading>();

					foreach (XElement reading in record.Elements())
					{
						string value = reading.Attribute("value").IfNotNull(x => x.Value);

						if (value.IsNullOrEmpty())
							throw CreateMissingAttributeException("value", "reference");

						var readingPlanSessionReading = new ReadingPlanSessionReading();

						if (reading.Name == "reference")
						{
							readingPlanSessionReading.Reference = value;
						}
						else if (reading.Name == "contents-entry")
						{
							readingPlanSessionReading.ContentsEntry = value;
						}
						else if (reading.Name == "contents-entry-range")
						{
							// The range forms hand the value to ParametersDictionary and copy its
							// start and end entries into the matching pair of fields.
							var entryDictionary = new ParametersDictionary(value);
							readingPlanSessionReading.ContentsEntry = entryDictionary.GetValueOrDefault("entryStart");
							readingPlanSessionReading.ContentsEntryEnd = entryDictionary.GetValueOrDefault("entryEnd");
						}
						else if (reading.Name == "display-article")
						{
							readingPlanSessionReading.DisplayArticle = value;
						}
						else if (reading.Name == "display-article-range")
						{
							var articleDictionary = new ParametersDictionary(value);
							readingPlanSessionReading.DisplayArticle = articleDictionary.GetValueOrDefault("articleStart");
							readingPlanSessionReading.DisplayArticleEnd = articleDictionary.GetValueOrDefault("articleEnd");
						}

						sessionReadings.Add(readingPlanSessionReading);

					}

					readings.Add(sessionReadings.AsReadOnly());
				}

				readingPlanSession.Readings = readings.AsReadOnly();

				// set date

				string sessionDate = session.Attribute("date").IfNotNull(x => x.Value);
				if (sessionDate.IsNullOrEmpty())
					throw CreateMissingAttributeException("date", "session");

				// Session dates must match yyyy-MM-dd exactly under the invariant culture, and any
				// other layout throws FormatException.
				readingPlanSession.Date = DateTime.ParseExact(sessionDate, "yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);

				readingPlanSessions.Add(readingPlanSession);
			}

			readingPlanStatusSyncItem.ReadSessions = readSessionStringBuilder.ToString();

			// With no reading elements, Schedule is left unassigned instead of being given an
			// empty session list.
			if (readingPlanSessions.Count > 0)
			{
				readingPlanSyncItem.Schedule = new ReadingPlanSchedule()
				{
					Sessions = readingPlanSessions.AsReadOnly()
				};
			}
		}

		/// <summary>
		/// Both helpers return the exception instead of throwing it, so each call site reads as a
		/// throw statement.
		/// </summary>
		private static FormatException CreateMissingElementException(string element)
		{
			return new FormatException("Missing element \"" + element + "\" in XML reading plan source.");
		}

		private static FormatException CreateMissingAttributeException(string attribute, string element)
		{
			return new FormatException("Missing attribute \"" + attribute + "\" in element \"" + element + "\" in XML reading plan source.");
		}
	}
}
