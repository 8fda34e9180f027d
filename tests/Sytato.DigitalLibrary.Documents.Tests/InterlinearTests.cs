/*
 * Tests interlinear documents stored in local file databases. The first test writes a line, a
 * word's value, a status and a preference, then reopens the document in the same manager and reads
 * them back. The second test creates a document in one manager, syncs it through an in-process
 * service host to a second manager with its own folder, and then syncs its deletion. The two syncs
 * run in a fixed order: first the sending manager, then the receiving one. Each test works in
 * folders named from m_folder with a suffix and deletes them in a finally block.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Lorvinix.Sync.Client;
using Lorvinix.UserEvents.Client;
using Lorvinix.UserEvents.Manager;
using ServiceStandIns;
using Sytato.DataTypes;
using Sytato.DataTypes.Specific;
using Sytato.DigitalLibrary.Documents.Interlinear;
using Sytato.DigitalLibrary.Interlinear;
using Sytato.DigitalLibrary.Resources.InterlinearDatabase;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.Net;
using Sytato.Utility.Threading;
using Xunit;

namespace Sytato.DigitalLibrary.Documents.Tests
{
	public sealed partial class DocumentsTests
	{
		// An interlinear document made through the document manager: a gloss line, a value on a word, a fragment's status
		// and the preferences, read back through a reopened document.
		[Fact]
		public void InterlinearDocumentKeepsLinesValuesStatusAndPreferences()
		{
			// A suffixed folder gives this manager a database of its own, apart from the one the
			// class's m_manager uses.
			string folder = m_folder + "-i";
			Directory.CreateDirectory(folder);
			try
			{
				// This manager is limited to the interlinear document kind and is disposed before
				// the folder is deleted.
				using (var manager = new DocumentManager(ConnectorProviderFactory.CreateLocalFileDatabaseFactory(folder), "user", x => true, new TestResourceManager(), new[] { InterlinearDocument.DocumentKind }, null))
				{
					// The same word reference is the key for the segment data, the fragment status
					// and the occurrence check below.
					WordNumberReference word = InterlinearDatabaseUtility.LoadWordNumberReference(CommonDataTypes.WordNumber.Name + ".LEB/12");
					string documentId;
					using (var document = (InterlinearDocument) manager.CreateNewDocument(InterlinearDocument.DocumentKind))
					{
						documentId = document.Info.DocumentId;
						// The completion rule is a count of 2 with kind AtLeast; after reopening
						// only the kind is compared.
						document.CreateLine("Gloss", InterlinearLineKind.Text, "en", null, null, null, null, null, null, null, null, null, "Surface",
							2, InterlinearCompleteOccurrenceKind.AtLeast, null);
						// The line's id is assigned on creation and must be read back before
						// segment data can be attached to it.
						int lineId = Assert.Single(document.GetLineInfos()).DocumentLineId;
						document.CreateSegmentData(word, lineId, "beginning", "beginning");
						document.SetFragmentStatus(word, InterlinearStatus.InProgress);
						document.SetShowSuggestionsPanePreference(true);
					}

					// The first document was disposed at the end of its using block, so these
					// reads come from what was stored.
					using (var document = manager.TryOpenDocument<InterlinearDocument>(documentId))
					{
						InterlinearDocumentLineInfo line = Assert.Single(document.GetLineInfos());
						Assert.Equal("Gloss", line.Name);
						Assert.Equal(InterlinearCompleteOccurrenceKind.AtLeast, line.CompletionInfo.OccurrenceInfo.Kind);
						// The result is keyed by word reference, and each entry holds that word's
						// values on the requested lines.
						var datas = document.GetSegmentDatas(new[] { word }.ToList().AsReadOnly(), new[] { line }.ToList().AsReadOnly(), WorkState.None);
						Assert.Equal("beginning", Assert.Single(datas[word]).Value);
						Assert.Equal(InterlinearStatus.InProgress, document.GetFragmentStatus(word));
						Assert.True(document.GetPreferences().ShowSuggestionsPane);
						// The word has one value on this line, so a rule of at least 1 occurrence
						// holds.
						Assert.True(document.AnyOccur(new[] { word }.ToList().AsReadOnly(), lineId: line.DocumentLineId, count: 1, kind: InterlinearCompleteOccurrenceKind.AtLeast));
					}
				}
			}
			finally
			{
				Directory.Delete(folder, true);
			}
		}

		// An interlinear document (its heading, a line with its completion rule and a word's value), and then its deletion, reach
		// another computer through the manager's sync client and the service stand-in (the address of App.config). Its resource is written where
		// SetResource keeps it: the test opens no interlinear resource.
		[Fact]
		public void InterlinearDocumentSyncsToAnotherComputer()
		{
			// Each folder stands for one computer's local storage.
			string folderA = m_folder + "-ia", folderB = m_folder + "-ib";
			Directory.CreateDirectory(folderA);
			Directory.CreateDirectory(folderB);
			WordNumberReference word = InterlinearDatabaseUtility.LoadWordNumberReference(CommonDataTypes.WordNumber.Name + ".LEB/12");
			try
			{
				// One host serves both handlers; the user event manager built from its userevents
				// registration is passed to every sync, from either manager.
				using (var host = new ServiceHost(5020))
				using (var a = new DocumentManager(ConnectorProviderFactory.CreateLocalFileDatabaseFactory(folderA), "user", x => true, new TestResourceManager(), new[] { InterlinearDocument.DocumentKind }, null))
				using (var b = new DocumentManager(ConnectorProviderFactory.CreateLocalFileDatabaseFactory(folderB), "user", x => true, new TestResourceManager(), new[] { InterlinearDocument.DocumentKind }, null))
				{
					host.Register("interlinear", new InterlinearDocumentsHandler());
					var userEvents = new UserEventManager(new UserEventServiceClient(host.Register("userevents", new UserEventsHandler()), new UserEventServiceClientSettings(), "user"));
					string documentId;
					using (var document = (InterlinearDocument) a.CreateNewDocument(InterlinearDocument.DocumentKind))
					{
						document.Title = "John 1";
						// The document is saved with its title before its id is taken, so the
						// title is part of what is synced.
						document.Save();
						documentId = document.Info.DocumentId;
						document.SetReferenceRanges(new[] { DataTypeUtility.TryLoadReference("bible.64.1") }.ToList().AsReadOnly());
						document.SetIsStarted();
						document.CreateLine("Gloss", InterlinearLineKind.Text, "en", null, null, null, null, null, null, null, null, null, "Surface",
							3, InterlinearCompleteOccurrenceKind.AtMost, null);
						document.CreateSegmentData(word, Assert.Single(document.GetLineInfos()).DocumentLineId, "beginning", "beginning");
					}
					// The update has no where clause, so it sets ResourceId on every row of A's
					// Documents table; the only row there is the document just created.
					using (var connector = ConnectorProviderFactory.CreateLocalFileDatabaseFactory(folderA).GetProviderForPath(Path.Combine("Interlinear", "Interlinear.db"), Utility.SQLite.SQLiteUtility.CreateDefaultConnection, c => true, c => { }).CreateConnector())
					using (connector.OpenConnection())
						connector.ExecuteNonQuery("update Documents set ResourceId = @ResourceId;", "ResourceId", "LLS:LEB");

					// A syncs first to send the document, and B syncs afterwards to receive it; in
					// the other order B would find nothing.
					SyncInterlinear(a, userEvents);
					SyncInterlinear(b, userEvents);

					using (var received = b.TryOpenDocument<InterlinearDocument>(documentId))
					{
						Assert.Equal("John 1", received.Title);
						InterlinearDocumentLineInfo line = Assert.Single(received.GetLineInfos());
						Assert.Equal("Gloss", line.Name);
						Assert.Equal(InterlinearCompleteOccurrenceKind.AtMost, line.CompletionInfo.OccurrenceInfo.Kind);
						// The count of 3 set on A is checked here as well as the AtMost kind.
						Assert.Equal(3, line.CompletionInfo.OccurrenceInfo.Count);
						var datas = received.GetSegmentDatas(new[] { word }.ToList().AsReadOnly(), new[] { line }.ToList().AsReadOnly(), WorkState.None);
						Assert.Equal("beginning", Assert.Single(datas[word]).Value);
					}

					// Deleted on the first computer, it goes from the second too.
					a.DeleteDocument(a.GetDocumentInfo(documentId));
					// The same order applies to the deletion: A sends it, then B receives it,
					// after which B has no info for the id.
					SyncInterlinear(a, userEvents);
					SyncInterlinear(b, userEvents);
					Assert.Null(b.GetDocumentInfo(documentId));
				}
			}
			finally
			{
				// The folders are deleted only after the using blocks have disposed both managers
				// and the host.
				Directory.Delete(folderA, true);
				Directory.Delete(folderB, true);
			}
		}

		static void SyncInterlinear(DocumentManager manager, UserEventManager userEvents)
		{
			// Each sync client that the interlinear kind manager creates is run to completion by
			// blocking on Result, and every one must report Success.
			foreach (ISyncClient client in manager.GetDocumentKindManager(InterlinearDocument.DocumentKind).CreateSyncV3Clients(new WebServiceRequestSettings(), userEvents, null))
				Assert.Equal(SyncResult.Success, client.SyncAsync(SyncPurpose.Normal, WorkState.None).Result);
		}
	}
}
