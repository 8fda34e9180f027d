/*
 * Tests notes anchored to text ranges of a resource, using a minimal Resource subclass and range
 * and position subclasses that carry nothing but an integer offset. SaveToString gives the offset
 * as text, and FakeResource.LoadTextRangeCore parses such text back into a new range. Equality,
 * hashing and ordering in both subclasses use the offset alone. The first test builds its own
 * DocumentManager in a separate folder, with a resource manager given the resource, and the second
 * uses the class's shared manager with an indexer in the shared folder.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Sytato.DigitalLibrary.Documents.Notes;
using Sytato.RichText;
using Sytato.SearchEngine;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.Threading;
using Xunit;

namespace Sytato.DigitalLibrary.Documents.Tests
{
	public sealed partial class DocumentsTests
	{
		// Notes on text ranges of a resource keep the resource and their range (loaded again from the resource); the notes
		// manager puts a note added on an earlier range before the saved one (their places in the resource).
		[Fact]
		public void TextRangeNotesKeepTheirRangeInResourceOrder()
		{
			// This folder gives the test its own store and resource manager apart from the shared
			// m_manager, and the finally block deletes it whether or not the assertions pass.
			string folder = m_folder + "-ranges";
			Directory.CreateDirectory(folder);
			try
			{
				var resource = new FakeResource();
				// TestResourceManager is handed this resource, which is where a saved range's text
				// can be turned back into a range on reopen.
				using (var manager = new DocumentManager(ConnectorProviderFactory.CreateLocalFileDatabaseFactory(folder), "user", x => true, new TestResourceManager(resource), s_kinds, null))
				{
					var document = (NotesDocument) manager.CreateNewDocument(NotesDocument.DocumentKind);
					document.InsertNote(0, Note.Create(new FakeTextRange(resource, 50)));
					document.Save();
					string documentId = document.Info.DocumentId;
					document.Dispose();

					var notesManager = (NotesManager) manager.GetDocumentKindManager(NotesDocument.DocumentKind);
					// This note is added through the notes manager, not the open document.
					// Whichever of CompareTo or Position the manager uses to place it, offset 10
					// sorts before 50, so it lands ahead of the note saved first.
					notesManager.AddNote(documentId, Note.Create(new FakeTextRange(resource, 10)));

					using (var reopened = manager.TryOpenDocument<NotesDocument>(documentId))
					{
						Assert.All(reopened.Notes, x => Assert.Equal("LLS:TESTRESOURCE", ((TextRangeNote) x).ResourceId));
						// Offsets 10 then 50 show both the order and that each range was rebuilt
						// from its saved text.
						Assert.Equal(new[] { 10, 50 }, reopened.Notes.Select(x => ((TextRangeNote) x).TextRange.IndexedOffset));
					}
				}
			}
			finally
			{
				Directory.Delete(folder, true);
			}
		}

		// Indexing a notes document leaves its notes their text ranges.
		[Fact]
		public void IndexingKeepsTheNotesTextRanges()
		{
			using (var document = (NotesDocument) m_manager.CreateNewDocument(NotesDocument.DocumentKind))
			{
				document.InsertNote(0, Note.Create(new FakeTextRange(new FakeResource(), 50)));
				// The index is written under the shared folder as notes-index; the info and
				// indexer are disposed before the assertion runs.
				using (var info = new FileSystemIndexInfo(m_folder, "notes-index"))
				using (var indexer = new Indexer(info))
					document.Index(indexer, WorkState.None);
				// The offset is read from the still-open document after indexing, so 50 here shows
				// Index left the range object as it was.
				Assert.Equal(50, ((TextRangeNote) document.Notes.Single()).TextRange.IndexedOffset);
			}
		}

		sealed class FakeResource : Resource
		{
			/// <summary>
			/// This is the id the first test expects every reopened note to report.
			/// </summary>
			public override string ResourceId => "LLS:TESTRESOURCE";
			public override string Version => "1";
			protected override ReadOnlyCollection<ResourceMilestoneIndex> GetMilestoneIndexesCore() => new ReadOnlyCollection<ResourceMilestoneIndex>(new ResourceMilestoneIndex[0]);
			protected override LibraryCatalogSubmitRecordInfo GetLibraryCatalogInfoCore() => null;
			/// <summary>
			/// This is the inverse of SaveToString on the range and the position. The saved text is
			/// the offset, so int.Parse rebuilds the range, and text that is not an integer throws
			/// FormatException.
			/// </summary>
			protected override ResourceTextRange LoadTextRangeCore(string strSaved) => new FakeTextRange(this, int.Parse(strSaved));
		}

		// A range of one character at an offset of a resource of 100 characters; its place is the offset as a percentage.
		sealed class FakeTextRange : ResourceTextRange
		{
			public FakeTextRange(Resource resource, int offset) : base(resource) => m_offset = offset;
			public override bool IsEmpty => false;
			/// <summary>
			/// Start and End return the range itself, since it covers a single character.
			/// </summary>
			public override ResourceTextRange Start => this;
			public override ResourceTextRange End => this;
			public override int IndexedOffset => m_offset;
			public override int IndexedLength => 1;
			public override string SaveToString() => m_offset.ToString();
			/// <summary>
			/// Only the offset is compared, so two ranges at the same offset are equal even if they
			/// belong to different resources; GetHashCode follows the same rule.
			/// </summary>
			public override bool Equals(ResourceTextRange other) => other is FakeTextRange range && range.m_offset == m_offset;
			public override bool Equals(object obj) => Equals(obj as ResourceTextRange);
			public override int GetHashCode() => m_offset;
			/// <summary>
			/// This compares against other.IndexedOffset, so it orders this range against any kind
			/// of range, not just its own.
			/// </summary>
			public override int CompareTo(ResourceTextRange other) => m_offset.CompareTo(other.IndexedOffset);
			/// <summary>
			/// A new position with the same offset is built on every get.
			/// </summary>
			public override ResourcePosition Position => new FakePosition(Resource, m_offset);
			/// <summary>
			/// The range never expands or moves. It intersects only a range equal to it, its union
			/// with anything is itself, and subtracting anything leaves an empty list.
			/// </summary>
			protected override ResourceTextRange ExpandCore(ResourceTextUnit unit) => this;
			protected override ResourceTextRange MoveCore(ResourceTextUnit unit, int nUnitsToMove) => this;
			protected override ResourceTextRange FindNearbyCore(string strFindText, TextDirection direction, IWorkState state) => null;
			protected override ReadOnlyCollection<ResourceTextRange> MultiFindTextCore(IEnumerable<string> seqText, string strFieldFilter) => new ReadOnlyCollection<ResourceTextRange>(new ResourceTextRange[0]);
			protected override bool IntersectsCore(ResourceTextRange tr) => Equals(tr);
			protected override ResourceTextRange IntersectCore(ResourceTextRange tr) => Equals(tr) ? this : null;
			protected override ResourceTextRange UnionCore(ResourceTextRange tr) => this;
			protected override ReadOnlyCollection<ResourceTextRange> MinusCore(ResourceTextRange tr) => new ReadOnlyCollection<ResourceTextRange>(new ResourceTextRange[0]);
			protected override ReadOnlyCollection<RichTextElement> GetRichTextContentCore(ResourceRichTextSettings settings, IWorkState state) => new ReadOnlyCollection<RichTextElement>(new RichTextElement[0]);

			readonly int m_offset;
		}

		sealed class FakePosition : ResourcePosition
		{
			public FakePosition(Resource resource, int offset) : base(resource) => m_offset = offset;
			public override ResourceDisplayArticle DisplayArticle => null;
			public override ResourceContentsEntry ContentsEntry => null;
			public override ResourceTextRange TextRange => new FakeTextRange(Resource, m_offset);
			public override int? IndexedOffset => m_offset;
			/// <summary>
			/// The offset is returned unchanged as the relative position; in a resource of 100
			/// characters that is its percentage, so offset 50 gives 50.
			/// </summary>
			public override float? RelativeResourcePosition => m_offset;
			public override string SaveToString() => m_offset.ToString();
			public override bool Equals(ResourcePosition other) => other is FakePosition position && position.m_offset == m_offset;
			public override bool Equals(object obj) => Equals(obj as ResourcePosition);
			public override int GetHashCode() => m_offset;
			/// <summary>
			/// A position with no offset compares as 0, so this position at offset 10 sorts after
			/// it.
			/// </summary>
			public override int CompareTo(ResourcePosition other) => m_offset.CompareTo(other.IndexedOffset ?? 0);

			readonly int m_offset;
		}
	}
}
