/*
 * Json.NET converter that reads any closed ReadOnlyDictionary type. It first deserializes the JSON
 * object into a Dictionary with the same key and value types, then wraps that dictionary.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Newtonsoft.Json;

namespace Sytato.Utility.Json.Converters
{
    /// <summary>
    /// Reads a JSON object into a <see cref="ReadOnlyDictionary{TKey,TValue}"/>, which Json.NET
    /// cannot fill itself. Writing is left to Json.NET.
    /// </summary>
    public sealed class ReadOnlyDictionaryJsonConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return objectType.IsGenericType && objectType.GetGenericTypeDefinition() == typeof(ReadOnlyDictionary<,>);
        }

        /// <summary>
        /// Json.NET calls WriteJson only when CanWrite is true, so returning false leaves writing
        /// to its default dictionary handling.
        /// </summary>
        public override bool CanWrite
        {
            get { return false; }
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null)
                return null;
            // For example, ReadOnlyDictionary<string, int> gives Dictionary<string, int>, which
            // the serializer fills from the object's properties.
            Type dictionaryType = typeof(Dictionary<,>).MakeGenericType(objectType.GetGenericArguments());
            // Activator calls the ReadOnlyDictionary constructor that takes an IDictionary. The
            // wrapper holds the new dictionary, which nothing else references.
            return Activator.CreateInstance(objectType, serializer.Deserialize(reader, dictionaryType));
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }
    }
}
