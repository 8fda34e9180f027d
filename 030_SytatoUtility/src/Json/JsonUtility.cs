/*
 * Serializes and deserializes objects with Json.NET, using one shared camel-case contract resolver
 * and a private converter for optional types. Each call builds fresh JsonSerializerSettings, from
 * the output settings when writing or from the input settings when reading. The string,
 * gzip-compressed byte and JToken forms all go through these settings. Clone round-trips a value
 * through a JToken.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace Sytato.Utility.Json
{
    /// <summary>
    /// Converts objects to and from JSON. Property names are written in camel case unless a
    /// property names itself; reading ignores case. Dates are written in ISO 8601.
    /// </summary>
    public static class JsonUtility
    {
        public static string ToJson(this object value)
        {
            // Null settings give compact, unindented output.
            return ToJson(value, null);
        }

        public static string ToJson(object value, JsonOutputSettings settings)
        {
            return JsonConvert.SerializeObject(value, CreateSerializerSettings(settings));
        }

        public static T FromJson<T>(this string json)
        {
            // Null input settings ignore JSON properties that the target type lacks.
            return FromJson<T>(json, null);
        }

        public static T FromJson<T>(this string json, JsonInputSettings settings)
        {
            return (T) FromJson(json, typeof(T), settings);
        }

        public static object FromJson(string json, Type type, JsonInputSettings settings)
        {
            return JsonConvert.DeserializeObject(json, type, CreateSerializerSettings(settings));
        }

        /// <summary>
        /// Returns the JSON as gzip-compressed UTF-8.
        /// </summary>
        public static byte[] ToCompressedJson(this object value)
        {
            using (var memoryStream = new MemoryStream())
            {
                // The writer and the gzip stream must be disposed first, which flushes the text
                // and finishes the gzip data, before ToArray reads the buffer. The gzip stream
                // also closes the memory stream, and ToArray still works on a closed MemoryStream.
                using (var gzipStream = new GZipStream(memoryStream, CompressionMode.Compress))
                using (var writer = new StreamWriter(gzipStream, s_utf8))
                    CreateSerializer(null).Serialize(writer, value);
                return memoryStream.ToArray();
            }
        }

        public static T FromCompressedJson<T>(this byte[] compressedJson)
        {
            // Disposing the StreamReader disposes the gzip stream and, through it, the memory
            // stream.
            using (var reader = new StreamReader(new GZipStream(new MemoryStream(compressedJson), CompressionMode.Decompress), s_utf8))
            using (var jsonReader = new JsonTextReader(reader))
                return CreateSerializer(null).Deserialize<T>(jsonReader);
        }

        /// <summary>
        /// The number of UTF-8 bytes of the JSON.
        /// </summary>
        public static int ToJsonByteCount(this object value)
        {
            // Builds the whole compact string first, then counts its UTF-8 bytes. The count is for
            // the uncompressed JSON, not for ToCompressedJson's bytes.
            return s_utf8.GetByteCount(ToJson(value));
        }

        public static JToken ToJToken(this object value)
        {
            // A null value gives a null reference rather than a JSON null token.
            return value == null ? null : JToken.FromObject(value, CreateSerializer(null));
        }

        public static T FromJToken<T>(this JToken token)
        {
            return token == null ? default(T) : token.ToObject<T>(CreateSerializer(null));
        }

        /// <summary>
        /// Returns a deep copy made through JSON.
        /// </summary>
        public static T Clone<T>(T value)
        {
            if (value == null)
                return default(T);
            var token = value as JToken;
            // A JToken is deep-cloned directly. Any other value round-trips through a JToken, so
            // only the members the serializer writes and reads back survive in the copy.
            return token != null ? (T) (object) token.DeepClone() : FromJToken<T>(ToJToken(value));
        }

        private static JsonSerializer CreateSerializer(JsonOutputSettings settings)
        {
            return JsonSerializer.Create(CreateSerializerSettings(settings));
        }

        /// <summary>
        /// Settings for writing. Indented output is used only when settings are given and
        /// IsIndented is true.
        /// </summary>
        private static JsonSerializerSettings CreateSerializerSettings(JsonOutputSettings settings)
        {
            return new JsonSerializerSettings
            {
                ContractResolver = s_contractResolver,
                Converters = { s_optionalConverter },
                Formatting = settings != null && settings.IsIndented ? Formatting.Indented : Formatting.None,
            };
        }

        private static JsonSerializerSettings CreateSerializerSettings(JsonInputSettings settings)
        {
            // Null settings or IgnoresExtraProperties set to true ignore unknown JSON properties.
            // Only an explicit false makes them an error.
            return new JsonSerializerSettings
            {
                ContractResolver = s_contractResolver,
                Converters = { s_optionalConverter },
                MissingMemberHandling = settings == null || settings.IgnoresExtraProperties ? MissingMemberHandling.Ignore : MissingMemberHandling.Error,
            };
        }

        /// <summary>
        /// Writes an optional value as its value, or null if it has none; a value read is always present.
        /// </summary>
        private sealed class OptionalJsonConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType)
            {
                // IsGenericType is required because ReadJson takes the first generic argument as
                // the type of the inner value.
                return typeof(IOptional).IsAssignableFrom(objectType) && objectType.IsGenericType;
            }

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                // The inner value is deserialized as that generic argument and passed to the
                // type's one-argument constructor.
                return Activator.CreateInstance(objectType, serializer.Deserialize(reader, objectType.GetGenericArguments()[0]));
            }

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                var optional = (IOptional) value;
                // An optional with no value writes a JSON null, so reading that back gives an
                // optional holding the default of its inner type rather than an empty one.
                serializer.Serialize(writer, optional.HasValue ? optional.Value : null);
            }
        }

        private static readonly JsonConverter s_optionalConverter = new OptionalJsonConverter();

        /// <summary>
        /// False means no byte order mark is written, so the compressed output starts directly with
        /// JSON text.
        /// </summary>
        private static readonly Encoding s_utf8 = new UTF8Encoding(false);

        /// <summary>
        /// OverrideSpecifiedNames set to false keeps names given explicitly on a member as written,
        /// and all other names become camel case. One resolver is shared by all settings so that
        /// its cached contracts are reused.
        /// </summary>
        private static readonly IContractResolver s_contractResolver = new DefaultContractResolver
        {
            NamingStrategy = new CamelCaseNamingStrategy { OverrideSpecifiedNames = false },
        };
    }
}
