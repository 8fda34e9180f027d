using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.Utility;
using Lorvinix.Sync;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.ReadingProgress
{
	/// <summary>
	/// Sync item for the parts of one version of a resource that the user has read. Its id joins
	/// the resource id and the version (see <see cref="ConvertSyncIdToResourceVersionPair"/>).
	/// </summary>
	public sealed class ReadingProgressSyncItem : SyncItem
	{
		public ReadingProgressSyncItem()
		{
		}

		[JsonProperty("resourceId", NullValueHandling = NullValueHandling.Ignore)]
		public string ResourceId { get; set; }

		[JsonProperty("resourceVersion", NullValueHandling = NullValueHandling.Ignore)]
		public string ResourceVersion { get; set; }

		[JsonProperty("ranges", NullValueHandling = NullValueHandling.Ignore)]
		public ReadOnlyCollection<ReadingProgressRange> Ranges { get; set; }

		/// <summary>
		/// Splits an id "resourceId|version" at its last '|' (the separator is chosen here; resource
		/// ids and versions hold none).
		/// </summary>
		public static ResourceVersionPair ConvertSyncIdToResourceVersionPair(string syncId)
		{
			int index = syncId == null ? -1 : syncId.LastIndexOf('|');
			if (index <= 0)
				throw new SyncItemException("Reading progress id must be a resource id and a version joined by '|'.");
			return new ResourceVersionPair(syncId.Substring(0, index), syncId.Substring(index + 1));
		}

		/// <summary>
		/// Sorts the ranges and joins those that overlap or touch, so that no two results overlap.
		/// </summary>
		public static ReadOnlyCollection<ReadingProgressRange> ConsolidateRanges(IEnumerable<ReadingProgressRange> ranges)
		{
			var result = new List<ReadingProgressRange>();
			foreach (var range in ranges.OrderBy(x => x.StartPosition))
			{
				var last = result.LastOrDefault();
				if (last != null && range.StartPosition <= last.EndPosition)
					last.EndPosition = Math.Max(last.EndPosition, range.EndPosition);
				else
					result.Add(new ReadingProgressRange { StartPosition = range.StartPosition, EndPosition = range.EndPosition });
			}
			return result.AsReadOnly();
		}

		protected override bool IsEquivalentToCore(SyncItem other)
		{
			var that = other as ReadingProgressSyncItem;
			return that != null && that.ResourceId == ResourceId && that.ResourceVersion == ResourceVersion
				&& GetBounds(Ranges).SequenceEqual(GetBounds(that.Ranges));
		}

		private static IEnumerable<Tuple<int, int>> GetBounds(IEnumerable<ReadingProgressRange> ranges)
		{
			return (ranges ?? Enumerable.Empty<ReadingProgressRange>()).Select(x => Tuple.Create(x.StartPosition, x.EndPosition));
		}

		protected override SyncItem CloneCore()
		{
			return new ReadingProgressSyncItem(this);
		}

		protected override void ValidateCore()
		{
			ConvertSyncIdToResourceVersionPair(Id);
		}

		private ReadingProgressSyncItem(ReadingProgressSyncItem item)
			: base(item)
		{
			ResourceId = item.ResourceId;
			ResourceVersion = item.ResourceVersion;
			Ranges = item.Ranges;
		}
	}

	/// <summary>
	/// A resource id and one of its versions, as a reading progress id names them.
	/// </summary>
	public sealed class ResourceVersionPair
	{
		public ResourceVersionPair(string resource, string version)
		{
			Resource = resource;
			Version = version;
		}

		public string Resource { get; }

		public string Version { get; }
	}
}
