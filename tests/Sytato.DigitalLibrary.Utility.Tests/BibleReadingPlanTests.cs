/*
 * Each test instance creates a temporary folder holding a catalog with one record for c_strBible,
 * and builds a VersifiedResourceManager over that catalog. One test divides an OrganizedBibleBlock
 * directly. Another runs ReadingPlanCalculator as asynchronous work and inspects its analyzed
 * blocks. SessionReferences turns a session's resource references into saved reference strings for
 * comparison.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading;
using Sytato.DataTypes;
using Sytato.DigitalLibrary.Documents.ReadingPlan;
using Sytato.DigitalLibrary.Resources;
using Sytato.DigitalLibrary.Utility.ReadingPlan;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.Threading;
using Xunit;

namespace Sytato.DigitalLibrary.Utility.Tests
{
	// Reading plans over a Bible: a fake Bible whose one milestone index holds a milestone per verse of Genesis 3 and 4,
	// listed in a catalog as a Bible so the versified-resource manager counts it as versified for "bible".
	public sealed class BibleReadingPlanTests : IDisposable
	{
		public BibleReadingPlanTests()
		{
			m_strFolder = Path.Combine(Path.GetTempPath(), "dl-readingplan-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(m_strFolder);
			m_catalog = new LibraryCatalog(Path.Combine(m_strFolder, "catalog"));
			m_catalog.SubmitRecord(new LibraryCatalogSubmitRecordInfo { ResourceId = c_strBible, Type = "text.monograph.bible",
				Title = SortTitleUtility.CreateSortableTitle("Bible", new LanguageName("en")), AbbreviatedTitle = "Bible",
				MilestoneIndexes = new[] { ResourceMilestoneIndexInfo.LoadFromString("Reference;bible;1") } }, ResourceAvailability.Available);
			m_versified = new VersifiedResourceManager(m_catalog, null);
		}

		public void Dispose()
		{
			m_catalog.Dispose();
			// Only IOException is swallowed when the folder is deleted; the catalog is disposed
			// first.
			try { Directory.Delete(m_strFolder, true); } catch (IOException) { }
		}

		// A session that starts a chapter and ends on the last verse of a chapter is read as whole chapters;
		// one that ends inside a chapter keeps its verses.
		[Theory]
		[InlineData("bible.1.3.1-1.4.26", "bible.1.3-1.4")]
		[InlineData("bible.1.3.1-1.3.24", "bible.1.3")]
		[InlineData("bible.1.3.1-1.4.25", "bible.1.3.1-1.4.25")]
		[InlineData("bible.1.3.2-1.4.26", "bible.1.3.2-1.4.26")]
		public void OneSessionOfWholeChaptersIsAChapterRange(string strRange, string strSession)
		{
			// Dividing into one session yields a single session that spans the whole range. For
			// "bible.1.3.2-1.4.26" the range does not start at verse 1, so its verses are kept.
			var block = new OrganizedBibleBlock(new FakeBible(), new[] { Load(strRange) }, null, m_versified, WorkState.None);
			block.DivideIntoSessions(1, WorkState.None);

			Assert.Equal(new[] { strSession }, SessionReferences(block.Sessions.Single()));
		}

		[Fact]
		public void ABibleWithoutAVersifiedIndexIsRefused()
		{
			// This catalog has no record for the Bible, so the block constructor is expected to
			// throw ArgumentException.
			var versified = new VersifiedResourceManager(new LibraryCatalog(Path.Combine(m_strFolder, "empty")), null);

			Assert.Throws<ArgumentException>(() => new OrganizedBibleBlock(new FakeBible(), new[] { Load("bible.1.3") }, null, versified, WorkState.None));
		}

		// The calculator analyzes the Bible with the first analyzer that supports it (the Bible analyzer) and splits
		// each block into the sessions asked for: Genesis 3-4 in two readings, one chapter each.
		[Fact]
		public void CalculatorSplitsARangeIntoSessions()
		{
			var calculator = new ReadingPlanCalculator(null, new ResourceLists(m_catalog), m_versified);
			var range = new ParallelRange("Gen 3-4", true, ListUtility.CreateReadOnlyCollection(ListUtility.CreateReadOnlyCollection(Load("bible.1.3-1.4"))));

			// Wait blocks until the work item ends; Verify then checks its outcome before the
			// results are read.
			var controller = AsyncWorker.Start(new AsyncWorkGroup(), calculator.CalculateSessions(range, new FakeBible(), 2));
			controller.AsyncWorkItem.Wait();
			controller.AsyncWorkItem.Verify();

			Assert.False(calculator.ResetRangeToAllPassages);
			OrganizedBlock block = calculator.AnalyzedResource.Blocks.Single();
			// There are 50 units, one per verse: 24 in chapter 3 plus 26 in chapter 4.
			Assert.Equal(50, block.Units.Count);
			// Two sessions over 50 verses fall on the chapter boundary, so each is a whole
			// chapter.
			Assert.Equal(new[] { new[] { "bible.1.3" }, new[] { "bible.1.4" } }, block.Sessions.Select(SessionReferences).ToArray());
		}

		private static string[] SessionReferences(Section session)
		{
			// The cast throws if a session holds a reference that is not a
			// DataTypeResourceReference.
			return session.ResourceReferences.Cast<DataTypeResourceReference>().Select(x => x.Reference.SaveToString()).ToArray();
		}

		private static DataTypeReference Load(string str)
		{
			return DataTypeManager.Instance.LoadReference(str);
		}

		const string c_strBible = "LLS:TESTBIBLE";

		readonly string m_strFolder;
		readonly LibraryCatalog m_catalog;
		readonly VersifiedResourceManager m_versified;

		private sealed class FakeBible : Resource
		{
			public FakeBible()
			{
				m_index = new VerseIndex(this);
			}

			public override string ResourceId { get { return c_strBible; } }
			public override string Version { get { return "1"; } }
			protected override ReadOnlyCollection<ResourceMilestoneIndex> GetMilestoneIndexesCore() { return ListUtility.CreateReadOnlyCollection<ResourceMilestoneIndex>(m_index); }
			protected override LibraryCatalogSubmitRecordInfo GetLibraryCatalogInfoCore() { return null; }

			readonly VerseIndex m_index;
		}

		// One milestone per verse of Genesis 3 (24 verses) and 4 (26 verses).
		private sealed class VerseIndex : ResourceMilestoneIndex
		{
			public VerseIndex(Resource resource)
				: base(resource)
			{
				InitializeReferenceIndex("bible", "bible");
				m_verses = new List<VerseMilestone>();
				foreach (var chapter in new[] { Tuple.Create(3, 24), Tuple.Create(4, 26) })
				{
					for (int nVerse = 1; nVerse <= chapter.Item2; nVerse++)
						m_verses.Add(new VerseMilestone(this, m_verses.Count, Load("bible.1." + chapter.Item1 + "." + nVerse)));
				}
			}

			/// <summary>
			/// An index outside the list returns null, which is how the first and last verses
			/// report no neighbour.
			/// </summary>
			public VerseMilestone this[int n] { get { return n >= 0 && n < m_verses.Count ? m_verses[n] : null; } }

			/// <summary>
			/// The superset is fixed to the whole span the index holds.
			/// </summary>
			public override ReadOnlyCollection<DataTypeReference> GetReferenceSupersetsCore() { return ListUtility.CreateReadOnlyCollection(Load("bible.1.3-1.4")); }

			protected override ReadOnlyCollection<ResourceMilestoneQueryResult> FindMilestonesCore(ResourceMilestoneQuery query)
			{
				// All intersecting verses are collapsed into one result that runs from the first
				// to the last match; a query with no match gives an empty list.
				var found = m_verses.Where(x => DataTypeUtility.IntersectsWithConversion(x.References[0], query.Reference)).ToList();
				var results = new List<ResourceMilestoneQueryResult>();
				if (found.Count != 0)
					results.Add(new ResourceMilestoneQueryResult(CreateMilestoneRange(found.First(), found.Last()), query.Reference, false));
				return results.AsReadOnly();
			}

			protected override bool AnyMilestonesIntersectReferenceCore(DataTypeReference reference) { return FindMilestonesCore(new ResourceMilestoneQuery(reference)).Count != 0; }

			protected override ReadOnlyCollection<ResourceMilestone> GetMilestonesInRangeCore(ResourceMilestone msFirst, ResourceMilestone msLast)
			{
				// Skip and Take use list indexes. From 3:24 (index 23) to 4:1 (index 24), Take
				// receives 24 - 23 + 1 = 2 milestones.
				return m_verses.Skip(((VerseMilestone) msFirst).Number).Take(((VerseMilestone) msLast).Number - ((VerseMilestone) msFirst).Number + 1).Cast<ResourceMilestone>().ToList().AsReadOnly();
			}

			readonly List<VerseMilestone> m_verses;
		}

		private sealed class VerseMilestone : ResourceMilestone
		{
			public VerseMilestone(VerseIndex index, int nNumber, DataTypeReference reference)
				: base(index.Resource)
			{
				m_index = index;
				Number = nNumber;
				m_references = ListUtility.CreateReadOnlyCollection(reference);
			}

			public int Number { get; }
			public override string SaveToString() { return m_references[0].SaveToString(); }
			public override ResourceMilestoneIndex Index { get { return m_index; } }
			public override ResourceMilestoneKind Kind { get { return ResourceMilestoneKind.Reference; } }
			/// <summary>
			/// The verses carry no text range; only their references are used here.
			/// </summary>
			public override ResourceTextRange TextRange { get { return null; } }
			public override ResourceMilestone PreviousMilestone { get { return m_index[Number - 1]; } }
			public override ResourceMilestone NextMilestone { get { return m_index[Number + 1]; } }
			public override ReadOnlyCollection<DataTypeReference> References { get { return m_references; } }
			public override ReadOnlyCollection<string> Headwords { get { return null; } }
			public override int IndexedOffset { get { return Number; } }
			public override int IndexedLength { get { return 1; } }
			public override bool Equals(ResourceMilestone other) { return ReferenceEquals(this, other); }
			public override bool Equals(object obj) { return ReferenceEquals(this, obj); }
			public override int GetHashCode() { return Number; }
			public override int CompareTo(ResourceMilestone other) { return Number.CompareTo(((VerseMilestone) other).Number); }

			readonly VerseIndex m_index;
			readonly ReadOnlyCollection<DataTypeReference> m_references;
		}
	}
}
