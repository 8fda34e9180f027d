namespace Sytato.SearchEngine
{
	using System;
	using System.Runtime.InteropServices;

	/// <summary>
	/// A read-only view of a whole index file, kept open by IndexInfo while readers share it.
	/// </summary>
	abstract class CachedFileMapping : IDisposable
	{
		protected CachedFileMapping(String path)
		{
			m_path = path;
		}

		public String Path
		{
			get { return m_path; }
		}

		public abstract SafeBuffer Buffer { get; }

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected abstract void Dispose(Boolean disposing);

		readonly String m_path;
	}
}
