/*
 * Holds one preference as a JSON token on top of the shared sync fields, filling in the base
 * class's comparison, copy and validation hooks; a missing value only fails validation when the
 * item isn't deleted.
 */
using Lorvinix.Sync;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Lorvinix.Preferences
{
	/// <summary>
	/// One synced preference: its value is any JSON.
	/// </summary>
	public sealed class PreferencesSyncItem : SyncItem
	{
		public PreferencesSyncItem()
		{
		}

		[JsonProperty("value", NullValueHandling = NullValueHandling.Ignore)]
		public JToken Value { get; set; }

		protected override bool IsEquivalentToCore(SyncItem other)
		{
			return JToken.DeepEquals(Value, ((PreferencesSyncItem) other).Value);
		}

		protected override SyncItem CloneCore()
		{
			return new PreferencesSyncItem(this);
		}

		protected override void ValidateCore()
		{
			if (Value == null)
				throw new SyncItemException("A preference must have a value.");
		}

		private PreferencesSyncItem(PreferencesSyncItem item)
			: base(item)
		{
			// Deep-cloning keeps later edits to either copy's JSON from showing in the other.
			Value = item.Value?.DeepClone();
		}
	}
}
