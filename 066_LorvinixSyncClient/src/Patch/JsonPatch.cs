using Newtonsoft.Json.Linq;

namespace Lorvinix.Sync.Patch
{
	/// <summary>
	/// The changes of a <see cref="JsonPatchableSyncItem{T}"/> against the revision it is based on, as a
	/// JSON merge patch (an object of the changed properties; null removes one).
	/// </summary>
	public sealed class JsonPatch
	{
		public JsonPatch(JObject changes)
		{
			Changes = changes ?? new JObject();
		}

		public JObject Changes { get; }

		public JsonPatch Clone()
		{
			return new JsonPatch((JObject) Changes.DeepClone());
		}
	}
}
