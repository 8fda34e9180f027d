using System;
using System.Linq;

namespace Torbevex.GuidedLearningApi.Sync.v1.Client
{
	/// <summary>
	/// The kind of a synced item. A plan is synced as its heading, so <see cref="Plan"/> names the same kind.
	/// </summary>
	public enum SyncItemKind
	{
		Heading,
		Schedule,
		Progress,

		Plan = Heading,
	}

	/// <summary>
	/// The id of a synced item: its kind and the document id of its plan, written "heading/{docId}", "schedule/{docId}"
	/// or "progress/{docId}".
	/// </summary>
	public sealed class SyncId : IEquatable<SyncId>
	{
		public static SyncId CreateHeadingId(string docId) => new SyncId(SyncItemKind.Heading, docId);

		public static SyncId CreateScheduleId(string docId) => new SyncId(SyncItemKind.Schedule, docId);

		public static SyncId CreateProgressId(string docId) => new SyncId(SyncItemKind.Progress, docId);

		/// <summary>
		/// The id that the text renders; throws <see cref="FormatException"/> when it isn't one.
		/// </summary>
		public static SyncId Parse(string text) => TryParse(text) ?? throw new FormatException("Not a guided learning sync id: '" + text + "'.");

		/// <summary>
		/// The id that the text renders, or null.
		/// </summary>
		public static SyncId TryParse(string text)
		{
			int slash = text?.IndexOf('/') ?? -1;
			if (slash <= 0 || slash == text.Length - 1)
				return null;
			string prefix = text.Substring(0, slash);
			int kind = Array.IndexOf(s_prefixes, prefix);
			return kind < 0 ? null : new SyncId((SyncItemKind) kind, text.Substring(slash + 1));
		}

		public SyncItemKind Kind { get; }

		/// <summary>
		/// The document id that the server gave the plan.
		/// </summary>
		public string DocId { get; }

		public override string ToString() => s_prefixes[(int) Kind] + "/" + DocId;

		public bool Equals(SyncId other) => other != null && other.Kind == Kind && other.DocId == DocId;

		public override bool Equals(object obj) => Equals(obj as SyncId);

		public override int GetHashCode() => ToString().GetHashCode();

		private SyncId(SyncItemKind kind, string docId)
		{
			if (string.IsNullOrEmpty(docId) || docId.Contains('/'))
				throw new ArgumentException("Not a document id: '" + docId + "'.", nameof(docId));
			Kind = kind;
			DocId = docId;
		}

		private static readonly string[] s_prefixes = { "heading", "schedule", "progress" };
	}
}
