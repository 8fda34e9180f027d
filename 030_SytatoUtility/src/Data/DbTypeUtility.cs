/*
 * Maps a compile-time CLR type to the ADO.NET DbType used for a parameter or column of that type.
 * Each listed value type and its nullable form map to the same DbType, so int and int? both give
 * Int32. Any type not listed, such as an enum or char, falls through to DbType.Object.
 */
using System;
using System.Data;
using System.Diagnostics.CodeAnalysis;

namespace Sytato.Utility.Data
{
	public static class DbTypeUtility
	{
		/// <summary>
		/// Compares typeof(T) for exact equality, so derived types do not match. String and byte[]
		/// are the only reference types recognized: byte[] gives Binary, while a single byte gives
		/// Byte.
		/// </summary>
		public static DbType GetDbTypeForType<T>()
		{
			if (typeof(T) == typeof(string))
				return DbType.String;
			else if (typeof(T) == typeof(int) || typeof(T) == typeof(int?))
				return DbType.Int32;
			else if (typeof(T) == typeof(DateTime) || typeof(T) == typeof(DateTime?))
				return DbType.DateTime;
			else if (typeof(T) == typeof(Boolean) || typeof(T) == typeof(Boolean?))
				return DbType.Boolean;
			else if (typeof(T) == typeof(Byte[]))
				return DbType.Binary;
			else if (typeof(T) == typeof(byte) || typeof(T) == typeof(byte?))
				return DbType.Byte;
			else if (typeof(T) == typeof(decimal) || typeof(T) == typeof(decimal?))
				return DbType.Decimal;
			else if (typeof(T) == typeof(double) || typeof(T) == typeof(double?))
				return DbType.Double;
			else if (typeof(T) == typeof(float) || typeof(T) == typeof(float?))
				return DbType.Single;
			else if (typeof(T) == typeof(Guid) || typeof(T) == typeof(Guid?))
				return DbType.Guid;
			else if (typeof(T) == typeof(long) || typeof(T) == typeof(long?))
				return DbType.Int64;
			else if (typeof(T) == typeof(sbyte) || typeof(T) == typeof(sbyte?))
				return DbType.SByte;
			else if (typeof(T) == typeof(short) || typeof(T) == typeof(short?))
				return DbType.Int16;
			else if (typeof(T) == typeof(uint) || typeof(T) == typeof(uint?))
				return DbType.UInt32;
			else if (typeof(T) == typeof(ulong) || typeof(T) == typeof(ulong?))
				return DbType.UInt64;
			else if (typeof(T) == typeof(ushort) || typeof(T) == typeof(ushort?))
				return DbType.UInt16;
			else
				return DbType.Object;
		}
	}
}
