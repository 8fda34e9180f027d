/*
 * Opens a FileMapping on the file and exposes a view taken at offset 0 as the CachedFileMapping
 * buffer; Dispose releases that view before the mapping it came from.
 */
namespace Sytato.SearchEngine
{
	using System;
	using System.Runtime.InteropServices;
	using Microsoft.Win32.SafeHandles;
	using Sytato.Utility;

	sealed class FileMappingCachedFileMapping : CachedFileMapping
	{
		public FileMappingCachedFileMapping(String path)
			: base(path)
		{
			m_fileMapping = new FileMapping(path);
			m_viewHandle = m_fileMapping.OpenView(0, 0);
		}

		public override SafeBuffer Buffer
		{
			get { return m_viewHandle; }
		}

		protected override void Dispose(Boolean disposing)
		{
			if (disposing)
			{
				DisposableUtility.Dispose(ref m_viewHandle);
				DisposableUtility.Dispose(ref m_fileMapping);
			}
		}

		FileMapping m_fileMapping;
		SafeFileMappingViewHandle m_viewHandle;
	}
}
