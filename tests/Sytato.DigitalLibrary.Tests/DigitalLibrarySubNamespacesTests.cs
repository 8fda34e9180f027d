/*
 * Exercises the sub-namespace jobs one at a time. Each test builds its own objects, and a test
 * that needs storage makes a fresh temporary folder that its finally block deletes, so no test
 * leans on another's state. The web-service tests register a handler on a ServiceHost and give the
 * returned address to the client under test. They then check both a successful answer and how a
 * rejected request comes back as an error value rather than an exception. NotesLibrary, at the
 * end, gives the notes manager a digital-library service with fixed answers.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Sytato.DataTypes;
using Sytato.DigitalLibrary.Atlas;
using Sytato.DigitalLibrary.Bookstore.Service;
using Sytato.DigitalLibrary.Export;
using Sytato.DigitalLibrary.GuideTransactions;
using Sytato.DigitalLibrary.UserInputData;
using Sytato.DigitalLibrary.LibApi.Service;
using Sytato.DigitalLibrary.NotesTool;
using Sytato.DigitalLibrary.ReferenceWordCounts;
using Sytato.DigitalLibrary.ResourceAudit;
using Sytato.DigitalLibrary.ResourceTracking.OffsetMapping;
using Sytato.RichText;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.Net;
using Sytato.Utility.Threading;
using Facility.Core;
using Torbevex.NotesApi.ClientData;
using Torbevex.NotesApi.Core;
using Torbevex.NotesApi.v1;
using ServiceStandIns;
using Xunit;

namespace Sytato.DigitalLibrary.Tests
{
	/// <summary>
	/// Jobs of the 018 sub-namespaces Atlas, Bookstore, Export, GuideTransactions, LibApi, NotesTool, ReferenceWordCounts, ResourceTracking, ResourceAudit and UserInputData.
	/// </summary>
	public sealed class DigitalLibrarySubNamespacesTests
	{
		/// <summary>
		/// Traces one point through geo, pixel and tile space and back, so a change to the zoom or
		/// tile-size arithmetic shows up as a round-trip mismatch.
		/// </summary>
		[Fact]
		public void AtlasGeoToPixelToTileAndBack()
		{
			// Web Mercator at zoom 1 with 256-pixel tiles: the map is 512 pixels square and (0°, 0°) is its centre.
			var pixel = new GeoCoordinate(0, 0).ToPixelCoordinate(1, 256);
			Assert.Equal(256, pixel.X);
			Assert.Equal(256, pixel.Y);

			// With 256-pixel tiles, pixel (256, 256) falls at the start of the second tile on each
			// axis: 256 / 256 = 1.
			var tile = pixel.ToTileCoordinate(256);
			Assert.Equal(1, tile.X);
			Assert.Equal(1, tile.Y);

			// x = 128 on the 512-pixel map is a quarter of the way across, so longitude = 128 /
			// 512 * 360 - 180 = -90; the latitude comes from the inverse Mercator formula, so only
			// four decimals are compared.
			var geo = new MapPixelCoordinate(128, 128).ToGeoCoordinate(1, 256);
			Assert.Equal(-90, geo.Longitude, 6);
			Assert.Equal(66.51326, geo.Latitude, 4);
			// Converting the computed coordinate forward again must land on the same whole pixel,
			// showing the two directions are inverses up to rounding.
			var back = geo.ToPixelCoordinate(1, 256);
			Assert.Equal(128, back.X);
			Assert.Equal(128, back.Y);

			// Latitudes past the Mercator limit are clipped to the map's edge.
			Assert.Equal(0, new GeoCoordinate(89.9, 0).ToPixelCoordinate(1, 256).Y);
		}

		[Fact]
		public void AtlasBoundingBoxOfCoordinates()
		{
			// The box takes the largest latitude and smallest longitude as its top-left corner and
			// the smallest latitude and largest longitude as its bottom-right, whichever input
			// points those values come from.
			var box = MapCoordinateUtility.CreateBoundingBoxFromGeoCoordinates(new[] { new GeoCoordinate(31.7, 35.2), new GeoCoordinate(33.5, 36.3), new GeoCoordinate(30.0, 34.8) }.ToList().AsReadOnly());
			Assert.Equal(33.5, box.TopLeft.Latitude);
			Assert.Equal(34.8, box.TopLeft.Longitude);
			Assert.Equal(30.0, box.BottomRight.Latitude);
			Assert.Equal(36.3, box.BottomRight.Longitude);

			// An empty list has no extremes to take, and the utility answers with
			// ArgumentOutOfRangeException rather than a degenerate box.
			Assert.Throws<ArgumentOutOfRangeException>(() => MapCoordinateUtility.CreateBoundingBoxFromGeoCoordinates(new GeoCoordinate[0].ToList().AsReadOnly()));
		}

		[Fact]
		public void ResourceTrackingMapsHostOffsetsToGuestOffsets()
		{
			// The pairs are (host offset, guest offset): host 0 maps to guest 0, and host 10 maps
			// to guest 5.
			var mapper = new StandardToStandardResourceOffsetMapper(new[] { Tuple.Create(0, 0), Tuple.Create(10, 5) }.ToList().AsReadOnly());

			// The first pair at or beyond the host offset gives the guest offset; past the last pair, the last one.
			Assert.Equal(Tuple.Create(0, 5), mapper.MapSection(Tuple.Create(0, 7)));
			// Traced: start 25 lies past the last pair, so it takes guest 5; an end of
			// int.MaxValue comes back unchanged as int.MaxValue.
			Assert.Equal(Tuple.Create(5, int.MaxValue), mapper.MapSection(Tuple.Create(25, int.MaxValue)));
		}

		[Fact]
		public void ResourceAuditLogWritesOneLinePerEvent()
		{
			string folder = Path.Combine(Path.GetTempPath(), "dl-audit-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			try
			{
				// The log file name is built from the id passed here, as the
				// ResourceAuditLog.42.txt read below shows.
				using (var logger = ResourceAuditLogger.Create(folder, "42"))
				{
					Assert.True(logger.WasNewLogFile);
					logger.Log("LLS:1", ResourceAuditEvent.AddedResourceFile);
					// The delegate form takes a batch of (resource, event) pairs; its single pair
					// becomes the second line of the file.
					logger.Log(() => new[] { ("LLS:2", ResourceAuditEvent.RemovedResourceFile) });

					// Only SettingInitialState may be logged without a resource.
					Assert.Throws<ArgumentException>(() => logger.Log(ResourceAuditEvent.RemovedHidden));
					logger.Log(ResourceAuditEvent.SettingInitialState);
				}

				// Three lines: two resource events plus SettingInitialState. The rejected
				// RemovedHidden call wrote nothing.
				var lines = File.ReadAllLines(Path.Combine(folder, "ResourceAuditLog.42.txt"));
				Assert.Equal(3, lines.Length);
				Assert.Contains("LLS:1", lines[0]);
				Assert.Contains("LLS:2", lines[1]);

				// Opening the same folder and id again finds the existing file, so WasNewLogFile
				// is false.
				using (var logger = ResourceAuditLogger.Create(folder, "42"))
					Assert.False(logger.WasNewLogFile);
			}
			finally
			{
				Directory.Delete(folder, true);
			}
		}

		[Fact]
		public void ReferenceWordCountsAddUpOverlappingReferences()
		{
			string folder = Path.Combine(Path.GetTempPath(), "dl-counts-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			try
			{
				Func<string, DataTypeReference> load = DataTypeManager.Instance.LoadReference;
				// Counts calls to the loader, so the test can prove that a repeated version skips
				// reloading.
				int loads = 0;
				using (var manager = new ReferenceWordCountManager(folder))
				{
					Func<string, System.Collections.Generic.IEnumerable<ReferenceWordCountManager.ReferenceAndWordCount>> loader = id =>
					{
						loads++;
						return new[]
						{
							new ReferenceWordCountManager.ReferenceAndWordCount { Reference = load("bible.64.3.16"), WordCount = 25 },
							new ReferenceWordCountManager.ReferenceAndWordCount { Reference = load("bible.64.3.17"), WordCount = 20 },
							new ReferenceWordCountManager.ReferenceAndWordCount { Reference = load("bible.64.4.1"), WordCount = 30 },
						};
					};
					manager.SetResourceData("LLS:1", "v1", loader);
					// The same version is not loaded again.
					manager.SetResourceData("LLS:1", "v1", loader);
					Assert.Equal(1, loads);

					// Chapter John 3 overlaps verses 3:16 (25) and 3:17 (20), giving 45; the 4:1
					// row lies outside it and adds nothing.
					Assert.Equal(45, manager.GetWordCounts("LLS:1", "v1", load("bible.64.3")));
					Assert.Equal(25, manager.GetWordCounts("LLS:1", "v1", load("bible.64.3.16")));
					// A reference that overlaps no stored row counts zero rather than failing.
					Assert.Equal(0, manager.GetWordCounts("LLS:1", "v1", load("bible.1.1.1")));
				}
			}
			finally
			{
				Directory.Delete(folder, true);
			}
		}

		[Fact]
		public void LibApiResourceHitsAndCommunicationFailure()
		{
			using (var host = new ServiceHost())
			{
				var handler = new LibApiHandler();
				// In the first article, "loved" is not a whole-word match, while "love" occurs
				// twice; that is where the hit count of 2 below comes from.
				handler.AddResource("LLS:1", "Genesis", "gen", "en", "commentary", ("Creation", "bible.1.1", "God so loved; love is patient, love is kind."), ("Flood", "bible.1.6", "Noah"));
				handler.AddResource("LLS:2", "Exodus", null, "en", "commentary", ("Law", "bible.2.20", "love your neighbour"));
				// Marking LLS:2 as owned keeps it out of the results even though its article
				// contains "love".
				handler.AddOwnedResource(null, "LLS:2");
				var service = new LibApiService(host.Register("libapi", handler), new WebServiceRequestSettings());

				// Only the unowned resource with hits comes back, with the whole-word hits of its articles.
				var hits = service.GetResourceHitsAsync(WorkState.None, "love", null, 0, 10).Result;
				Assert.Equal(LibApiServiceError.None, hits.Error);
				var hit = hits.ResourceHits.ResourceHits.Single();
				Assert.Equal(("LLS:1", 2), (hit.ResourceId, hit.HitCount));

				// An unknown resource answers 404, which the service reports as a communication failure.
				Assert.Equal(LibApiServiceError.CommunicationFailure, service.GetArticleHitsAsync(WorkState.None, "LLS:9", "love", 0, 10).Result.Error);
			}
		}

		[Fact]
		public void BookstoreSearchesAndListsProducts()
		{
			using (var host = new ServiceHost())
			{
				var handler = new BookstoreHandler();
				handler.AddProduct(7, "Genesis Commentary", "Live", "DOWNLOAD", "lorvinix-desktop");
				handler.AddProduct(8, "Genesis Atlas", "Live", "STREAM", "lorvinix-desktop");
				handler.AddProduct(9, "Genesis Sermons", "PreOrder", "DOWNLOAD", "lorvinix-desktop");
				// Products 8 (STREAM) and 9 (PreOrder) are the ones the first search must filter
				// out; 7 is the only live download.
				var service = new ProductsApiService(host.Register("bookstore", handler), new WebServiceRequestSettings());

				// Without owned and non-downloadable products, only the live download is found.
				var found = service.SearchProductsAsync(WorkState.None, "genesis", "lorvinix-desktop", false, false, 0, 10).Result;
				Assert.True(found.Succeeded);
				Assert.Equal("Genesis Commentary", found.Products.Products.Single().Name);
				// With every filter relaxed and a page size of 1, Total still reports all three
				// matches, not just the one returned.
				Assert.Equal(3, service.SearchProductsAsync(WorkState.None, "genesis", null, true, true, 0, 1).Result.Products.Total);

				// The products come back in the order the ids were asked for (9 before 7), not
				// sorted by id.
				Assert.Equal(new[] { 9, 7 }, service.GetProductsAsync(WorkState.None, new[] { 9, 7 }.ToList().AsReadOnly()).Result.Products.Products.Select(x => x.Id));

				// Product tokens that are no product ids answer 400: a communication failure.
				Assert.Equal(ProductsApiServiceError.CommunicationFailure, service.FilterProductsAsync(WorkState.None, "source", new[] { "x" }.ToList().AsReadOnly(), null, true, null, null).Result.Error);
			}
		}

		[Fact]
		public void UserInputsAreStoredAndReadBack()
		{
			string folder = Path.Combine(Path.GetTempPath(), "dl-inputs-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			try
			{
				using (var migrator = new UserInputAndReadingListMigrator(folder))
				using (var manager = new UserInputManager(folder, migrator))
				{
					Assert.Null(manager.GetInputValue("q1"));
					// A second set on the same key replaces the first value rather than adding
					// another.
					manager.SetInputValue("q1", "yes");
					manager.SetInputValue("q1", "no");
					Assert.Equal("no", manager.GetInputValue("q1"));
				}

				// A folder that does not exist makes the constructor throw
				// InvalidOperationException, here with no migrator supplied.
				Assert.Throws<InvalidOperationException>(() => new UserInputManager(Path.Combine(folder, "missing"), null));
			}
			finally
			{
				Directory.Delete(folder, true);
			}
		}

		[Fact]
		public void ExportDocumentInlinesHeadersAndFootersForTextOnly()
		{
			// Wraps a string as a one-run rich-text collection, so each part of the document
			// yields exactly one run to join.
			Func<string, ReadOnlyCollection<RichTextElement>> text = t => new RichTextElement[] { new RichTextRun { Text = t } }.ToList().AsReadOnly();
			var document = new RichTextDocument
			{
				Title = " Notes ",
				Content = text("Body"),
				HeadersAndFooters = new RichTextHeaderOrFooter[] { new RichTextFooter { RichText = text("Foot") }, new RichTextHeader { RichText = text("Head") } }.ToList().AsReadOnly(),
			};
			// Joins the text of every run the export produces, so both order and presence of
			// header, title, body and footer can be checked in one string.
			Func<ExportFormat, string> export = format => string.Join("|", ExportUtility.GetRichTextForDocument(document, format).OfType<RichTextRun>().Select(r => r.Text));

			// For plain text, the header comes first and the footer last even though the footer is
			// listed first; the title's surrounding spaces are trimmed.
			Assert.Equal("Head|Notes|Body|Foot", export(ExportFormat.Text));
			// HTML output keeps only title and body; headers and footers are not inlined into the
			// content.
			Assert.Equal("Notes|Body", export(ExportFormat.Html));
			Assert.Empty(ExportUtility.GetLorvinix4CitationFooter(ExportFormat.SpreadSheet));
		}

		[Fact]
		public void NotesToolReadsANotesLabelsWithTheirValidValues()
		{
			string folder = Path.Combine(Path.GetTempPath(), "dl-notes-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			try
			{
				using (var manager = new NotesToolManager(new NotesToolManagerSettings { UserId = 5, ConnectorProviderFactory = ConnectorProviderFactory.CreateLocalFileDatabaseFactory(folder), NotesDigitalLibraryService = new NotesLibrary() }))
				{
					// ValidValues is one semicolon-separated string here, which the manager must
					// split into a list when it reads the label back.
					var label = new NoteLabelDto { Name = "Person", Attributes = new[] { new NoteLabelAttributeDto { Name = "who", Type = "listInstance", Values = new[] { "Paul" }, ValidValues = "Paul;Silas" } } };
					// FieldsToSet names which parts of the note are written, and the final
					// argument asks for only the new id back, which the lookup below needs.
					var note = NotesApiUtility.CreateNoteAsync(manager.ClientNotesApi, new NoteOperationDto
					{
						Note = new NoteDto { NoteKind = NoteKind.Unattached, Content = new NoteContentDto { RichText = "<p>Acts 16</p>" }, Labels = new[] { label } },
						FieldsToSet = new[] { NoteField.NoteKind, NoteField.Content, NoteField.Labels },
					}, new[] { NoteField.Id }, CancellationToken.None).Result.Value;

					var read = manager.GetLabelsForNoteAsync(Guid.Parse(note.Id), CancellationToken.None).Result.Single();
					Assert.Equal("Person", read.Name);
					// The "listInstance" type is read back as a LabelEntryListInstanceAttribute.
					var attribute = Assert.IsType<LabelEntryListInstanceAttribute>(read.Attributes.Single());
					Assert.Equal(new[] { "Paul", "Silas" }, attribute.ValidValues);
				}
			}
			finally
			{
				Directory.Delete(folder, true);
			}
		}

		[Fact]
		public void GuideTransactionsSavesAWordGuideAndFindsItByItsFoldedKey()
		{
			string folder = Path.Combine(Path.GetTempPath(), "dl-guides-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			try
			{
				using (var manager = new GuideManager(ConnectorProviderFactory.CreateLocalFileDatabaseFactory(folder)))
				{
					// A new store already holds exactly three system templates before any guide is
					// saved.
					Assert.Equal(3, manager.GetAllTemplates().Count(t => t.IsSystem));
					manager.SaveGuide(new GuideDocumentData("g1", WordGuideKey.Create("Logos", LanguageName.Neutral), GuideManager.BibleWordStudyGuideTemplateName, "<guide />"));

					// The key was saved as "Logos" and is looked up as "LOGOS", so the match
					// depends on the key being folded.
					var found = manager.GetFirstGuideByTemplateAndKey(GuideManager.BibleWordStudyGuideTemplateName, WordGuideKey.Create("LOGOS", LanguageName.Neutral), null);
					Assert.Equal("g1", found.GuideId);
					// Even a matching key finds nothing under a different template, because lookup
					// needs both to agree.
					Assert.Null(manager.GetFirstGuideByTemplateAndKey(GuideManager.PassageGuideTemplateName, WordGuideKey.Create("logos", LanguageName.Neutral), null));
				}
			}
			finally
			{
				Directory.Delete(folder, true);
			}
		}

		// Word counts asked for several references at once credit each stored row to every reference it overlaps.
		[Fact]
		public void ReferenceWordCountsCreditEveryOverlappingReference()
		{
			string folder = Path.Combine(Path.GetTempPath(), "dl-counts-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			try
			{
				Func<string, DataTypeReference> load = DataTypeManager.Instance.LoadReference;
				using (var manager = new ReferenceWordCountManager(folder))
				{
					manager.SetResourceData("LLS:1", "v1", id => new[]
					{
						new ReferenceWordCountManager.ReferenceAndWordCount { Reference = load("bible.64.3.16"), WordCount = 25 },
						new ReferenceWordCountManager.ReferenceAndWordCount { Reference = load("bible.64.3.17"), WordCount = 20 },
					});

					// The result is a dictionary keyed by each requested reference, so an indexer
					// lookup with a freshly loaded equal reference must find its entry.
					var counts = manager.GetWordCounts("LLS:1", "v1", new[] { load("bible.64.3"), load("bible.64.3.16") });
					// The 3:16 row is credited to both the chapter (25 + 20 = 45) and the verse
					// itself (25), rather than to only one of them.
					Assert.Equal(45, counts[load("bible.64.3")]);
					Assert.Equal(25, counts[load("bible.64.3.16")]);
				}
			}
			finally
			{
				Directory.Delete(folder, true);
			}
		}

		// The host's digital-library service as the notes stack needs it for notes without resources.
		private sealed class NotesLibrary : INotesDigitalLibraryService
		{
			/// <summary>
			/// Validation always succeeds, so any rich text the test sends is accepted.
			/// </summary>
			public Task<ServiceResult> ValidateRichTextXmlAsync(string richTextXml, CancellationToken cancellationToken) => Task.FromResult(ServiceResult.Success());
			/// <summary>
			/// Returns the XML unchanged as its plain text.
			/// </summary>
			public Task<string> ConvertRichTextXmlToPlainTextAsync(string richTextXml, CancellationToken cancellationToken) => Task.FromResult(richTextXml);
			/// <summary>
			/// Reports "v1" as the version of every resource asked about.
			/// </summary>
			public Task<IReadOnlyList<(string ResourceId, string Version)>> GetResourceVersionsAsync(IReadOnlyList<string> resourceIds, CancellationToken cancellationToken) => Task.FromResult<IReadOnlyList<(string, string)>>(resourceIds.Select(x => (x, "v1")).ToList());
			public Task<DataTypePreferences> GetDataTypePreferencesAsync(CancellationToken cancellationToken) => Task.FromResult(new DataTypePreferences { BibleDataTypes = new string[0], BibleBooks = new int[0] });
			public Task<IReadOnlyList<ReferenceMilestone>> GetReferenceMilestonesAsync(string reference, CancellationToken cancellationToken) => Task.FromResult<IReadOnlyList<ReferenceMilestone>>(new ReferenceMilestone[0]);
			/// <summary>
			/// An empty sort key is given for every reference.
			/// </summary>
			public Task<byte[]> GetReferenceSortKeyAsync(string reference, IReadOnlyList<string> bibleDataTypes, CancellationToken cancellationToken) => Task.FromResult(new byte[0]);
			/// <summary>
			/// The text-range batch calls throw NotSupportedException instead of answering.
			/// </summary>
			public Task<ServiceResult<IReadOnlyList<ServiceResult<TextRangeResponse>>>> GetTextRangeBatchAsync(IReadOnlyList<TextRangeRequest> requests, CancellationToken cancellationToken) => throw new NotSupportedException();
			public Task<IReadOnlyDictionary<string, IReadOnlyList<string>>> GetWordNumberCorporaAsync(IReadOnlyList<string> resourceIds, CancellationToken cancellationToken) => Task.FromResult<IReadOnlyDictionary<string, IReadOnlyList<string>>>(new Dictionary<string, IReadOnlyList<string>>());
			/// <summary>
			/// Delegates to WordNumberSet.TryLoad, so stored word-number data is read as the real
			/// type reads it.
			/// </summary>
			public WordNumberSet TryLoadWordNumberSet(byte[] data) => WordNumberSet.TryLoad(data);
			public Task<IReadOnlyList<WordNumberSet>> GetWordNumbersForTextRangesAsync(IReadOnlyList<(string ResourceId, string Version, int Offset, int Length)> textRanges, CancellationToken cancellationToken) => throw new NotSupportedException();
			public Task<IReadOnlyList<IReadOnlyList<(int, int)>>> GetTextRangesForWordNumbersAsync(string resourceId, string resourceVersion, IReadOnlyList<WordNumberSet> wordNumberSets, CancellationToken cancellationToken) => throw new NotSupportedException();
		}
	}
}
