using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.DataTypes;
using Sytato.Globalization;
using Sytato.RichText;
using Sytato.Utility;
using Sytato.Utility.Threading;
using Xunit;

namespace Sytato.DigitalLibrary.Utility.Tests
{
	// Version differences: the Bible text of one verse in three versions, as word-count vectors measured against the
	// first; the raw distance (the angle between vectors, up to about pi/2) is scaled so that 1.57 is 100.
	public sealed class VersionDifferenceTests
	{
		[Fact]
		public void DistancesFromTheFirstVersionAreScaledToAHundred()
		{
			var versions = new ReadOnlyCollection<Resource>(new Resource[] { new OneVerseBible("LLS:A", "God"), new OneVerseBible("LLS:B", "God earth"), new OneVerseBible("LLS:C", "earth") });

			ReadOnlyCollection<DataTypeReference> labels;
			ReadOnlyCollection<ReadOnlyCollection<double>> river;
			VectorDifferenceUtility.GenerateVersionDifferences(Load("bible.1.1.1"), versions, Culture.EnglishUS, WorkState.None, out labels, out river);

			Assert.Equal(new[] { "bible.1.1.1" }, labels.Select(x => x.SaveToString()));
			// pi/4 (0.785) between "God" and "God earth", pi/2 (1.57) between "God" and "earth".
			Assert.Equal(new[] { 50.0, 100.0 }, river.Single().Select(x => Math.Round(x)));
		}

		private static DataTypeReference Load(string str)
		{
			return DataTypeManager.Instance.LoadReference(str);
		}

		// A Bible holding only Genesis 1:1, with the given text in the "bible" field.
		private sealed class OneVerseBible : Resource
		{
			public OneVerseBible(string strResourceId, string strText)
			{
				m_strResourceId = strResourceId;
				m_index = new OneVerseIndex(this, strText);
			}

			public override string ResourceId { get { return m_strResourceId; } }
			public override string Version { get { return "1"; } }
			protected override ReadOnlyCollection<ResourceMilestoneIndex> GetMilestoneIndexesCore() { return ListUtility.CreateReadOnlyCollection<ResourceMilestoneIndex>(m_index); }
			protected override LibraryCatalogSubmitRecordInfo GetLibraryCatalogInfoCore() { return null; }

			readonly string m_strResourceId;
			readonly OneVerseIndex m_index;
		}

		private sealed class OneVerseIndex : ResourceMilestoneIndex
		{
			public OneVerseIndex(Resource resource, string strText)
				: base(resource)
			{
				InitializeReferenceIndex("bible", "bible");
				m_verse = new VerseMilestone(this, new VerseText(resource, strText));
			}

			public override ReadOnlyCollection<DataTypeReference> GetReferenceSupersetsCore() { return m_verse.References; }

			protected override ReadOnlyCollection<ResourceMilestoneQueryResult> FindMilestonesCore(ResourceMilestoneQuery query)
			{
				var results = new List<ResourceMilestoneQueryResult>();
				if (DataTypeUtility.IntersectsWithConversion(m_verse.References[0], query.Reference))
					results.Add(new ResourceMilestoneQueryResult(CreateMilestoneRange(m_verse), query.Reference, false));
				return results.AsReadOnly();
			}

			protected override bool AnyMilestonesIntersectReferenceCore(DataTypeReference reference) { return FindMilestonesCore(new ResourceMilestoneQuery(reference)).Count != 0; }
			protected override ReadOnlyCollection<ResourceMilestone> GetMilestonesInRangeCore(ResourceMilestone msFirst, ResourceMilestone msLast) { return ListUtility.CreateReadOnlyCollection<ResourceMilestone>(m_verse); }

			readonly VerseMilestone m_verse;
		}

		private sealed class VerseMilestone : ResourceMilestone
		{
			public VerseMilestone(OneVerseIndex index, VerseText text)
				: base(index.Resource)
			{
				m_index = index;
				m_text = text;
			}

			public override string SaveToString() { return "bible.1.1.1"; }
			public override ResourceMilestoneIndex Index { get { return m_index; } }
			public override ResourceMilestoneKind Kind { get { return ResourceMilestoneKind.Reference; } }
			public override ResourceTextRange TextRange { get { return m_text; } }
			public override ResourceMilestone PreviousMilestone { get { return null; } }
			public override ResourceMilestone NextMilestone { get { return null; } }
			public override ReadOnlyCollection<DataTypeReference> References { get { return ListUtility.CreateReadOnlyCollection(Load("bible.1.1.1")); } }
			public override ReadOnlyCollection<string> Headwords { get { return null; } }
			public override int IndexedOffset { get { return 0; } }
			public override int IndexedLength { get { return 1; } }
			public override bool Equals(ResourceMilestone other) { return ReferenceEquals(this, other); }
			public override bool Equals(object obj) { return ReferenceEquals(this, obj); }
			public override int GetHashCode() { return 0; }
			public override int CompareTo(ResourceMilestone other) { return 0; }

			readonly OneVerseIndex m_index;
			readonly VerseText m_text;
		}

		// The verse's text: only its rich-text content is read.
		private sealed class VerseText : ResourceTextRange
		{
			public VerseText(Resource resource, string strText)
				: base(resource)
			{
				m_strText = strText;
			}

			protected override ReadOnlyCollection<RichTextElement> GetRichTextContentCore(ResourceRichTextSettings settings, IWorkState state)
			{
				return new ReadOnlyCollection<RichTextElement>(new RichTextElement[] { new RichTextField { Fields = ListUtility.CreateReadOnlyCollection("bible") },
					new RichTextRun { Text = m_strText }, new RichTextEndElement() });
			}

			public override bool IsEmpty { get { return false; } }
			public override ResourceTextRange Start { get { throw new NotSupportedException(); } }
			public override ResourceTextRange End { get { throw new NotSupportedException(); } }
			public override int IndexedOffset { get { return 0; } }
			public override int IndexedLength { get { return m_strText.Length; } }
			public override ResourcePosition Position { get { throw new NotSupportedException(); } }
			public override string SaveToString() { return m_strText; }
			public override bool Equals(ResourceTextRange other) { return ReferenceEquals(this, other); }
			public override bool Equals(object obj) { return ReferenceEquals(this, obj); }
			public override int GetHashCode() { return 0; }
			public override int CompareTo(ResourceTextRange other) { return 0; }
			protected override ResourceTextRange ExpandCore(ResourceTextUnit unit) { throw new NotSupportedException(); }
			protected override ResourceTextRange MoveCore(ResourceTextUnit unit, int nUnitsToMove) { throw new NotSupportedException(); }
			protected override ResourceTextRange FindNearbyCore(string strFindText, TextDirection direction, IWorkState state) { throw new NotSupportedException(); }
			protected override ReadOnlyCollection<ResourceTextRange> MultiFindTextCore(IEnumerable<string> seqText, string strFieldFilter) { throw new NotSupportedException(); }
			protected override bool IntersectsCore(ResourceTextRange tr) { throw new NotSupportedException(); }
			protected override ResourceTextRange IntersectCore(ResourceTextRange tr) { throw new NotSupportedException(); }
			protected override ResourceTextRange UnionCore(ResourceTextRange tr) { throw new NotSupportedException(); }
			protected override ReadOnlyCollection<ResourceTextRange> MinusCore(ResourceTextRange tr) { throw new NotSupportedException(); }

			readonly string m_strText;
		}
	}
}
