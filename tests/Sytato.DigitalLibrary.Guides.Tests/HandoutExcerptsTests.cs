using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Threading;
using Sytato.DataTypes;
using Sytato.DataTypes.Bible;
using Sytato.DigitalLibrary.Documents.Tests;
using Sytato.DigitalLibrary.Documents;
using Sytato.DigitalLibrary.Documents.Clippings;
using Sytato.DigitalLibrary.Guides.Sections;
using Sytato.DigitalLibrary.Resources;
using Sytato.RichText;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.Threading;
using Xunit;

namespace Sytato.DigitalLibrary.Guides.Tests
{
	/// <summary>
	/// The guides' work over the user's documents. A handout's text items from the user's clippings: the clippings
	/// documents holding the passage give their clippings of the passage, and those found by the text search (the
	/// documents' index) also their clippings of the text; a document found by text only gives none. No excerpts resource
	/// is installed. The my-content section of a passage guide lists the documents holding the guide's passage.
	/// </summary>
	public sealed class HandoutExcerptsTests : IDisposable
	{
		[Fact]
		public void ExcerptsComeFromTheClippingsOfThePassageAndTheirTextMatches()
		{
			AddClippings(Clip("Love", "God so loved the world", "John 3:16"), Clip("Grace", "Saved by grace through faith", null), Clip("Light", "In the beginning", "Gen 1:1"));
			AddClippings(Clip("Alone", "By grace alone", null));

			using (var catalog = new LibraryCatalog(Path.Combine(m_folder, "catalog")))
			{
				var resourceManager = new TestResourceManager();
				var reference = (BibleReference) DataTypeManager.Instance.LoadReference("bible.64.3");

				var items = HandoutItemUtility.GetExcerpts(new HandoutItemSearchData("grace", reference), resourceManager, catalog, m_manager,
					new ResourceLists(resourceManager, catalog), WorkState.None);

				Assert.Equal(new[] { "Love", "Grace" }, items.Select(x => PlainText(x.Title)));
				Assert.Equal("God so loved the world", PlainText(items[0].Content));
			}
		}

		[Fact]
		public void MyContentListsTheDocumentsHoldingTheGuidesPassage()
		{
			string john = AddClippings(Clip("Love", "God so loved the world", "John 3:16"));
			AddClippings(Clip("Light", "In the beginning", "Gen 1:1"));

			using (var catalog = new LibraryCatalog(Path.Combine(m_folder, "catalog")))
			{
				var section = (MyContentSection) OpenSection(m_folder, new ResourceLists(catalog), () => new MyContentSection(m_manager), library => library.PassageGuideTemplate,
					BibleReferenceGuideKey.Create((BibleReference) DataTypeManager.Instance.LoadReference("bible.64.3")));
				RunWork(section);

				Assert.True(section.HasContent);
				Assert.Equal(new[] { john }, section.IntersectingDocumentIds);
			}
		}

		string AddClippings(params Clipping[] clippings)
		{
			using (var document = (ClippingsDocument) m_manager.CreateNewDocument(ClippingsDocument.DocumentKind))
			{
				foreach (Clipping clipping in clippings)
					document.AddClipping(clipping);
				document.Save();
				return document.Info.DocumentId;
			}
		}

		static Clipping Clip(string title, string text, string tag)
		{
			return new Clipping("LLS:1", ListUtility.CreateReadOnlyCollection<RichTextElement>(new RichTextRun { Text = title }), new DateTime(2024, 3, 4), "1", null,
				ListUtility.CreateReadOnlyCollection<RichTextElement>(new RichTextRun { Text = text }), null,
				tag == null ? null : ListUtility.CreateReadOnlyCollection(tag), 0, Guid.NewGuid(), 0);
		}

		static string PlainText(IEnumerable<RichTextElement> elements) => string.Concat(elements.OfType<RichTextRun>().Select(x => x.Text));

		public HandoutExcerptsTests()
		{
			Directory.CreateDirectory(m_folder);
			m_manager = new DocumentManager(ConnectorProviderFactory.CreateLocalFileDatabaseFactory(m_folder), "user", x => true, new TestResourceManager(),
				new[] { ClippingsDocument.DocumentKind }, null);
		}

		public void Dispose()
		{
			m_manager.Dispose();
			Directory.Delete(m_folder, true);
		}

		/// <summary>
		/// The section (made on the dispatcher's thread) as a guide of the template opens it for the key, in a guide library of the folder (with the system
		/// templates) where the section is registered and added to the guide.
		/// </summary>
		internal static GuideSection OpenSection(string folder, ResourceLists resourceLists, Func<GuideSection> createSection, Func<GuideLibrary, GuideTemplate> template, GuideKey key)
		{
			// the guide and its sections are view models of the (dispatcher) thread
			Dispatcher.CurrentDispatcher.VerifyAccess();
			var licenseManager = (LicenseManager) System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(LicenseManager));
			var library = new GuideLibrary(new GuideTransactions.GuideManager(ConnectorProviderFactory.CreateLocalFileDatabaseFactory(folder)), licenseManager, resourceLists);
			library.LoadTemplates();
			GuideSection section = createSection();
			library.RegisterSection(section);
			GuideDocument guide = template(library).OpenGuide(key, null);
			guide.AddSection(library.GetSectionByName(section.Name));
			return guide.Sections.Single(x => x.Name == section.Name);
		}

		/// <summary>
		/// Runs the section's work: it runs on the pool and sets its results back on the dispatcher, which runs until the
		/// work is done.
		/// </summary>
		internal static void RunWork(GuideSection section)
		{
			SynchronizationContext previous = SynchronizationContext.Current;
			SynchronizationContext.SetSynchronizationContext(new DispatcherContext());
			try
			{
				AsyncWorkItem work = AsyncWorker.Start(new AsyncWorkGroup(), section.StartWork()).AsyncWorkItem;
				for (int n = 0; n < 1000 && !work.IsCompleted; n++)
				{
					var frame = new DispatcherFrame();
					Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, new DispatcherOperationCallback(f => ((DispatcherFrame) f).Continue = false), frame);
					Dispatcher.PushFrame(frame);
					Thread.Sleep(10);
				}
				work.Verify();
			}
			finally
			{
				SynchronizationContext.SetSynchronizationContext(previous);
			}
		}

		// Posts to this thread's dispatcher, as the programs' WPF context does (Mono's WindowsBase has none).
		sealed class DispatcherContext : SynchronizationContext
		{
			public override void Post(SendOrPostCallback d, object state) => m_dispatcher.BeginInvoke(DispatcherPriority.Normal, d, state);

			readonly Dispatcher m_dispatcher = Dispatcher.CurrentDispatcher;
		}


		readonly string m_folder = Path.Combine(Path.GetTempPath(), "handout021-" + Guid.NewGuid().ToString("N"));
		readonly DocumentManager m_manager;
	}
}
