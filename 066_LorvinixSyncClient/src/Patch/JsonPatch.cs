using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Lorvinix.Sync.Patch
{
	/// <summary>
	/// The changes of a <see cref="JsonPatchableSyncItem{T}"/> against the revision it is based on, as a
	/// JSON merge patch of the item's properties (each changed property with its new value; null removes one).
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

		/// <summary>
		/// The patch that turns one item's content into another's (see <see cref="GetContent"/>).
		/// </summary>
		public static JsonPatch Create(JObject original, JObject changed)
		{
			var changes = new JObject();
			foreach (JProperty property in changed.Properties())
			{
				if (!JToken.DeepEquals(original[property.Name], property.Value))
					changes[property.Name] = property.Value.DeepClone();
			}
			foreach (JProperty property in original.Properties().Where(x => changed[x.Name] == null))
				changes[property.Name] = JValue.CreateNull();
			return new JsonPatch(changes);
		}

		/// <summary>
		/// The content that applying this patch to <paramref name="original"/> gives.
		/// </summary>
		public JObject Apply(JObject original)
		{
			var patched = (JObject) original.DeepClone();
			foreach (JProperty property in Changes.Properties())
			{
				if (property.Value.Type == JTokenType.Null)
					patched.Remove(property.Name);
				else
					patched[property.Name] = property.Value.DeepClone();
			}
			return patched;
		}

		/// <summary>
		/// An item's content as it travels (dates kept as written), without the server's version and epoch
		/// and the patch's own properties.
		/// </summary>
		public static JObject GetContent(SyncItem item)
		{
			return GetContent(item, true);
		}

		/// <summary>
		/// An item's JSON as it travels (dates kept as written), with or without what isn't content.
		/// </summary>
		internal static JObject GetContent(SyncItem item, bool contentOnly)
		{
			var content = JsonConvert.DeserializeObject<JObject>(JsonConvert.SerializeObject(item), new JsonSerializerSettings { DateParseHandling = DateParseHandling.None });
			if (contentOnly)
			{
				foreach (string name in s_notContent)
					content.Remove(name);
			}
			return content;
		}

		static readonly string[] s_notContent = { "version", "epoch", "patch", "patchCheck" };
	}
}
