/*
 * Turns the current row of a data record into a value: a scalar or enum from one column, a record
 * class whose writable properties are set from columns matched by name ignoring case, or a value
 * tuple whose items are read in turn. A shared column index moves left to right through the row,
 * and columns named "null" mark where one tuple item's columns end. Every column value passes
 * through ConvertValue, which turns NULL into null or the type's default and converts text, bytes
 * and numbers to the target type.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using Torbevex.Reflection;

namespace Torbevex.Data
{
	/// <summary>
	/// Reads the current row of a data reader into a scalar, enum, record class or value tuple.
	/// </summary>
	internal sealed class DbRecordReader
	{
		public DbRecordReader(IDataRecord record)
		{
			m_record = record;
		}

		public object Read(Type type)
		{
			int index = 0;
			// At top level a record is not a tuple item, so it takes every remaining column and
			// separator columns are not treated as boundaries.
			return ReadItem(type, ref index, isTupleItem: false);
		}

		private object ReadItem(Type type, ref int index, bool isTupleItem)
		{
			if (IsValueTuple(type))
			{
				var itemTypes = type.GetGenericArguments();
				var items = new object[itemTypes.Length];
				for (int i = 0; i < itemTypes.Length; i++)
				{
					items[i] = ReadItem(itemTypes[i], ref index, isTupleItem: true);
					// After each item a following separator is skipped, so for a tuple of two
					// records over columns id, name, null, id, the first item takes id and name
					// and the second starts at the later id.
					if (index < m_record.FieldCount && IsSeparator(index))
						index++;
				}
				return Activator.CreateInstance(type, items);
			}

			var valueType = Nullable.GetUnderlyingType(type) ?? type;
			if (IsScalar(valueType))
				return ConvertValue(m_record.GetValue(index++), type);

			// a record: the columns up to the next separator (or the end) set the properties of the same name
			int start = index;
			while (index < m_record.FieldCount && !(isTupleItem && IsSeparator(index)))
				index++;
			// A tuple item whose columns are all NULL, or that has no columns, is null; at top
			// level a row of all NULLs still yields a record with default properties.
			if (Enumerable.Range(start, index - start).All(x => m_record.IsDBNull(x)) && (isTupleItem || index - start == 0))
				return null;
			var record = Activator.CreateInstance(valueType);
			var properties = DtoInfo.GetInfo(valueType).Properties.ToDictionary(x => x.Name, StringComparer.OrdinalIgnoreCase);
			for (int i = start; i < index; i++)
			{
				// Columns with no writable property of that name are ignored.
				if (properties.TryGetValue(m_record.GetName(i), out var property) && property.PropertyInfo.CanWrite)
					property.SetValue(record, ConvertValue(m_record.GetValue(i), property.ValueType));
			}
			return record;
		}

		private bool IsSeparator(int index) => string.Equals(m_record.GetName(index), "null", StringComparison.OrdinalIgnoreCase);

		private static bool IsValueTuple(Type type) => type.IsGenericType && typeof(ITuple).IsAssignableFrom(type) && type.IsValueType && type.FullName.StartsWith("System.ValueTuple`", StringComparison.Ordinal);

		private static bool IsScalar(Type type) => type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal) ||
			type == typeof(byte[]) || type == typeof(DateTime) || type == typeof(DateTimeOffset) || type == typeof(Guid) || type == typeof(TimeSpan) || type == typeof(object);

		internal static object ConvertValue(object value, Type type)
		{
			if (value is null || value is DBNull)
				return type.IsValueType && Nullable.GetUnderlyingType(type) == null ? Activator.CreateInstance(type) : null;
			var valueType = Nullable.GetUnderlyingType(type) ?? type;
			if (valueType.IsInstanceOfType(value))
				return value;
			// Text is parsed as the member's name; numbers become the member with that integer
			// value, so 2 maps to the member whose value is 2.
			if (valueType.IsEnum)
				return value is string text ? Enum.Parse(valueType, text) : Enum.ToObject(valueType, Convert.ToInt64(value, CultureInfo.InvariantCulture));
			if (valueType == typeof(Guid))
				return value is byte[] bytes ? new Guid(bytes) : Guid.Parse(value.ToString());
			// Date text without an offset is taken as UTC, and text with one is converted to UTC.
			if (valueType == typeof(DateTime) && value is string dateText)
				return DateTime.Parse(dateText, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);
			return Convert.ChangeType(value, valueType, CultureInfo.InvariantCulture);
		}

		private readonly IDataRecord m_record;
	}
}
