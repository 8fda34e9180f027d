namespace Sytato.Utility
{
	/// <summary>
	/// Joins <see cref="WriteBitsHandler"/>s and fixed bit fields within a budget of available bits. A null writer
	/// only measures: the result has the length and is not a success. Handlers always get the caller's writer and
	/// check the budget themselves; once something does not fit, the result is not a success.
	/// </summary>
	public static class WriteBitsUtility
	{
		public static WriteBitsResult WriteBits(BitWriter writer, ref int nAvailableBits, WriteBitsHandler handler)
		{
			return JoinBits(writer, ref nAvailableBits, null, null, 0, 0, 0, 0, handler);
		}

		/// <summary>
		/// Writes the low <paramref name="nPrefixBitCount"/> bits of <paramref name="nPrefix"/>, then the handler's bits.
		/// </summary>
		public static WriteBitsResult WriteBits(BitWriter writer, ref int nAvailableBits, WriteBitsHandler handler, int nPrefix, int nPrefixBitCount)
		{
			return JoinBits(writer, ref nAvailableBits, null, null, nPrefix, nPrefixBitCount, 0, 0, handler);
		}

		/// <summary>
		/// Writes the optional prefix handler, the prefix bit field, the handlers with the separator bit field between
		/// each two, and the optional suffix handler.
		/// </summary>
		public static WriteBitsResult JoinBits(BitWriter writer, ref int nAvailableBits, WriteBitsHandler prefixHandler, WriteBitsHandler suffixHandler,
			int nPrefix, int nPrefixBitCount, int nSeparator, int nSeparatorBitCount, params WriteBitsHandler[] handlers)
		{
			int nLength = 0;
			bool bSuccess = writer != null;

			if (prefixHandler != null)
				Add(prefixHandler(writer, ref nAvailableBits), ref nLength, ref bSuccess);
			Add(WriteField(bSuccess ? writer : null, ref nAvailableBits, nPrefix, nPrefixBitCount), ref nLength, ref bSuccess);
			for (int i = 0; i < handlers.Length; i++)
			{
				if (i != 0)
					Add(WriteField(bSuccess ? writer : null, ref nAvailableBits, nSeparator, nSeparatorBitCount), ref nLength, ref bSuccess);
				Add(handlers[i](writer, ref nAvailableBits), ref nLength, ref bSuccess);
			}
			if (suffixHandler != null)
				Add(suffixHandler(writer, ref nAvailableBits), ref nLength, ref bSuccess);

			return new WriteBitsResult(nLength, bSuccess);
		}

		private static WriteBitsResult WriteField(BitWriter writer, ref int nAvailableBits, int nValue, int nBitCount)
		{
			if (writer == null || nAvailableBits < nBitCount)
				return new WriteBitsResult(nBitCount, false);
			writer.Write(nValue, nBitCount);
			nAvailableBits -= nBitCount;
			return new WriteBitsResult(nBitCount, true);
		}

		private static void Add(WriteBitsResult result, ref int nLength, ref bool bSuccess)
		{
			nLength += result.Length;
			bSuccess &= result.Success;
		}
	}
}
