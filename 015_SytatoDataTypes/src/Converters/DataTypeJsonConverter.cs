/*
 * Writes a DataType to JSON as its Name string and reads it back by looking up the trimmed name in
 * DataTypeManager.Instance.DataTypes, with no alias lookup. Reading throws
 * JsonSerializationException for a null value, an unknown name, or a type that does not fit the
 * requested one.
 */
using System;
using Sytato.Utility;
using Newtonsoft.Json;

namespace Sytato.DataTypes.Converters
{
    public sealed class DataTypeJsonConverter : JsonConverter
    {
        public override bool CanConvert (Type objectType)
        {
            return typeof (DataType).IsAssignableFrom (objectType);
        }

        public override void WriteJson (JsonWriter writer, object value, JsonSerializer serializer)
        {
            writer.WriteValue (((DataType) value).Name);
        }

        public override object ReadJson (JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            string strName = serializer.Deserialize<string> (reader);
            // A JSON null deserializes to a null string, so it is rejected here rather than
            // returned.
            if (strName == null)
                throw new JsonSerializationException ("JSON has no content");

            strName = strName.Trim ();
            if (!DataTypeManager.Instance.DataTypes.TryGetValue (strName, out DataType dt))
                throw new JsonSerializationException (StringUtility.FormatInvariant ("JSON contains an unknown data type '{0}'", new object[] { strName }));

            Type typeDataType = dt.GetType ();
            // This catches a registered name whose DataType subclass does not fit the declared
            // target type.
            if (!objectType.IsAssignableFrom (typeDataType))
                throw new JsonSerializationException (StringUtility.FormatInvariant ("JSON contains data type '{0}' but expected data type '{1}'", new object[] { typeDataType.Name, objectType.Name }));

            return dt;
        }
    }
}
