using System;
using System.Globalization;

namespace Lorvinix.Sync
{
	/// <summary>
	/// A point in a sync service's changes, as the service renders it: "{revision number}" or
	/// "{revision number},{item id}" (after that item of that revision).
	/// </summary>
	public struct SyncMilestone : IEquatable<SyncMilestone>
	{
		public SyncMilestone(long? revisionNumber, string itemId)
		{
			RevisionNumber = revisionNumber;
			ItemId = itemId;
		}

		public long? RevisionNumber { get; }

		public string ItemId { get; }

		public static SyncMilestone FromRevisionNumberAndItemId(long? revisionNumber, string itemId)
		{
			return new SyncMilestone(revisionNumber, itemId);
		}

		/// <summary>
		/// The milestone of a rendered milestone; null if it isn't one.
		/// </summary>
		public static SyncMilestone? TryParse(string text)
		{
			if (string.IsNullOrEmpty(text))
				return null;
			int comma = text.IndexOf(',');
			string revision = comma < 0 ? text : text.Substring(0, comma);
			long number;
			if (!long.TryParse(revision, NumberStyles.None, CultureInfo.InvariantCulture, out number))
				return null;
			return new SyncMilestone(number, comma < 0 ? null : text.Substring(comma + 1));
		}

		public override string ToString()
		{
			string revision = RevisionNumber?.ToString(CultureInfo.InvariantCulture) ?? "";
			return ItemId == null ? revision : revision + "," + ItemId;
		}

		public bool Equals(SyncMilestone other) => RevisionNumber == other.RevisionNumber && ItemId == other.ItemId;

		public override bool Equals(object obj) => obj is SyncMilestone other && Equals(other);

		public override int GetHashCode() => (RevisionNumber?.GetHashCode() ?? 0) ^ (ItemId?.GetHashCode() ?? 0);
	}
}
