/*
 * ImportPrayerLists reads *.lbxprl XML files from the "PrayerLists" documents folder and saves
 * each as a new prayer list document tagged with its file name as ImportId.
 * DeleteImportedPrayerLists removes every prayer list document that carries an ImportId. Each file
 * is parsed by ReadPrayerList, which hands each "prayer-items" child to ReadPrayer. ReadPrayer
 * loads the item as an XElement and fills a Prayer using ReadRepeat, ReadParagraphs and ParseDate.
 * Items marked deleted are dropped, bad dates fall back to today, and unknown repeat settings are
 * logged instead of failing the file.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using Sytato.DataTypes;
using Sytato.Utility;
using Sytato.Utility.Logging;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Documents.PrayerList
{
	public static class PrayerListImport
	{
		public static void DeleteImportedPrayerLists(DocumentManager documentManager)
		{
			foreach (DocumentInfo doc in documentManager.GetDocuments(PrayerListDocument.DocumentKind))
			{
				// Documents without an ImportId were not imported and are kept.
				if (doc.ImportId != null)
				{
					Log.Info("Deleting imported document: DocumentId={0}, ImportId={1}, Title={2}",
						doc.DocumentId, doc.ImportId, doc.Title);
					documentManager.DeleteDocument(doc);
				}
			}
		}

		public static void ImportPrayerLists(DocumentManager documentManager, IWorkState workState)
		{
			string strDocumentsFolder = CommonPaths.GetLdls3DocumentsPath("PrayerLists");

			if (Directory.Exists(strDocumentsFolder) == false)
			{
				// A missing folder simply means nothing to import.
				return;
			}

			string[] aFiles = Directory.GetFiles(strDocumentsFolder, "*.lbxprl");

			foreach (string strFilePath in aFiles.UntilCanceled(workState))
			{
				try
				{
					var fileInfo = new FileInfo(strFilePath);
					string strFileName = fileInfo.Name;

					Log.Info("Importing {0}", strFilePath);

					string title;
					PrayerList prayerList;
					using (var reader = XmlReader.Create(strFilePath))
					{
						// MoveToContent puts the reader on the root element, so ReadPrayerList can
						// read the title from the root's attributes.
						reader.MoveToContent();
						var tuple = ReadPrayerList(reader).ToNullable();
						title = tuple.Value.First;
						prayerList = tuple.Value.Second;
					}

					// This check comes after parsing, so a file that was already imported is still
					// read first. An XmlException in such a file is logged as a failed import.
					if (documentManager.GetDocuments(PrayerListDocument.DocumentKind).Any(doc => doc.ImportId == strFileName))
					{
						Log.Info("Skipping because already imported: {0}", strFilePath);
						continue;
					}

					var document = (PrayerListDocument) documentManager.CreateNewDocument(PrayerListDocument.DocumentKind);
					document.Title = title;
					// The ImportId lets later runs skip this file and lets
					// DeleteImportedPrayerLists find the document.
					document.SetImportId(strFileName);
					document.PrayerList = prayerList;
					document.Save();

					Log.Info("Import successful: {0}", strFilePath);
				}
				catch (SecurityException excp)
				{
					Log.Error("Unable to import {0}: {1}", strFilePath, excp);
				}
				catch (IOException excp)
				{
					Log.Error("Unable to import {0}: {1}", strFilePath, excp);
				}
				catch (XmlException excp)
				{
					Log.Error("Unable to import {0}: {1}", strFilePath, excp);
				}
			}
		}

		private static TupleStruct<string, PrayerList> ReadPrayerList(XmlReader reader)
		{
			// The title comes from the root "name" attribute and is null when that attribute is
			// absent.
			string strTitle = reader.GetAttribute("name");
			var listPrayers = new List<Prayer>();

			XmlUtility.ForEachChildNode(reader, readerItems =>
			{
				if (readerItems.Name == "prayer-items")
				{
					// Read each prayer
					listPrayers = XmlUtility.SelectChildNodes(readerItems, readerItem => ReadPrayer(readerItem)).WhereNotNull().ToList();
				}
			});

			var prayerList = new PrayerList { Prayers = listPrayers.AsReadOnly() };
			return TupleStruct.Create(strTitle, prayerList);
		}

		private static Prayer ReadPrayer(XmlReader reader)
		{
			// XElement.Load consumes the current element from the streaming reader, so the lookups
			// below can use LINQ to XML.
			XElement xePrayerItem = XElement.Load(reader);

			string strUserName = AttributeValue(xePrayerItem, "userName");
			var prayer = new Prayer(strUserName, null);

			string strDeleted = AttributeValue(xePrayerItem, "deleted");
			// Only the exact value "yes" drops the item, and the null returned here is removed by
			// WhereNotNull in ReadPrayerList. Any other value, or a missing attribute, keeps the
			// item.
			if (strDeleted == "yes")
			{
				return null;
			}

			string strId = AttributeValue(xePrayerItem, "id");

			prayer.Title = ChildValue(xePrayerItem, "title");
			string strCategory = ChildValue(xePrayerItem, "category");
			// The category becomes at most one tag; an empty or missing category adds none.
			if (!StringUtility.IsNullOrEmpty(strCategory))
			{
				prayer.AddTag(strCategory);
			}

			XElement xePrayedFor = xePrayerItem.Element("prayed-for");
			if (xePrayedFor != null)
			{
				string strPrayedFor = AttributeValue(xePrayedFor, "value");
				// LastPrayedDate is set only when value is "yes" and a date attribute is present.
				if (strPrayedFor == "yes")
				{
					string strPrayedForDate = AttributeValue(xePrayedFor, "date");
					if (strPrayedForDate != null)
					{
						prayer.LastPrayedDate = ParseDate(strPrayedForDate);
					}
				}
			}

			string strStart = ChildAttributeValue(xePrayerItem, "start", "date");
			// Without a start date, Frequency.StartDate keeps its value from construction, and
			// ReadRepeat uses that value for monthly and yearly rules.
			if (strStart == null)
			{
				prayer.Frequency.StartDateSelected = false;
			}
			else
			{
				prayer.Frequency.StartDate = ParseDate(strStart);
				prayer.Frequency.StartDateSelected = true;
			}

			string strEnd = ChildAttributeValue(xePrayerItem, "end", "date");
			// There is no else branch, so EndDateSelected keeps its constructed value when no end
			// date is given.
			if (strEnd != null)
			{
				prayer.Frequency.EndDate = ParseDate(strEnd);
				prayer.Frequency.EndDateSelected = true;
			}

			// The start date must already be assigned at this point, because monthly and yearly
			// limiters take their day from it.
			PrayerFrequencyLimiter limiter = ReadRepeat(xePrayerItem.Element("repeat"), prayer.Frequency.StartDate, strId);
			if (limiter == null)
			{
				prayer.Repeat = false;
			}
			else
			{
				prayer.Repeat = true;
				prayer.Frequency.Limiter = limiter;
			}

			prayer.Notes = ReadParagraphs(xePrayerItem.Element("note"));
			prayer.Answer = ReadParagraphs(xePrayerItem.Element("answer"));

			return prayer;
		}

		/// <summary>
		/// &lt;note/> and &lt;answer/> are converted into a single multi-line string.
		/// </summary>
		private static string ReadParagraphs(XContainer xContainer)
		{
			// Each <p> contributes one line. For example, <p>a</p><p>b</p> gives "a", newline, "b"
			// after Trim. Text that is empty or only whitespace gives null, the same as a missing
			// element.
			if (xContainer == null)
			{
				return null;
			}

			var builder = new StringBuilder();
			EnumerableUtility.ForEach(xContainer.Elements("p"), x => builder.AppendLine(x.Value));

			string result = builder.ToString().Trim();
			if (result.Length == 0)
			{
				return null;
			}
			return result;
		}

		/// <summary>
		/// Return the Repeat representation of the XML element.  Return null if the XElement is null or if an error occurs.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1502:AvoidExcessiveComplexity")]
		private static PrayerFrequencyLimiter ReadRepeat(XElement xeRepeat, DateTime dtStart, string strPrayerItemId)
		{
			if (xeRepeat == null)
			{
				return null;
			}

			// If the type is missing or unrecognised, frequency stays null, and ReadPrayer then
			// sets Repeat to false.
			string strType = AttributeValue(xeRepeat, "type");

			PrayerFrequencyLimiter frequency = null;
			switch (strType)
			{
				case "daily":
					frequency = new PrayerFrequencyDay();
					break;
				case "weekly":
					var frequencyWeek = new PrayerFrequencyWeek();
					// Each weekday is marked by one lowercase letter, with 'h' for Thursday and
					// 'a' for Saturday. For example, "mwf" selects Monday, Wednesday and Friday.
					// The match is case-sensitive, and a missing attribute selects no days.
					string strDays = AttributeValue(xeRepeat, "days");

					frequencyWeek.Sunday = DaysMatch(strDays, 's');
					frequencyWeek.Monday = DaysMatch(strDays, 'm');
					frequencyWeek.Tuesday = DaysMatch(strDays, 't');
					frequencyWeek.Wednesday = DaysMatch(strDays, 'w');
					frequencyWeek.Thursday = DaysMatch(strDays, 'h');
					frequencyWeek.Friday = DaysMatch(strDays, 'f');
					frequencyWeek.Saturday = DaysMatch(strDays, 'a');
					frequency = frequencyWeek;
					break;
				case "monthly":
					var frequencyMonth = new PrayerFrequencyMonth();
					string strUnit = AttributeValue(xeRepeat, "unit");
					switch (strUnit)
					{
						case "day":
							// Unit "day" repeats on the start date's weekday, at the ordinal
							// position that PrayerFrequencyMonth.OrdinalDayInMonthForDate computes
							// for that date.
							frequencyMonth.Option = PrayerFrequencyMonthOption.OrdinalWeekday;
							frequencyMonth.DayOfWeekInMonth = dtStart.DayOfWeek;
							frequencyMonth.OrdinalDayInMonth = PrayerFrequencyMonth.OrdinalDayInMonthForDate(dtStart);
							break;

						case "date":
							// Unit "date" repeats on the start date's day number; a start on the
							// 15th gives DayOfMonth 15.
							frequencyMonth.Option = PrayerFrequencyMonthOption.DayNumber;
							frequencyMonth.DayOfMonth = dtStart.Day;
							break;

						default:
							// An unknown unit still yields a monthly limiter, with Option left at
							// its default.
							Log.Warn("Unknown monthly unit: {0}, id={1}", strUnit, strPrayerItemId);
							break;
					}
					frequency = frequencyMonth;
					break;
				case "yearly":
					frequency = new PrayerFrequencyYear { SpecificDate = dtStart };
					break;
			}

			if (frequency != null)
			{
				// For example, freq="2" sets RecurrenceInterval to 2. A missing or non-numeric
				// value is logged and leaves the interval at its default.
				string strFreq = AttributeValue(xeRepeat, "freq");
				int nFreq;
				if (Int32.TryParse(strFreq, out nFreq))
				{
					frequency.RecurrenceInterval = nFreq;
				}
				else
				{
					Log.Error("Unable to parse frequency: freq={0}, id={1}", strFreq, strPrayerItemId);
				}
			}

			return frequency;
		}

		private static bool DaysMatch(string strDays, char c)
		{
			return strDays != null && strDays.Contains(c);
		}

		private static string ChildValue(XContainer xContainer, string strName)
		{
			XElement xeChild = xContainer.Element(strName);
			if (xeChild != null)
				return xeChild.Value;
			return null;
		}

		private static string ChildAttributeValue(XContainer xe, string strElementName, string strAttributeName)
		{
			// Returns null when either the child element or its attribute is missing.
			XElement xeStart = xe.Element(strElementName);
			XAttribute xa = null;
			if (xeStart != null)
			{
				xa = xeStart.Attribute(strAttributeName);
			}
			if (xa != null)
				return xa.Value;
			return null;
		}

		private static string AttributeValue(XElement xe, string strName)
		{
			XAttribute xa = xe.Attribute(strName);
			if (xa != null)
				return xa.Value;
			return null;
		}

		private static DateTime ParseDate(string strDate)
		{
			DateTime dt;
			// Only the exact yyyy-MM-dd form parses, so a value with a one-digit month fails and
			// becomes today's date.
			bool bOk = DateTime.TryParseExact(strDate, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out dt);

			if (!bOk)
				return DateTime.Today;
			return dt;
		}

		private static readonly Logger Log = LogManager.GetLogger("PrayerListImport");
	}
}
