using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Sytato.DataTypes;
using Sytato.DataTypes.Specific;
using Sytato.DigitalLibrary.Documents.Interlinear;
using Sytato.DigitalLibrary.Interlinear;
using Sytato.DigitalLibrary.Resources.InterlinearDatabase;
using Sytato.Utility.Data;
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
			string folder = m_folder + "-i";
			Directory.CreateDirectory(folder);
			try
			{
				using (var manager = new DocumentManager(ConnectorProviderFactory.CreateLocalFileDatabaseFactory(folder), "user", x => true, new NoResourceManager(), new[] { InterlinearDocument.DocumentKind }, null))
					KeepsLinesValuesStatusAndPreferences(manager);
			}
			finally
			{
				Directory.Delete(folder, true);
			}
		}

		static void KeepsLinesValuesStatusAndPreferences(DocumentManager manager)
		{
			WordNumberReference word = InterlinearDatabaseUtility.LoadWordNumberReference(CommonDataTypes.WordNumber.Name + ".LEB/12");
			string documentId;
			using (var document = (InterlinearDocument) manager.CreateNewDocument(InterlinearDocument.DocumentKind))
			{
				documentId = document.Info.DocumentId;
				document.CreateLine("Gloss", InterlinearLineKind.Text, "en", null, null, null, null, null, null, null, null, null, "Surface",
					2, InterlinearCompleteOccurrenceKind.AtLeast, null);
				int lineId = Assert.Single(document.GetLineInfos()).DocumentLineId;
				document.CreateSegmentData(word, lineId, "beginning", "beginning");
				document.SetFragmentStatus(word, InterlinearStatus.InProgress);
				document.SetShowSuggestionsPanePreference(true);
			}

			using (var document = manager.TryOpenDocument<InterlinearDocument>(documentId))
			{
				InterlinearDocumentLineInfo line = Assert.Single(document.GetLineInfos());
				Assert.Equal("Gloss", line.Name);
				Assert.Equal(InterlinearCompleteOccurrenceKind.AtLeast, line.CompletionInfo.OccurrenceInfo.Kind);
				var datas = document.GetSegmentDatas(new[] { word }.ToList().AsReadOnly(), new[] { line }.ToList().AsReadOnly(), WorkState.None);
				Assert.Equal("beginning", Assert.Single(datas[word]).Value);
				Assert.Equal(InterlinearStatus.InProgress, document.GetFragmentStatus(word));
				Assert.True(document.GetPreferences().ShowSuggestionsPane);
				Assert.True(document.AnyOccur(new[] { word }.ToList().AsReadOnly(), lineId: line.DocumentLineId, count: 1, kind: InterlinearCompleteOccurrenceKind.AtLeast));
			}
		}

	}
}
