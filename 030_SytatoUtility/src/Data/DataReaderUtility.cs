/*
 * Turns raw field values from data records into typed values. CastValue is the single conversion
 * point, and GetValue sends one field through it by index. The GetValues overloads read
 * consecutive fields starting at index 0, into out parameters or a tuple, so the record must
 * already sit on a row. ReadToEnd advances a reader and hands each row to a callback, and one
 * overload stops early when the work is canceled.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Globalization;
using Sytato.Utility.Threading;

namespace Sytato.Utility.Data
{
    /// <summary>
    /// Reads typed values from data records, treating <see cref="DBNull"/> as null.
    /// </summary>
    public static class DataReaderUtility
    {
        /// <summary>
        /// Converts a value read from a database to <typeparamref name="T"/>: null and <see cref="DBNull"/> give
        /// the default value; integers convert to enums and bool; 16-byte blobs and strings convert to Guid.
        /// </summary>
        public static T CastValue<T>(this object value)
        {
            // A NULL column read as a non-nullable value type gives its default, so for int a NULL
            // and a stored 0 look the same; reference and Nullable targets get null.
            if (value == null || value is DBNull)
                return default(T);
            // A value already of the requested type is returned unconverted; a boxed int also
            // matches when T is int?, so nullable reads of the exact stored type skip conversion.
            if (value is T result)
                return result;

            // For Nullable targets the conversion aims at the underlying type and the final cast
            // rewraps it, e.g. a boxed int 5 asked for as long? becomes long 5, then long? 5.
            Type type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            // Going through Int64 lets any integer width, or a numeric string, become an enum;
            // Enum.ToObject does not check that the number is a defined member.
            if (type.IsEnum)
                return (T) Enum.ToObject(type, Convert.ToInt64(value, CultureInfo.InvariantCulture));
            // A byte array must be exactly 16 bytes or the Guid constructor throws; any other
            // value is turned into a string and parsed, so a GUID stored as text also reads back.
            if (type == typeof(Guid))
                return (T) (object) (value is byte[] bytes ? new Guid(bytes) : new Guid(Convert.ToString(value, CultureInfo.InvariantCulture)));
            // Invariant culture keeps text conversions independent of the thread culture, e.g.
            // "1.5" becomes 1.5 as a double; a long 1 becomes true as a bool; an out-of-range
            // number throws OverflowException, and a value without IConvertible throws
            // InvalidCastException.
            return (T) Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Gets the value of the field at <paramref name="index"/> as <typeparamref name="T"/> (see <see cref="CastValue{T}"/>).
        /// </summary>
        public static T GetValue<T>(this IDataRecord record, int index)
        {
            // The record itself throws on an index outside its field count; a NULL field arrives
            // as DBNull and becomes the default through CastValue.
            return CastValue<T>(record.GetValue(index));
        }

        /// <summary>
        /// Reads the fields of the current record, in order, into the out parameters.
        /// </summary>
        public static void GetValues<T1>(this IDataRecord record, out T1 value1)
        {
            // Field positions are fixed from 0 upward, so the query's column order must match the
            // type parameters.
            value1 = GetValue<T1>(record, 0);
        }

        public static void GetValues<T1, T2>(this IDataRecord record, out T1 value1, out T2 value2)
        {
            value1 = GetValue<T1>(record, 0);
            value2 = GetValue<T2>(record, 1);
        }

        /// <summary>
        /// The first fields of the current record, in order, as a tuple.
        /// </summary>
        public static (T1, T2) GetValues<T1, T2>(this IDataRecord record)
        {
            // Same reads as the out-parameter overload, with the fields in tuple order.
            return (GetValue<T1>(record, 0), GetValue<T2>(record, 1));
        }

        public static (T1, T2, T3) GetValues<T1, T2, T3>(this IDataRecord record)
        {
            return (GetValue<T1>(record, 0), GetValue<T2>(record, 1), GetValue<T3>(record, 2));
        }

        public static void GetValues<T1, T2, T3>(this IDataRecord record, out T1 value1, out T2 value2, out T3 value3)
        {
            value1 = GetValue<T1>(record, 0);
            value2 = GetValue<T2>(record, 1);
            value3 = GetValue<T3>(record, 2);
        }

        public static void GetValues<T1, T2, T3, T4>(this IDataRecord record, out T1 value1, out T2 value2, out T3 value3, out T4 value4)
        {
            value1 = GetValue<T1>(record, 0);
            value2 = GetValue<T2>(record, 1);
            value3 = GetValue<T3>(record, 2);
            value4 = GetValue<T4>(record, 3);
        }

        public static void GetValues<T1, T2, T3, T4, T5>(this IDataRecord record, out T1 value1, out T2 value2, out T3 value3, out T4 value4, out T5 value5)
        {
            value1 = GetValue<T1>(record, 0);
            value2 = GetValue<T2>(record, 1);
            value3 = GetValue<T3>(record, 2);
            value4 = GetValue<T4>(record, 3);
            value5 = GetValue<T5>(record, 4);
        }

        public static void GetValues<T1, T2, T3, T4, T5, T6>(this IDataRecord record, out T1 value1, out T2 value2, out T3 value3, out T4 value4, out T5 value5, out T6 value6)
        {
            value1 = GetValue<T1>(record, 0);
            value2 = GetValue<T2>(record, 1);
            value3 = GetValue<T3>(record, 2);
            value4 = GetValue<T4>(record, 3);
            value5 = GetValue<T5>(record, 4);
            value6 = GetValue<T6>(record, 5);
        }

        public static void GetValues<T1, T2, T3, T4, T5, T6, T7>(this IDataRecord record, out T1 value1, out T2 value2, out T3 value3, out T4 value4, out T5 value5, out T6 value6, out T7 value7)
        {
            value1 = GetValue<T1>(record, 0);
            value2 = GetValue<T2>(record, 1);
            value3 = GetValue<T3>(record, 2);
            value4 = GetValue<T4>(record, 3);
            value5 = GetValue<T5>(record, 4);
            value6 = GetValue<T6>(record, 5);
            value7 = GetValue<T7>(record, 6);
        }

        public static void GetValues<T1, T2, T3, T4, T5, T6, T7, T8>(this IDataRecord record, out T1 value1, out T2 value2, out T3 value3, out T4 value4, out T5 value5, out T6 value6, out T7 value7, out T8 value8)
        {
            value1 = GetValue<T1>(record, 0);
            value2 = GetValue<T2>(record, 1);
            value3 = GetValue<T3>(record, 2);
            value4 = GetValue<T4>(record, 3);
            value5 = GetValue<T5>(record, 4);
            value6 = GetValue<T6>(record, 5);
            value7 = GetValue<T7>(record, 6);
            value8 = GetValue<T8>(record, 7);
        }

        public static void GetValues<T1, T2, T3, T4, T5, T6, T7, T8, T9>(this IDataRecord record, out T1 value1, out T2 value2, out T3 value3, out T4 value4, out T5 value5, out T6 value6, out T7 value7, out T8 value8, out T9 value9)
        {
            value1 = GetValue<T1>(record, 0);
            value2 = GetValue<T2>(record, 1);
            value3 = GetValue<T3>(record, 2);
            value4 = GetValue<T4>(record, 3);
            value5 = GetValue<T5>(record, 4);
            value6 = GetValue<T6>(record, 5);
            value7 = GetValue<T7>(record, 6);
            value8 = GetValue<T8>(record, 7);
            value9 = GetValue<T9>(record, 8);
        }

        public static void GetValues<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10>(this IDataRecord record, out T1 value1, out T2 value2, out T3 value3, out T4 value4, out T5 value5, out T6 value6, out T7 value7, out T8 value8, out T9 value9, out T10 value10)
        {
            value1 = GetValue<T1>(record, 0);
            value2 = GetValue<T2>(record, 1);
            value3 = GetValue<T3>(record, 2);
            value4 = GetValue<T4>(record, 3);
            value5 = GetValue<T5>(record, 4);
            value6 = GetValue<T6>(record, 5);
            value7 = GetValue<T7>(record, 6);
            value8 = GetValue<T8>(record, 7);
            value9 = GetValue<T9>(record, 8);
            value10 = GetValue<T10>(record, 9);
        }

        public static void GetValues<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11>(this IDataRecord record, out T1 value1, out T2 value2, out T3 value3, out T4 value4, out T5 value5, out T6 value6, out T7 value7, out T8 value8, out T9 value9, out T10 value10, out T11 value11)
        {
            value1 = GetValue<T1>(record, 0);
            value2 = GetValue<T2>(record, 1);
            value3 = GetValue<T3>(record, 2);
            value4 = GetValue<T4>(record, 3);
            value5 = GetValue<T5>(record, 4);
            value6 = GetValue<T6>(record, 5);
            value7 = GetValue<T7>(record, 6);
            value8 = GetValue<T8>(record, 7);
            value9 = GetValue<T9>(record, 8);
            value10 = GetValue<T10>(record, 9);
            value11 = GetValue<T11>(record, 10);
        }

        /// <summary>
        /// Reads every remaining record, converting each with <paramref name="fnRead"/>.
        /// </summary>
        public static ReadOnlyCollection<T> ReadToEnd<T>(this IDataReader reader, Func<IDataRecord, T> fnRead)
        {
            // Rows are buffered into a list, so the whole result is held in memory before
            // returning.
            var list = new List<T>();
            // Read runs before each callback, so fnRead always sees a current row; a reader
            // already at its end gives an empty collection.
            while (reader.Read())
                list.Add(fnRead(reader));
            // The caller gets a read-only wrapper over the list, not a separate copy.
            return list.AsReadOnly();
        }

        /// <summary>
        /// Reads the remaining records, converting each with <paramref name="fnRead"/>, until they end or the work is canceled.
        /// </summary>
        public static ReadOnlyCollection<T> ReadToEnd<T>(this IDataReader reader, IWorkState workState, Func<IDataRecord, T> fnRead)
        {
            var list = new List<T>();
            // Canceled is checked before Read, so cancelling stops between rows without consuming
            // another one, and the rows read so far are returned instead of an exception.
            while (!workState.Canceled && reader.Read())
                list.Add(fnRead(reader));
            return list.AsReadOnly();
        }
    }
}
