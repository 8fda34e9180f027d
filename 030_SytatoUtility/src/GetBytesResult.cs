namespace Sytato.Utility
{
	/// <summary>
	/// The result of writing bytes into a caller's buffer: the number of bytes the data needs and
	/// whether they were written (false when the buffer is null or too small).
	/// </summary>
	public struct GetBytesResult
	{
		public GetBytesResult(int nLength, bool bSuccess)
		{
			m_nLength = nLength;
			m_bSuccess = bSuccess;
		}

		/// <summary>
		/// Gets the number of bytes the data needs.
		/// </summary>
		public int Length
		{
			get { return m_nLength; }
		}

		/// <summary>
		/// Gets whether the bytes were written to the buffer.
		/// </summary>
		public bool Success
		{
			get { return m_bSuccess; }
		}

		readonly int m_nLength;
		readonly bool m_bSuccess;
	}
}
