using System;

namespace Sytato.SearchEngine
{
	/// <summary>
	/// Returned by IndexReader.AddActiveFileReader; disposing it undoes the increment once.
	/// </summary>
	internal sealed class ActiveFileReaderToken : IDisposable
	{
		public void Dispose()
		{
			if (!m_bDisposed)
			{
				m_bDisposed = true;
				IndexReader.DecrementActiveFileReaders();
			}
		}

		bool m_bDisposed;
	}
}
