using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Sytato.Utility
{
	/// <summary>
	/// Helpers for the "write into a caller's buffer" pattern of <see cref="GetBytesHandler"/>: a handler called
	/// with a null buffer only reports the length it needs.
	/// </summary>
	public static class GetBytesUtility
	{
		/// <summary>
		/// Calls the handler once to measure and once to fill a new array of exactly that size.
		/// </summary>
		public static byte[] GetByteArray(GetBytesHandler handler)
		{
			GetBytesResult result = handler(null, 0);
			byte[] aby = new byte[result.Length];
			if (result.Length != 0)
			{
				result = handler(aby, 0);
				if (!result.Success)
					throw new InvalidOperationException("The handler did not write its bytes.");
			}
			return aby;
		}

		/// <summary>
		/// Creates a handler that copies the given bytes.
		/// </summary>
		public static GetBytesHandler CreateHandler(this byte[] abySource)
		{
			if (abySource == null)
				throw new ArgumentNullException("abySource");
			return (aby, nOffset) => CopyBytes(abySource, aby, nOffset);
		}

		/// <summary>
		/// Copies all of <paramref name="abySource"/> to the destination, if it is non-null and large enough.
		/// </summary>
		public static GetBytesResult CopyBytes(this byte[] abySource, byte[] abyDestination, int nDestinationOffset)
		{
			return CopyBytes(abySource, 0, abySource.Length, abyDestination, nDestinationOffset);
		}

		/// <summary>
		/// Copies <paramref name="nCount"/> bytes to the destination, if it is non-null and large enough.
		/// </summary>
		public static GetBytesResult CopyBytes(this byte[] abySource, int nSourceOffset, int nCount, byte[] abyDestination, int nDestinationOffset)
		{
			if (abyDestination == null || nDestinationOffset < 0 || abyDestination.Length - nDestinationOffset < nCount)
				return new GetBytesResult(nCount, false);
			Buffer.BlockCopy(abySource, nSourceOffset, abyDestination, nDestinationOffset, nCount);
			return new GetBytesResult(nCount, true);
		}

		/// <summary>
		/// Writes the handlers' bytes one after another, with <paramref name="abySeparator"/> after each.
		/// </summary>
		public static GetBytesResult JoinBytes(this byte[] aby, int nOffset, byte[] abySeparator, IEnumerable<GetBytesHandler> handlers)
		{
			return JoinBytes(aby, nOffset, null, abySeparator, null, handlers);
		}

		/// <summary>
		/// Writes the handlers' bytes one after another, each followed by <paramref name="abySeparator"/> and then
		/// <paramref name="abyTerminator"/>. Non-null <paramref name="abyPrefix"/> bytes come first, followed by the
		/// terminator. Either array may be null. Changing only the terminator (e.g. a zero byte to a one byte)
		/// gives a key that sorts after every key that shares the earlier parts.
		/// </summary>
		public static GetBytesResult JoinBytes(this byte[] aby, int nOffset, byte[] abyPrefix, byte[] abySeparator, byte[] abyTerminator, params GetBytesHandler[] handlers)
		{
			return JoinBytes(aby, nOffset, abyPrefix, abySeparator, abyTerminator, (IEnumerable<GetBytesHandler>) handlers);
		}

		/// <summary>
		/// As the array overload.
		/// </summary>
		public static GetBytesResult JoinBytes(this byte[] aby, int nOffset, byte[] abyPrefix, byte[] abySeparator, byte[] abyTerminator, IEnumerable<GetBytesHandler> handlers)
		{
			int nLength = 0;
			bool bSuccess = aby != null;

			Action<GetBytesResult> add = result =>
			{
				nLength += result.Length;
				bSuccess &= result.Success;
			};
			Func<GetBytesHandler, GetBytesResult> call = handler => handler(bSuccess ? aby : null, bSuccess ? nOffset + nLength : 0);

			if (abyPrefix != null)
			{
				add(call(CreateHandler(abyPrefix)));
				if (abyTerminator != null)
					add(call(CreateHandler(abyTerminator)));
			}

			foreach (GetBytesHandler handler in handlers ?? Enumerable.Empty<GetBytesHandler>())
			{
				add(call(handler));
				if (abySeparator != null)
					add(call(CreateHandler(abySeparator)));
				if (abyTerminator != null)
					add(call(CreateHandler(abyTerminator)));
			}

			return new GetBytesResult(nLength, bSuccess);
		}

		/// <summary>
		/// Writes the UTF-8 bytes of the string preceded by their count as a 7-bit encoded integer.
		/// </summary>
		public static GetBytesResult GetLengthPrefixedBytesForString(string str, byte[] aby, int nOffset)
		{
			byte[] abyString = Encoding.UTF8.GetBytes(str ?? "");
			byte[] abyLength = BinaryUtility.Get7BitEncodedInt32Bytes(abyString.Length);
			return JoinBytes(aby, nOffset, null, null, null, CreateHandler(abyLength), CreateHandler(abyString));
		}

		/// <summary>
		/// Reads a string written by <see cref="GetLengthPrefixedBytesForString"/> at the start of the bytes.
		/// </summary>
		/// <exception cref="FormatException">The bytes end before the string does.</exception>
		public static string GetStringFromLengthPrefixedBytes(this byte[] aby)
		{
			return GetStringFromLengthPrefixedBytes(aby, 0, out int nBytesRead);
		}

		/// <summary>
		/// Reads a string written by <see cref="GetLengthPrefixedBytesForString"/>.
		/// </summary>
		/// <exception cref="FormatException">The bytes end before the string does.</exception>
		public static string GetStringFromLengthPrefixedBytes(this byte[] aby, int nOffset, out int nBytesRead)
		{
			int nPosition = nOffset;
			int nLength = 0;
			int nShift = 0;
			byte by;
			do
			{
				if (nPosition >= aby.Length || nShift > 28)
					throw new FormatException("Invalid length-prefixed string.");
				by = aby[nPosition++];
				nLength |= (by & 0x7F) << nShift;
				nShift += 7;
			}
			while ((by & 0x80) != 0);

			if (nLength < 0 || aby.Length - nPosition < nLength)
				throw new FormatException("Invalid length-prefixed string.");

			nBytesRead = nPosition - nOffset + nLength;
			return Encoding.UTF8.GetString(aby, nPosition, nLength);
		}
	}
}
