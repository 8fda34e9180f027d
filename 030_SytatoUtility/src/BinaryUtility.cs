using System;
using System.Collections.Generic;
using System.IO;

namespace Sytato.Utility
{
	/// <summary>
	/// Variable-length integers for <see cref="BinaryReader"/> and <see cref="BinaryWriter"/>: seven bits a byte,
	/// low bits first, the high bit set on every byte but the last.
	/// </summary>
	public static class BinaryUtility
	{
		public static void Write7BitEncodedInt32(this BinaryWriter writer, int nValue)
		{
			writer.Write(Get7BitEncodedInt32Bytes(nValue));
		}

		/// <exception cref="FormatException">The encoding is longer than five bytes.</exception>
		public static int Read7BitEncodedInt32(this BinaryReader reader)
		{
			int nValue = 0;
			int nShift = 0;
			byte by;
			do
			{
				if (nShift > 28)
					throw new FormatException("Invalid 7-bit encoded integer.");
				by = reader.ReadByte();
				nValue |= (by & 0x7F) << nShift;
				nShift += 7;
			}
			while ((by & 0x80) != 0);
			return nValue;
		}

		internal static byte[] Get7BitEncodedInt32Bytes(int nValue)
		{
			var list = new List<byte>(5);
			uint uValue = unchecked((uint) nValue);
			while (uValue >= 0x80)
			{
				list.Add((byte) (uValue | 0x80));
				uValue >>= 7;
			}
			list.Add((byte) uValue);
			return list.ToArray();
		}
	}
}
