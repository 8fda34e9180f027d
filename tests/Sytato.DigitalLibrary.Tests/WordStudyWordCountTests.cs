/*
 * Builds a temporary catalog that lists LLS:LXX at version v2, and a ReferenceWordCountManager
 * holding word counts for both v1 and v2. It then checks that VersifiedResourceManager answers
 * from the counts of the catalog's version only. The folder is deleted in finally even when an
 * assertion fails.
 */
using System;
using System.IO;
using Sytato.DataTypes;
using Sytato.DigitalLibrary.ReferenceWordCounts;
using Sytato.Globalization;
using Sytato.Utility;
using Xunit;

namespace Sytato.DigitalLibrary.Tests
{
	/// <summary>
	/// The word counts the Septuagint translation section's densities rest on: a resource's words per book come from the
	/// word counts of its current catalog version; without a word count manager no resource supports them (the section
	/// then counts verses instead).
	/// </summary>
	public class WordStudyWordCountTests
	{
		[Fact]
		public void WordCountsFollowTheCatalogVersion()
		{
			string folder = Path.Combine(Path.GetTempPath(), "wordcounts-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			try
			{
				Func<string, DataTypeReference> load = DataTypeManager.Instance.LoadReference;
				using (var catalog = new LibraryCatalog(Path.Combine(folder, "catalog")))
				using (var counts = new ReferenceWordCountManager(folder))
				{
					catalog.SubmitRecord(new LibraryCatalogSubmitRecordInfo { ResourceId = "LLS:LXX", Version = "v2", Type = "text.monograph.bible",
						Title = SortTitleUtility.CreateSortableTitle("LXX", new LanguageName("el")), Languages = new[] { new LanguageName("el") } }, ResourceAvailability.Available);
					// The v1 data gives 99 words; reading it instead of v2 would make the total
					// below wrong.
					counts.SetResourceData("LLS:LXX", "v1", id => new[] { new ReferenceWordCountManager.ReferenceAndWordCount { Reference = load("bible.1.1.1"), WordCount = 99 } });
					counts.SetResourceData("LLS:LXX", "v2", id => new[]
					{
						new ReferenceWordCountManager.ReferenceAndWordCount { Reference = load("bible.1.1.1"), WordCount = 10 },
						new ReferenceWordCountManager.ReferenceAndWordCount { Reference = load("bible.1.1.2"), WordCount = 14 },
						new ReferenceWordCountManager.ReferenceAndWordCount { Reference = load("bible.2.1.1"), WordCount = 7 },
					});

					var versified = new VersifiedResourceManager(catalog, null, counts);
					Assert.True(versified.SupportsWordCounts("LLS:LXX"));
					// From v2, bible.1.1.1 (10) and bible.1.1.2 (14) lie in bible.1, giving 24;
					// bible.2.1.1 (7) lies outside it.
					Assert.Equal(24, versified.GetWordCount("LLS:LXX", load("bible.1")));
					Assert.False(versified.SupportsWordCounts("LLS:MISSING"));
					// An id the catalog does not list is unsupported and counts 0 words.
					Assert.Equal(0, versified.GetWordCount("LLS:MISSING", load("bible.1")));

					// This manager is built without a word count manager, so even LLS:LXX must
					// report no support and 0 words.
					var withoutCounts = new VersifiedResourceManager(catalog, null);
					Assert.False(withoutCounts.SupportsWordCounts("LLS:LXX"));
					Assert.Equal(0, withoutCounts.GetWordCount("LLS:LXX", load("bible.1")));
				}
			}
			finally
			{
				Directory.Delete(folder, true);
			}
		}
	}
}
