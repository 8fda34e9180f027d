/*
 * Runs its own DocumentManager, registered only for the reading plan, clippings, sermon and code
 * kinds, over a local-file database in a temporary folder unique to each instance. xUnit builds a
 * new instance for each test, so every test starts with an empty store, and Dispose removes the
 * folder afterwards. Most tests create a document, fill it, save and dispose it, then reopen it by
 * id with TryOpenDocument to check what storage kept. The reading-plan status test instead writes
 * sync items straight through ReadingPlanManager.Save. The static helpers at the end build the
 * readings, clippings and sermon blocks the tests use.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Lorvinix.Documents.Contracts.ReadingPlans;
using Lorvinix.SermonWriterApi.Client.Dtos;
using Sytato.DataTypes;
using Sytato.DataTypes.RichText;
using Sytato.DigitalLibrary.Documents.Clippings;
using Sytato.DigitalLibrary.Documents.Code;
using Sytato.DigitalLibrary.Documents.ReadingPlan;
using Sytato.DigitalLibrary.Documents.Sermon;
using Sytato.RichText;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.Threading;
using Xunit;

namespace Sytato.DigitalLibrary.Documents.Tests
{
	// Reading plans, clippings, sermons and code documents, each stored by its kind's manager and reopened.
	public sealed class UserDocumentKindsTests : IDisposable
	{
		public UserDocumentKindsTests()
		{
			Directory.CreateDirectory(m_folder);
			// The manager is built over the folder created just above.
			m_manager = new DocumentManager(ConnectorProviderFactory.CreateLocalFileDatabaseFactory(m_folder), "user", x => true, new TestResourceManager(),
				new[] { ReadingPlanDocument.DocumentKind, ClippingsDocument.DocumentKind, SermonDocument.DocumentKind, CodeDocument.DocumentKind }, null);
		}

		public void Dispose()
		{
			// The manager is disposed first so the database files are no longer in use when
			// Directory.Delete removes the folder recursively.
			m_manager.Dispose();
			Directory.Delete(m_folder, true);
		}

		// A plan's sessions are saved with its schedule and read progress; reopened, each date has its reading and read flag
		// (the resource is not installed, so the readings keep its id).
		[Fact]
		public void ReadingPlanKeepsSessionsAndReadProgress()
		{
			var plan = (ReadingPlanDocument) m_manager.CreateNewDocument(ReadingPlanDocument.DocumentKind);
			DateTime[] dates = { new DateTime(2024, 3, 4), new DateTime(2024, 3, 5), new DateTime(2024, 3, 6) };
			// Three sessions on consecutive dates; session n has one reading of bible.1.(n+1)
			// titled "Day n+1", so n = 1 gives bible.1.2 and "Day 2", which the test checks later.
			for (int n = 0; n < dates.Length; n++)
				plan.AddSession(dates[n], Readings("bible.1." + (n + 1)), "Day " + (n + 1));
			plan.BumpScheduleId();
			// Only the first and third sessions are marked read, so the reopened flags read true,
			// false, true in date order.
			plan.GetSession(dates[0]).IsRead = true;
			plan.GetSession(dates[2]).IsRead = true;
			plan.Save();
			string documentId = plan.Info.DocumentId;
			plan.Dispose();

			using (var reopened = m_manager.TryOpenDocument<ReadingPlanDocument>(documentId))
			{
				// The returned dates are sorted before comparison, so the test does not depend on
				// the order GetDatesWithReadings gives.
				Assert.Equal(dates, reopened.GetDatesWithReadings().OrderBy(x => x));
				Assert.Equal(new[] { true, false, true }, dates.Select(x => reopened.GetSession(x).IsRead));
				Reading second = reopened.GetSession(dates[1]);
				Assert.Equal("Day 2", second.SessionTitle);
				// References is a collection of groups; this session has one group holding one
				// reference, cast to read its resource id and saved reference.
				var reference = (DataTypeResourceReference) second.References.Single().Single();
				Assert.Equal(new[] { "LLS:BIBLE", "bible.1.2" }, new[] { reference.ResourceId, reference.Reference.SaveToString() });
			}
		}

		// A synced status marks the readings read by their indexes in date order ("a-b" a run of them): runs past the end are
		// cut to the readings there are, a reversed run marks none.
		[Theory]
		[InlineData("0,2", new[] { true, false, true })]
		[InlineData("1-5", new[] { false, true, true })]
		[InlineData("2-1", new[] { false, false, false })]
		public void ReadingPlanStatusMarksReadSessions(string readSessions, bool[] expected)
		{
			string documentId;
			using (Document document = m_manager.CreateNewDocument(ReadingPlanDocument.DocumentKind))
				documentId = document.Info.DocumentId;
			// The status item's Id is this schedule id in N format (32 hex digits, no hyphens),
			// the same schedule saved with the plan. For "1-5", the three sessions have indexes 0
			// to 2, so the run is cut to indexes 1 and 2.
			Guid scheduleId = Guid.NewGuid();
			((ReadingPlanManager) m_manager.GetDocumentKindManager(ReadingPlanDocument.DocumentKind)).Save(documentId, new ReadingPlanSyncItem
			{
				Id = documentId, Title = "Plan", ModifiedDate = DateTimeOffset.Now,
				Schedule = new ReadingPlanSchedule { ScheduleId = scheduleId, Sessions = Enumerable.Range(1, 3).Select(n => new ReadingPlanSession { Date = new DateTime(2024, 3, n),
					Readings = ListUtility.CreateReadOnlyCollection(ListUtility.CreateReadOnlyCollection(new ReadingPlanSessionReading { ResourceId = "LLS:BIBLE", Reference = "bible.1." + n })) }).ToReadOnlyCollection() },
			}, new ReadingPlanStatusSyncItem { Id = scheduleId.ToString("N"), ModifiedDate = DateTimeOffset.Now, ReadSessions = readSessions }, null);

			// Flags are read in date order, the order the status indexes count in.
			using (var plan = m_manager.TryOpenDocument<ReadingPlanDocument>(documentId))
				Assert.Equal(expected, plan.GetDatesWithReadings().OrderBy(x => x).Select(x => plan.GetSession(x).IsRead));
		}

		// Clippings keep their order (moved, one deleted) and the document's references are those of their titles and tags.
		[Fact]
		public void ClippingsKeepOrderAndReferences()
		{
			var document = (ClippingsDocument) m_manager.CreateNewDocument(ClippingsDocument.DocumentKind);
			document.AddClipping(NewClipping("In the beginning", "bible.1.1.1", null));
			document.AddClipping(NewClipping("Love", null, "John 3:16"));
			document.AddClipping(NewClipping("Light", null, null));
			// After these calls the order is Light, In the beginning, Love. After the first save,
			// deleting index 1 removes In the beginning, which leaves Light then Love.
			document.MoveClippingToIndex(2, 0);
			document.Save();
			document.DeleteClipping(document.Clippings[1]);
			document.Save();
			string documentId = document.Info.DocumentId;
			document.Dispose();

			using (var reopened = m_manager.TryOpenDocument<ClippingsDocument>(documentId))
			{
				Assert.Equal(new[] { "Light", "Love" }, reopened.Clippings.Select(x => PlainText(x.Content)));
				Assert.Equal(new[] { "LLS:1", "LLS:1" }, reopened.Clippings.Select(x => x.ResourceId));
				// The title reference belonged to the deleted clipping, so the single reference
				// left is expected to come from the Love clipping's tag.
				Assert.Equal(new[] { "bible.64.3.16" }, reopened.References.Select(x => x.SaveToString()));
			}
		}

		// A sermon's content (its information and blocks) is stored by the sermon manager and read back; a later change of
		// the date alone is stored too.
		[Fact]
		public void SermonKeepsItsBlocks()
		{
			var sermon = (SermonDocument) m_manager.CreateNewDocument(SermonDocument.DocumentKind);
			sermon.Title = "Grace";
			sermon.SetContent(new SermonContentDto
			{
				Info = new SermonInfoDto { Series = "Romans", Date = "2024-03-05" },
				Blocks = new[] { TextBlock("a", "Saved by grace"), TextBlock("b", "Through faith") }.ToReadOnlyCollection(),
			});
			sermon.Save();
			string documentId = sermon.Info.DocumentId;
			sermon.Dispose();

			using (var reopened = m_manager.TryOpenDocument<SermonDocument>(documentId))
			{
				SermonContentDto content = reopened.GetContent();
				Assert.Equal("Grace", reopened.Title);
				Assert.Equal("Romans", content.Info.Series);
				// Each block holds exactly one content item, so Single takes its text; a block
				// with more items would make Single throw.
				Assert.Equal(new[] { "Saved by grace", "Through faith" }, content.Blocks.Select(x => x.Content.Single().Text));
				content.Info.Date = "2024-03-12";
				reopened.SetContent(content);
				reopened.Save();
			}
			using (var reopened = m_manager.TryOpenDocument<SermonDocument>(documentId))
				Assert.Equal("2024-03-12", reopened.GetContent().Info.Date);
		}

		// A code document's script is stored (line breaks kept) under its title.
		[Fact]
		public void CodeDocumentStoresItsScript()
		{
			var code = (CodeDocument) m_manager.CreateNewDocument(CodeDocument.DocumentKind);
			code.Title = "Counts";
			// The script contains a CRLF pair and the comparison is exact, so any newline change
			// in storage makes the test fail.
			code.SetCode("var n = 1;\r\nPrint(n);");
			code.Save();
			string documentId = code.Info.DocumentId;
			code.Dispose();

			using (var reopened = m_manager.TryOpenDocument<CodeDocument>(documentId))
			{
				Assert.Equal("var n = 1;\r\nPrint(n);", reopened.Code);
				// The title is read from the manager's document info rather than the open
				// document, which shows it was stored there too.
				Assert.Equal("Counts", m_manager.GetDocumentInfo(documentId).Title);
			}
		}

		/// <summary>
		/// Builds the nested shape that session readings take: one group holding one reference, in
		/// LLS:BIBLE, to the given reference.
		/// </summary>
		static ReadOnlyCollection<ReadOnlyCollection<ResourceReference>> Readings(string reference)
		{
			return ListUtility.CreateReadOnlyCollection(ListUtility.CreateReadOnlyCollection<ResourceReference>(
				new DataTypeResourceReference("LLS:BIBLE", DataTypeManager.Instance.LoadReference(reference))));
		}

		/// <summary>
		/// The title is the text followed, when titleReference is given, by a reference element.
		/// The content is the same text as a single run, and the tags are the one tag or null.
		/// Every clipping has resource id LLS:1.
		/// </summary>
		static Clipping NewClipping(string text, string titleReference, string tag)
		{
			var title = new List<RichTextElement> { new RichTextRun { Text = text } };
			if (titleReference != null)
				title.Add(new RichTextReference { Reference = DataTypeManager.Instance.LoadReference(titleReference) });
			return new Clipping("LLS:1", title.AsReadOnly(), new DateTime(2024, 3, 4), "1", null,
				ListUtility.CreateReadOnlyCollection<RichTextElement>(new RichTextRun { Text = text }), null,
				tag == null ? null : ListUtility.CreateReadOnlyCollection(tag), 0, Guid.NewGuid(), 0);
		}

		/// <summary>
		/// Only the text of runs is joined, and any other element adds nothing, so content with a
		/// reference still yields just its plain text.
		/// </summary>
		static string PlainText(IEnumerable<RichTextElement> elements) => string.Concat(elements.OfType<RichTextRun>().Select(x => x.Text));

		/// <summary>
		/// Builds a text block with the given id and one content item carrying the text.
		/// </summary>
		static SermonBlockDto TextBlock(string id, string text) => new SermonBlockDto
		{
			Id = id, Kind = "text", Content = ListUtility.CreateReadOnlyCollection(new SermonBlockContentItemDto { Text = text }),
		};

		/// <summary>
		/// A fresh GUID in N format keeps each instance's folder distinct under the temp directory.
		/// </summary>
		readonly string m_folder = Path.Combine(Path.GetTempPath(), "d020k-" + Guid.NewGuid().ToString("N"));
		readonly DocumentManager m_manager;
	}
}
