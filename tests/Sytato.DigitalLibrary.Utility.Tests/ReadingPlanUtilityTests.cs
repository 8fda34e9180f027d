/*
 * Checks reading plans stored in a local-file document database under a temporary folder.
 * CreatePlan makes a plan document and saves settings naming its resource through
 * ReadingPlanManager; a test then opens the document, lays readings on dates with
 * ReadingPlanUtility or PrebuiltReadingPlanUtility, and saves. Next reads the stored plans back
 * through GetFirstUnreadOrTodaysReferences, so changes count only after Save. OneUnitSessionsBlock
 * supplies sessions whose readings are predictable chapters.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Lorvinix.Documents.Contracts.ReadingPlans;
using Sytato.DataTypes;
using Sytato.DigitalLibrary.Documents.Tests;
using Sytato.DigitalLibrary.Documents;
using Sytato.DigitalLibrary.Documents.ReadingPlan;
using Sytato.DigitalLibrary.Utility.ReadingPlan;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.Threading;
using Xunit;

namespace Sytato.DigitalLibrary.Utility.Tests
{
	// Reading plans on a stored plan document: a block's sessions laid on the plan's dates, then the reading to do now.
	public sealed class ReadingPlanUtilityTests : IDisposable
	{
		public ReadingPlanUtilityTests()
		{
			// The folder must exist before the file database factory is given it.
			Directory.CreateDirectory(m_folder);
			// The manager is opened for the reading-plan document kind only.
			m_manager = new DocumentManager(ConnectorProviderFactory.CreateLocalFileDatabaseFactory(m_folder), "user", x => true, new TestResourceManager(),
				new[] { ReadingPlanDocument.DocumentKind }, null);
		}

		public void Dispose()
		{
			// The manager is disposed first, so its files are closed before the folder is deleted.
			m_manager.Dispose();
			Directory.Delete(m_folder, true);
		}

		// Three sessions from Friday 1 March on weekdays only fall on 1, 4 and 5 March; the first unread past reading is
		// the one to do, and once it is read the next one.
		[Fact]
		public void SessionsFallOnPlanDatesAndTheFirstUnreadIsNext()
		{
			// The plan's settings name LLS:BIBLE, the same resource the sessions below refer to.
			DocumentInfo info = CreatePlan("LLS:BIBLE");
			var block = new OneUnitSessionsBlock(3);
			// Three units into three sessions gives one unit each, read as Genesis chapters 1, 2
			// and 3.
			block.DivideIntoSessions(3, WorkState.None);
			// The analyzed resource wraps the divided block for the whole of the resource.
			var analyzed = new AnalyzedResource("LLS:BIBLE", ParallelRange.AllPassages, ListUtility.CreateReadOnlyCollection<OrganizedBlock>(block));

			using (var plan = m_manager.TryOpenDocument<ReadingPlanDocument>(info.DocumentId))
			{
				// Only weekdays are allowed. From Friday 1 March, the second session skips
				// Saturday 2 and Sunday 3 to land on Monday 4, and the third lands on Tuesday 5.
				ReadingPlanUtility.StoreAndDistributeReadings(analyzed, plan, new DateTime(2024, 3, 1), new DateTime(2024, 3, 31),
					x => x.DayOfWeek != DayOfWeek.Saturday && x.DayOfWeek != DayOfWeek.Sunday);
				Assert.Equal(new[] { 1, 4, 5 }, plan.GetDatesWithReadings().OrderBy(x => x).Select(x => x.Day));
				// Saving is needed so that Next, which reads the stored document, sees the
				// readings.
				plan.Save();
			}
			// Nothing is read yet and 1 March is past, so the first unread reading, Genesis 1, is
			// the one to do.
			Assert.Equal(new[] { "bible.1.1" }, Next(info));

			using (var plan = m_manager.TryOpenDocument<ReadingPlanDocument>(info.DocumentId))
			{
				// Marking 1 March read moves the next reading on to the 4 March session, Genesis
				// 2.
				plan.GetSession(new DateTime(2024, 3, 1)).IsRead = true;
				plan.Save();
			}
			Assert.Equal(new[] { "bible.1.2" }, Next(info));
		}

		// A template's sessions go on the plan's dates in order (the weekend skipped), titled and read in the given Bible.
		[Fact]
		public void APrebuiltTemplateFillsThePlanDates()
		{
			// The plan names LLS:A, and the template's readings are expected to carry that id.
			DocumentInfo info = CreatePlan("LLS:A");
			// The two sessions each hold one reading string; the second is a range of verses 6–8.
			var template = new ReadingPlanTemplate
			{
				Title = "Two days",
				Sessions = new[] { new ReadingPlanTemplateSession { Title = "Light", Readings = ListUtility.CreateReadOnlyCollection("bible.1.1.3") },
					new ReadingPlanTemplateSession { Title = "Sky", Readings = ListUtility.CreateReadOnlyCollection("bible.1.1.6-1.1.8") } }.ToReadOnlyCollection(),
			};

			using (var plan = m_manager.TryOpenDocument<ReadingPlanDocument>(info.DocumentId))
			{
				// The second session is placed by the same weekday rule, moving from the weekend
				// to Monday 4 March.
				PrebuiltReadingPlanUtility.AddPrebuiltReadings(template, plan, new TextBible("LLS:A", "v1"), CommonDataTypes.Bible, new DateTime(2024, 3, 1),
					x => x.DayOfWeek != DayOfWeek.Saturday && x.DayOfWeek != DayOfWeek.Sunday);
				// Readings are fetched in date order so the assertion can compare them position by
				// position.
				Reading[] readings = plan.GetDatesWithReadings().OrderBy(x => x).Select(plan.GetSession).ToArray();
				// Each line is the day, the session title, and each reference as resource id plus
				// saved reference, which shows that the title and the given Bible both reached the
				// plan.
				Assert.Equal(new[] { "1 Light LLS:A bible.1.1.3", "4 Sky LLS:A bible.1.1.6-1.1.8" }, readings.Select(x => x.Date.Day + " " + x.SessionTitle + " " +
					string.Join(",", x.References.SelectMany(y => y).Cast<DataTypeResourceReference>().Select(y => y.ResourceId + " " + y.Reference.SaveToString()))));
			}
		}

		[Fact]
		public void APlanWithoutAResourceIsRefused()
		{
			// Settings with no resource id make StoreAndDistributeReadings throw, even though the
			// analyzed resource has no blocks to lay out.
			DocumentInfo info = CreatePlan(null);
			var analyzed = new AnalyzedResource("LLS:BIBLE", ParallelRange.AllPassages, ListUtility.CreateReadOnlyCollection<OrganizedBlock>());
			using (var plan = m_manager.TryOpenDocument<ReadingPlanDocument>(info.DocumentId))
				Assert.Throws<ArgumentNullException>(() => ReadingPlanUtility.StoreAndDistributeReadings(analyzed, plan, DateTime.Today, DateTime.Today, x => true));
		}

		// A new plan whose stored settings name the resource (as the plan's settings are synced).
		DocumentInfo CreatePlan(string resourceId)
		{
			DocumentInfo info;
			// The document is created and disposed only to obtain its id; the settings are then
			// saved through the kind manager under that id.
			using (Document document = m_manager.CreateNewDocument(ReadingPlanDocument.DocumentKind))
				info = document.Info;
			((ReadingPlanManager) m_manager.GetDocumentKindManager(ReadingPlanDocument.DocumentKind)).Save(info.DocumentId, new ReadingPlanSyncItem
			{
				Id = info.DocumentId, Title = "Plan", ModifiedDate = DateTimeOffset.Now,
				Settings = new ReadingPlanSettings { ResourceId = resourceId, StartDate = new DateTime(2024, 3, 1), Frequency = new ReadingPlanFrequency(), Timeframe = new ReadingPlanTimeframe() },
			}, null, null);
			// The plan is returned unopened; each test opens it itself.
			return info;
		}

		static string[] Next(DocumentInfo info)
		{
			// The query runs across the one plan given and returns its references as saved strings
			// for comparison.
			return ReadingPlanUtility.GetFirstUnreadOrTodaysReferences(new[] { info }, WorkState.None).Select(x => x.SaveToString()).ToArray();
		}

		// Units of equal weight, each starting a section; a session's reading is Genesis' chapter of its first unit.
		sealed class OneUnitSessionsBlock : OrganizedBlock
		{
			/// <summary>
			/// Each unit starts a section of priority 1, so dividing into as many sessions as units
			/// puts one unit in each.
			/// </summary>
			public OneUnitSessionsBlock(int count)
			{
				var units = new List<Unit>();
				for (int n = 0; n < count; n++)
				{
					var unit = new Unit(n);
					unit.AddSection(new Section { FirstUnit = unit, Priority = 1 });
					units.Add(unit);
				}
				m_units = units.AsReadOnly();
			}

			public override ReadOnlyCollection<Unit> Units { get { return m_units; } }

			/// <summary>
			/// A session's chapter is its first unit's index plus one, so units 0, 1 and 2 map to
			/// bible.1.1, bible.1.2 and bible.1.3.
			/// </summary>
			protected override ReadOnlyCollection<ReadOnlyCollection<ResourceReference>> GenerateUniqueSessionReferenceRanges(IList<Section> sections, IWorkState workState)
			{
				return sections.Select(x => ListUtility.CreateReadOnlyCollection<ResourceReference>(
					new DataTypeResourceReference("LLS:BIBLE", DataTypeManager.Instance.LoadReference("bible.1." + (x.FirstUnit.Index + 1))))).ToList().AsReadOnly();
			}

			readonly ReadOnlyCollection<Unit> m_units;
		}


		/// <summary>
		/// A fresh folder name per instance keeps each test's database apart.
		/// </summary>
		readonly string m_folder = Path.Combine(Path.GetTempPath(), "d025rp-" + Guid.NewGuid().ToString("N"));
		readonly DocumentManager m_manager;
	}
}
