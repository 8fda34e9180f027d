namespace Sytato.Utility
{
	/// <summary>
	/// The result of writing bits: the number of bits the data needs and whether they were written
	/// (false when there is no writer or too few bits are available).
	/// </summary>
	public struct WriteBitsResult
	{
		public WriteBitsResult(int nLength, bool bSuccess)
		{
			m_nLength = nLength;
			m_bSuccess = bSuccess;
		}

		/// <summary>
		/// Gets the number of bits the data needs.
		/// </summary>
		public int Length
		{
			get { return m_nLength; }
		}

		/// <summary>
		/// Gets whether the bits were written.
		/// </summary>
		public bool Success
		{
			get { return m_bSuccess; }
		}

		readonly int m_nLength;
		readonly bool m_bSuccess;
	}
}
