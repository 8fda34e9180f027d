using System;
using System.IO;
using Sytato.Utility;

namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// A licensed Sytato package file (e.g. a timeline's .lbxtml), opened by the native file object under the licence
	/// manager, in the form of <see cref="EncryptedVolume"/>: no licence, no file.
	/// </summary>
	public sealed class SytatoFile : IDisposable
	{
		/// <summary>
		/// Opens the file under the licence manager; null if it cannot be opened.
		/// </summary>
		public static SytatoFile TryOpen(LicenseManager licenseManager, string strPath)
		{
			if (licenseManager == null)
				throw new ArgumentNullException("licenseManager");
			if (strPath == null)
				throw new ArgumentNullException("strPath");

			SafeCSytatoFileHandle hFile = SafeCSytatoFileHandle.Create();
			using (var scope = Scope.Create(hFile))
			{
				Verify.IsFalse(hFile.IsInvalid);
				if (hFile.OpenFile(licenseManager.GetCore(), strPath))
				{
					scope.Cancel();
					return new SytatoFile(hFile);
				}
			}

			return null;
		}

		/// <summary>
		/// The path in the package of its start document.
		/// </summary>
		public string GetStartPath()
		{
			return GetHandle().GetStartPath();
		}

		/// <summary>
		/// Opens a file in the package as a stream; an IOException if the package does not hold it.
		/// </summary>
		public Stream OpenStream(string strPath)
		{
			if (strPath == null)
				throw new ArgumentNullException("strPath");

			SafeIStreamProxyHandle hStream = GetHandle().OpenStream(strPath);
			if (hStream.IsInvalid)
				throw new IOException(StringUtility.FormatInvariant("Unable to open stream: {0}", strPath));
			return new BufferedStream(new ComStream(hStream));
		}

		public void Dispose()
		{
			DisposableUtility.Dispose(ref m_hFile);
		}

		private SytatoFile(SafeCSytatoFileHandle hFile)
		{
			m_hFile = hFile;
		}

		private SafeCSytatoFileHandle GetHandle()
		{
			if (m_hFile == null || m_hFile.IsInvalid)
				throw new ObjectDisposedException(GetType().Name);
			return m_hFile;
		}

		private SafeCSytatoFileHandle m_hFile;
	}
}
