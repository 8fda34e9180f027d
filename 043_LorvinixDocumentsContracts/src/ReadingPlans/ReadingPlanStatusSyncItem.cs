using System;
using Lorvinix.Sync;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.ReadingPlans
{
	/// <summary>
	/// The user's progress in a reading plan (its id is the plan's): the indexes of the read sessions as
	/// comma-separated indexes and runs ("0-2,4").
	/// </summary>
	public sealed class ReadingPlanStatusSyncItem : SyncItem
	{
		public const string ServiceName = "ReadingPlanStatuses";

		public ReadingPlanStatusSyncItem()
		{
		}

		[JsonProperty("readSessions", NullValueHandling = NullValueHandling.Ignore)]
		public string ReadSessions { get; set; }

		[JsonProperty("resourceId", NullValueHandling = NullValueHandling.Ignore)]
		public string ResourceId { get; set; }

		protected override bool IsEquivalentToCore(SyncItem other)
		{
			var o = other as ReadingPlanStatusSyncItem;
			return o != null && ReadSessions == o.ReadSessions && ResourceId == o.ResourceId;
		}

		protected override SyncItem CloneCore()
		{
			return new ReadingPlanStatusSyncItem(this);
		}

		protected override void ValidateCore()
		{
		}

		private ReadingPlanStatusSyncItem(ReadingPlanStatusSyncItem source)
			: base(source)
		{
			ReadSessions = source.ReadSessions;
			ResourceId = source.ResourceId;
		}
	}
}
