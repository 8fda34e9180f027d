using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace Lorvinix.SermonWriterApi
{
	/// <summary>
	/// The JSON form of the sync items as the service sends and keeps them: the item's properties in camel case
	/// (nulls left out, enums by name), with "id" (the rendered sync id), "del", "mod", "version" and "epoch".
	/// </summary>
	internal static class SermonWriterSyncItemJson
	{
		public static JObject ToJson(SermonWriterSyncItem item)
		{
			JObject json = JObject.FromObject(item, s_serializer);
			json.Remove("renderedSyncId");
			Rename(json, "syncId", "id");
			Rename(json, "isDeleted", "del");
			Rename(json, "modifiedDate", "mod");
			return json;
		}

		/// <summary>
		/// The item of a JSON object: a <see cref="DocumentHeadingSyncItem"/> or a <see cref="BlockSyncItem"/> as its id names.
		/// </summary>
		public static SermonWriterSyncItem FromJson(JObject json)
		{
			var copy = (JObject) json.DeepClone();
			SyncId syncId = SyncId.Parse((string) copy["id"]);
			Rename(copy, "id", "syncId");
			Rename(copy, "del", "isDeleted");
			Rename(copy, "mod", "modifiedDate");
			return syncId.Kind == SyncItemKind.Block ? (SermonWriterSyncItem) copy.ToObject<BlockSyncItem>(s_serializer) : copy.ToObject<DocumentHeadingSyncItem>(s_serializer);
		}

		/// <summary>
		/// What the item holds, without what the sync gives it.
		/// </summary>
		public static JObject ToContent(SermonWriterSyncItem item)
		{
			JObject json = ToJson(item);
			foreach (string name in new[] { "id", "del", "mod", "version", "epoch" })
				json.Remove(name);
			return json;
		}

		private static void Rename(JObject json, string from, string to)
		{
			JToken value = json[from];
			json.Remove(from);
			if (value != null)
				json[to] = value;
		}

		private sealed class SyncIdConverter : JsonConverter<SyncId>
		{
			public override void WriteJson(JsonWriter writer, SyncId value, JsonSerializer serializer) => writer.WriteValue(value.Render());

			public override SyncId ReadJson(JsonReader reader, Type objectType, SyncId existingValue, bool hasExistingValue, JsonSerializer serializer)
			{
				return reader.TokenType == JsonToken.Null ? null : SyncId.Parse((string) reader.Value);
			}
		}

		static readonly JsonSerializer s_serializer = JsonSerializer.Create(new JsonSerializerSettings
		{
			ContractResolver = new CamelCasePropertyNamesContractResolver(),
			NullValueHandling = NullValueHandling.Ignore,
			DateParseHandling = DateParseHandling.None,
			Converters = { new SyncIdConverter(), new StringEnumConverter(new CamelCaseNamingStrategy()) },
		});
	}
}
