using System;
using Torbevex.NotesApi.v1;

namespace Torbevex.NotesApi.Core
{
	/// <summary>
	/// The kind of document a sync item belongs to.
	/// </summary>
	public enum SyncDocKind
	{
		Note,
		Notebook,
	}

	/// <summary>
	/// The id of a sync item: the id of its document and the kind of the item, rendered "docId/kind"
	/// (e.g. "12/content").
	/// </summary>
	public sealed class SyncId : IEquatable<SyncId>
	{
		public SyncId(string docId, SyncItemKind kind)
		{
			if (string.IsNullOrEmpty(docId) || docId.IndexOf('/') != -1)
				throw new ArgumentException("Invalid doc ID.", nameof(docId));
			DocId = docId;
			Kind = kind;
		}

		public string DocId { get; }

		public SyncItemKind Kind { get; }

		/// <summary>
		/// The kind of the document (notebook items and headings belong to notebooks).
		/// </summary>
		public SyncDocKind DocKind => Kind == SyncItemKind.Notebook || Kind == SyncItemKind.NotebookHeading ? SyncDocKind.Notebook : SyncDocKind.Note;

		public SyncId WithKind(SyncItemKind kind) => new SyncId(DocId, kind);

		public static SyncId TryParse(string text)
		{
			int slash = text?.LastIndexOf('/') ?? -1;
			if (slash <= 0 || !Enum.TryParse(text.Substring(slash + 1), true, out SyncItemKind kind) || !Enum.IsDefined(typeof(SyncItemKind), kind) ||
				char.IsDigit(text[slash + 1]) || text.Substring(0, slash).IndexOf('/') != -1)
			{
				return null;
			}
			return new SyncId(text.Substring(0, slash), kind);
		}

		public static SyncId Parse(string text) => TryParse(text) ?? throw new FormatException("Invalid sync ID: " + text);

		public override string ToString() => DocId + "/" + char.ToLowerInvariant(Kind.ToString()[0]) + Kind.ToString().Substring(1);

		public bool Equals(SyncId other) => other != null && DocId == other.DocId && Kind == other.Kind;

		public override bool Equals(object obj) => Equals(obj as SyncId);

		public override int GetHashCode() => DocId.GetHashCode() * 31 + (int) Kind;
	}
}
