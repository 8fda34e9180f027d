using System;

namespace Lorvinix.SermonWriterApi
{
	/// <summary>
	/// The kind of item a <see cref="SyncId"/> names.
	/// </summary>
	public enum SyncItemKind
	{
		/// <summary>A document's heading (its title and details); rendered as the document id alone.</summary>
		Document,
		/// <summary>A block of a document's content; rendered as "{docId}/blocks/{blockId}".</summary>
		Block,

		DocumentHeading = Document,
	}

	/// <summary>
	/// The sync id of a sermon document's heading or of one of its blocks.
	/// </summary>
	public sealed class SyncId : IEquatable<SyncId>
	{
		/// <summary>
		/// The id of a document's heading.
		/// </summary>
		public static SyncId CreateHeadingId(string docId)
		{
			return new SyncId(SyncItemKind.Document, docId, null);
		}

		/// <summary>
		/// The id of a block of a document.
		/// </summary>
		public static SyncId CreateBlockId(string docId, string blockId)
		{
			if (string.IsNullOrEmpty(blockId) || blockId.IndexOf('/') >= 0)
				throw new ArgumentException("A block id is a non-empty string without '/'.", nameof(blockId));
			return new SyncId(SyncItemKind.Block, docId, blockId);
		}

		/// <summary>
		/// Reads a rendered sync id; throws <see cref="FormatException"/> if it is not one.
		/// </summary>
		public static SyncId Parse(string syncId)
		{
			SyncId result = TryParse(syncId);
			if (result == null)
				throw new FormatException("Not a sermon sync id: '" + syncId + "'.");
			return result;
		}

		/// <summary>
		/// Reads a rendered sync id; null if it is not one.
		/// </summary>
		public static SyncId TryParse(string syncId)
		{
			string[] parts = syncId?.Split('/');
			if (parts == null || parts[0].Length == 0)
				return null;
			if (parts.Length == 1)
				return CreateHeadingId(parts[0]);
			if (parts.Length == 3 && parts[1] == c_blocks && parts[2].Length != 0)
				return CreateBlockId(parts[0], parts[2]);
			return null;
		}

		public SyncItemKind Kind { get; }

		/// <summary>
		/// The id of the document the item belongs to.
		/// </summary>
		public string DocId { get; }

		/// <summary>
		/// The block's id within its document; null for a heading.
		/// </summary>
		public string BlockId { get; }

		public string Render()
		{
			return Kind == SyncItemKind.Block ? DocId + "/" + c_blocks + "/" + BlockId : DocId;
		}

		public override string ToString() => Render();

		public bool Equals(SyncId other) => other != null && other.Render() == Render();

		public override bool Equals(object obj) => Equals(obj as SyncId);

		public override int GetHashCode() => Render().GetHashCode();

		private SyncId(SyncItemKind kind, string docId, string blockId)
		{
			if (string.IsNullOrEmpty(docId) || docId.IndexOf('/') >= 0)
				throw new ArgumentException("A document id is a non-empty string without '/'.", nameof(docId));
			Kind = kind;
			DocId = docId;
			BlockId = blockId;
		}

		const string c_blocks = "blocks";
	}
}
