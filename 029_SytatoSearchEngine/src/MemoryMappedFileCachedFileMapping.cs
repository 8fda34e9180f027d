/*
 * Maps the file read-only through System.IO.MemoryMappedFiles and exposes the view accessor's safe
 * handle as the CachedFileMapping buffer. A view size of 0 maps the whole file.
 */
namespace Sytato.SearchEngine
{
	using System;
	using System.Runtime.InteropServices;
	using System.IO.MemoryMappedFiles;
	using Microsoft.Win32.SafeHandles;
	using Sytato.Utility;

	sealed class MemoryMappedFileCachedFileMapping : CachedFileMapping
	{
		public MemoryMappedFileCachedFileMapping(String path)
			: base(path)
		{
			m_file = MemoryMappedFile.CreateFromFile(path, System.IO.FileMode.Open, null, 0, MemoryMappedFileAccess.Read);
			m_viewAccessor = m_file.CreateViewAccessor(0, 0, MemoryMappedFileAccess.Read);
			m_viewHandle = m_viewAccessor.SafeMemoryMappedViewHandle;
			// Mono rounds the view up to whole pages; the buffer is cut to the file, so reading past its end fails.
			m_viewHandle.Initialize((ulong) new System.IO.FileInfo(path).Length);
		}

		public override SafeBuffer Buffer
		{
			get { return m_viewHandle; }
		}

		/// <summary>
		/// Resources are released in reverse order of creation (handle, accessor, file), so no
		/// object outlives the one it was created from.
		/// </summary>
		protected override void Dispose(Boolean disposing)
		{
			if (disposing)
			{
				DisposableUtility.Dispose(ref m_viewHandle);
				DisposableUtility.Dispose(ref m_viewAccessor);
				DisposableUtility.Dispose(ref m_file);
			}
		}

		MemoryMappedFile m_file;
		MemoryMappedViewAccessor m_viewAccessor;
		SafeMemoryMappedViewHandle m_viewHandle;
	}
}
