using System;
using Sytato.Utility;
using Lorvinix.Sync;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.UserInputs
{
	/// <summary>
	/// Sync item for the rich text a user entered in a resource; its id joins the resource id and
	/// the chapter path (see <see cref="JoinSyncId"/>).
	/// </summary>
	public sealed class UserInputSyncItem : SyncItem
	{
		/// <summary>
		/// Service name under which these records sync.
		/// </summary>
		public const string ServiceName = "UserInputs";

		public UserInputSyncItem()
		{
		}

		[JsonProperty("richText", NullValueHandling = NullValueHandling.Ignore)]
		public string RichText { get; set; }

		/// <summary>
		/// Joins at a colon; the resource id holds none, so the chapter path may.
		/// </summary>
		public static string JoinSyncId(string resourceId, string chapterPath)
		{
			return resourceId + ":" + chapterPath;
		}

		protected override bool IsEquivalentToCore(SyncItem other)
		{
			var that = other as UserInputSyncItem;
			return that != null && that.RichText == RichText;
		}

		protected override SyncItem CloneCore()
		{
			return new UserInputSyncItem(this);
		}

		protected override void ValidateCore()
		{
			// SyncItem.Validate already requires an id; nothing more is checked.
		}

		private UserInputSyncItem(UserInputSyncItem item)
			: base(item)
		{
			RichText = item.RichText;
		}
	}
}
