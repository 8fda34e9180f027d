/*
 * Checks a GuideLibrary built over a temporary folder. Sections registered into it are filtered by
 * their IsAvailable answer and by key kind, the system templates loaded afterwards list them, and
 * guides opened from a template are saved to the folder's store and opened again. WithLibrary owns
 * the folder, catalog and library for each test and deletes the folder at the end. TestSection is
 * a bare section whose name and availability the test sets.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml;
using Sytato.DataTypes;
using Sytato.DataTypes.Bible;
using Sytato.DigitalLibrary.Resources;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.Threading;
using Xunit;

namespace Sytato.DigitalLibrary.Guides.Tests
{
	/// <summary>
	/// The guide library: registers sections (those not available under the licences are left out), loads the system
	/// templates, opens a guide of a template for a key with the template's sections, saves it through 018's
	/// GuideManager and opens it again.
	/// </summary>
	public class GuideLibraryTests
	{
		[Fact]
		public void OpensAPassageGuideFromTheSystemTemplateWithItsAvailableSections()
		{
			WithLibrary(library =>
				{
					library.RegisterSection(new TestSection("CrossReferences", true));
					library.RegisterSection(new TestSection("Music", false));
					library.RegisterSection(new TestSection("Commentaries", true));
					library.LoadTemplates();

					// "Music" says it is unavailable, so it is left out. The other two come back
					// in a different order from the one they were registered in, so the library
					// orders them itself (Name, Title and SortTitle are all the same string here).
					Assert.Equal(new[] { "Commentaries", "CrossReferences" }, library.GetSectionsSupportingKind(GuideKeyKind.BibleReference).Select(s => s.Name).ToArray());
					GuideTemplate template = library.PassageGuideTemplate;
					Assert.Equal("Passage Guide", template.Title);
					// The template gets the same available sections. In this test they are
					// registered before LoadTemplates runs.
					Assert.Equal(new[] { "Commentaries", "CrossReferences" }, template.Sections.Select(s => s.Name).ToArray());

					var key = BibleReferenceGuideKey.Create((BibleReference) DataTypeManager.Instance.LoadReference("bible.64.3.16"));
					GuideDocument guide = template.OpenGuide(key, null);
					Assert.Equal(new[] { "Commentaries", "CrossReferences" }, guide.Sections.Select(s => s.Name).ToArray());
					// Every section of the opened guide carries the guide's own key.
					Assert.All(guide.Sections, s => Assert.Equal(key, s.Key));
					// While the first guide is still open, a second OpenGuide for the same key
					// returns null.
					Assert.Null(template.OpenGuide(key, null));

					// Save and then Close make the next OpenGuide return the stored guide, with
					// the same GuideId and sections.
					guide.Save();
					guide.Close();
					GuideDocument reopened = template.OpenGuide(key, null);
					Assert.Equal(guide.GuideId, reopened.GuideId);
					Assert.Equal(new[] { "Commentaries", "CrossReferences" }, reopened.Sections.Select(s => s.Name).ToArray());
					// The shorter reference bible.64.3 intersects the saved key bible.64.3.16.
					// Single() throws unless exactly one link comes back.
					Assert.Equal(guide.GuideId, library.GetIntersectingGuideLinks(BibleReferenceGuideKey.Create((BibleReference) DataTypeManager.Instance.LoadReference("bible.64.3"))).Single().GuideId);
				});
		}

		[Fact]
		public void OpensATopicGuideFromTheSystemTemplate()
		{
			WithLibrary(library =>
				{
					library.LoadTemplates();
					// The store holds Bible reference and word keys only: a topic guide opens new, without asking it.
					var key = TopicGuideKey.Create(CommonDataTypes.BibleKnowledgebase.CreateReference("%love"));
					Assert.Equal(key, library.TopicGuideTemplate.OpenGuide(key, null).Key);
				});
		}

		/// <summary>
		/// Each call gets its own folder, named with a fresh GUID, so no store is shared between
		/// tests. The using block ends before finally runs, so the catalog is disposed before its
		/// folder is deleted, even when the test throws.
		/// </summary>
		static void WithLibrary(Action<GuideLibrary> test)
		{
			string folder = Path.Combine(Path.GetTempPath(), "guides021-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			try
			{
				using (var catalog = new LibraryCatalog(Path.Combine(folder, "catalog")))
				{
					var resourceLists = new ResourceLists(catalog);
					// The native licence core is not here: the library only hands the manager to the sections.
					var licenseManager = (LicenseManager) FormatterServices.GetUninitializedObject(typeof(LicenseManager));
					// The guide store is a local-file database in the test folder itself, next to
					// the catalog subfolder.
					test(new GuideLibrary(new GuideTransactions.GuideManager(ConnectorProviderFactory.CreateLocalFileDatabaseFactory(folder)), licenseManager, resourceLists));
				}
			}
			finally
			{
				Directory.Delete(folder, true);
			}
		}

		/// <summary>
		/// Supports only BibleReference keys and has no work to start. Its four text properties all
		/// return the given name.
		/// </summary>
		sealed class TestSection : GuideSection
		{
			public TestSection(string name, bool available)
			{
				m_name = name;
				m_available = available;
			}

			public override string Name { get { return m_name; } }
			public override string Title { get { return m_name; } }
			public override string SortTitle { get { return m_name; } }
			public override string Description { get { return m_name; } }
			public override int Version { get { return 1; } }
			/// <summary>
			/// The answer ignores the licence manager and comes from the constructor argument.
			/// </summary>
			public override bool IsAvailable(LicenseManager licenseManager) { return m_available; }
			protected override bool OnSupportsKind(GuideKeyKind kind) { return kind == GuideKeyKind.BibleReference; }
			/// <summary>
			/// The copy keeps the same name and availability.
			/// </summary>
			protected override GuideSection OnCopy() { return new TestSection(m_name, m_available); }
			protected override void Clear() { }
			protected override IEnumerable<AsyncAction> OnStartWork() { return Enumerable.Empty<AsyncAction>(); }

			readonly string m_name;
			readonly bool m_available;
		}
	}
}
