/*
 * Provides two in-memory fakes. VersesBible is a Resource with one milestone index that lists the
 * given verses in order. BiblesResourceManager opens resources by id from a dictionary. Each verse
 * milestone's position in the list sets its order, its neighbours, its indexed offset and its
 * hash, so verses should be passed in reading order. Each milestone's VerseText supports only
 * reading its rich-text content.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.DataTypes;
using Sytato.DataTypes.RichText;
using Sytato.RichText;
using Sytato.Utility;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Tests
{
	/// <summary>
	/// A Bible holding a few verses (each a reference milestone, its text in the "bible" field) for the jobs that read
	/// a passage's text: text comparison, copying Bible verses.
	/// </summary>
	internal sealed class VersesBible : Resource
	{
		/// <summary>
		/// The order of the tuples becomes the order of the milestones.
		/// </summary>
		public VersesBible(string strResourceId, params (string Reference, string Text)[] verses)
		{
			m_strResourceId = strResourceId;
			m_index = new VerseIndex(this, verses);
		}

		public override string ResourceId { get { return m_strResourceId; } }
		public override string Version { get { return "1"; } }
		protected override ReadOnlyCollection<ResourceMilestoneIndex> GetMilestoneIndexesCore() { return ListUtility.CreateReadOnlyCollection<ResourceMilestoneIndex>(m_index); }
		protected override LibraryCatalogSubmitRecordInfo GetLibraryCatalogInfoCore() { return null; }

		readonly string m_strResourceId;
		readonly VerseIndex m_index;

		private sealed class VerseIndex : ResourceMilestoneIndex
		{
			public VerseIndex(Resource resource, (string Reference, string Text)[] verses)
				: base(resource)
			{
				InitializeReferenceIndex("bible", "bible");
				// Select's index gives each milestone its position i; a verse's milestone is
				// created once, so identity equality stays consistent.
				Verses = verses.Select((x, i) => new VerseMilestone(this, i, DataTypeManager.Instance.LoadReference(x.Reference), x.Text)).ToList();
			}

			public List<VerseMilestone> Verses { get; }

			/// <summary>
			/// The supersets are simply each verse's own reference.
			/// </summary>
			public override ReadOnlyCollection<DataTypeReference> GetReferenceSupersetsCore() { return Verses.Select(x => x.Reference).ToReadOnlyCollection(); }

			protected override ReadOnlyCollection<ResourceMilestoneQueryResult> FindMilestonesCore(ResourceMilestoneQuery query)
			{
				// One result per verse whose reference intersects the query, each a range of a
				// single milestone. With verses bible.1.1.1 and bible.1.1.2, a query for bible.1.1
				// gives two results.
				return Verses.Where(x => DataTypeUtility.IntersectsWithConversion(x.Reference, query.Reference))
					.Select(x => new ResourceMilestoneQueryResult(CreateMilestoneRange(x), query.Reference, false)).ToReadOnlyCollection();
			}

			/// <summary>
			/// Any intersection is answered by running the same search and checking for a non-empty
			/// result.
			/// </summary>
			protected override bool AnyMilestonesIntersectReferenceCore(DataTypeReference reference) { return FindMilestonesCore(new ResourceMilestoneQuery(reference)).Count != 0; }
			/// <summary>
			/// Both ends are included and compared by position; if msFirst lies after msLast, the
			/// result is empty.
			/// </summary>
			protected override ReadOnlyCollection<ResourceMilestone> GetMilestonesInRangeCore(ResourceMilestone msFirst, ResourceMilestone msLast) { return Verses.Cast<ResourceMilestone>().Where(x => x.CompareTo(msFirst) >= 0 && x.CompareTo(msLast) <= 0).ToReadOnlyCollection(); }
		}

		private sealed class VerseMilestone : ResourceMilestone
		{
			public VerseMilestone(VerseIndex index, int nVerse, DataTypeReference reference, string strText)
				: base(index.Resource)
			{
				m_index = index;
				m_nVerse = nVerse;
				Reference = reference;
				m_text = new VerseText(index.Resource, reference, strText);
			}

			public DataTypeReference Reference { get; }

			public override string SaveToString() { return Reference.SaveToString(); }
			public override ResourceMilestoneIndex Index { get { return m_index; } }
			public override ResourceMilestoneKind Kind { get { return ResourceMilestoneKind.Reference; } }
			public override ResourceTextRange TextRange { get { return m_text; } }
			/// <summary>
			/// The first verse has no previous milestone and the last has no next one; both ends
			/// return null.
			/// </summary>
			public override ResourceMilestone PreviousMilestone { get { return m_nVerse == 0 ? null : m_index.Verses[m_nVerse - 1]; } }
			public override ResourceMilestone NextMilestone { get { return m_nVerse + 1 == m_index.Verses.Count ? null : m_index.Verses[m_nVerse + 1]; } }
			public override ReadOnlyCollection<DataTypeReference> References { get { return ListUtility.CreateReadOnlyCollection(Reference); } }
			public override ReadOnlyCollection<string> Headwords { get { return null; } }
			/// <summary>
			/// The offset counts verses, and each verse is one unit long.
			/// </summary>
			public override int IndexedOffset { get { return m_nVerse; } }
			public override int IndexedLength { get { return 1; } }
			public override bool Equals(ResourceMilestone other) { return ReferenceEquals(this, other); }
			public override bool Equals(object obj) { return ReferenceEquals(this, obj); }
			public override int GetHashCode() { return m_nVerse; }
			/// <summary>
			/// The cast throws InvalidCastException if the other milestone is not a VerseMilestone.
			/// </summary>
			public override int CompareTo(ResourceMilestone other) { return m_nVerse.CompareTo(((VerseMilestone) other).m_nVerse); }

			readonly VerseIndex m_index;
			readonly int m_nVerse;
			readonly VerseText m_text;
		}

		// The verse's text: only its rich-text content (the verse's reference milestone around its "bible" field) is read.
		private sealed class VerseText : ResourceTextRange
		{
			public VerseText(Resource resource, DataTypeReference reference, string strText)
				: base(resource)
			{
				m_reference = reference;
				m_strText = strText;
			}

			protected override ReadOnlyCollection<RichTextElement> GetRichTextContentCore(ResourceRichTextSettings settings, IWorkState state)
			{
				// The elements are the verse's reference milestone start, a field named "bible", a
				// run holding the text, an end element closing the field and a milestone end; the
				// settings and state are not used.
				return new ReadOnlyCollection<RichTextElement>(new RichTextElement[] { new RichTextReferenceMilestoneStart { References = ListUtility.CreateReadOnlyCollection(m_reference) },
					new RichTextField { Fields = ListUtility.CreateReadOnlyCollection("bible") }, new RichTextRun { Text = m_strText }, new RichTextEndElement(), new RichTextMilestoneEnd() });
			}

			public override bool IsEmpty { get { return false; } }
			public override ResourceTextRange Start { get { throw new NotSupportedException(); } }
			public override ResourceTextRange End { get { throw new NotSupportedException(); } }
			public override int IndexedOffset { get { return 0; } }
			/// <summary>
			/// The length is the text's count of UTF-16 characters.
			/// </summary>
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

			readonly DataTypeReference m_reference;
			readonly string m_strText;
		}
	}

	/// <summary>
	/// A resource manager holding the in-memory Bibles it is given (no discovery, revisions or hidden resources).
	/// </summary>
	internal sealed class BiblesResourceManager : ResourceManager
	{
		public BiblesResourceManager(params Resource[] resources)
		{
			// ToDictionary throws ArgumentException when two resources share an id; ids are
			// compared with the default, case-sensitive string comparer.
			m_resources = resources.ToDictionary(x => x.ResourceId);
		}

		protected override Scope OpenResourceCore(string strResourceId, bool bScoped, out Resource resource)
		{
			// An unknown id leaves resource null; bScoped is ignored and no scope is held.
			m_resources.TryGetValue(strResourceId, out resource);
			return Scope.Empty;
		}

		/// <summary>
		/// There are no discovery paths, no revisions (latest number 0) and no hidden resources;
		/// hiding and driver cache folders throw NotSupportedException.
		/// </summary>
		protected override ReadOnlyCollection<string> GetDiscoveryPathsCore() { return ListUtility.CreateReadOnlyCollection<string>(); }
		protected override System.IO.DirectoryInfo GetCacheFolderForDriverCore(ResourceDriver driver) { throw new NotSupportedException(); }
		protected override void UpdateHiddenResourceCore(string strResourceId, string strTitle, bool bIsHidden) { throw new NotSupportedException(); }
		protected override string GetResourceManagerIdCore() { return "bibles"; }
		protected override ReadOnlyCollection<ResourceManagerRevision> GetRevisionsCore(long nOldestKnownRevision, int nMaxRevisions) { return ListUtility.CreateReadOnlyCollection<ResourceManagerRevision>(); }
		protected override long GetLatestRevisionNumberCore() { return 0; }
		protected override HashSet<string> GetHiddenResourceIdsCore(IWorkState state) { return new HashSet<string>(); }
		protected override ReadOnlyCollection<HiddenResourceInfo> GetHiddenResourcesCore(IWorkState state) { return ListUtility.CreateReadOnlyCollection<HiddenResourceInfo>(); }
		protected override bool IsResourceHiddenCore(string strResourceId) { return false; }

		readonly Dictionary<string, Resource> m_resources;
	}
}
