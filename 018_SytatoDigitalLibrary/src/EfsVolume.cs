using System;
using System.IO;
using Sytato.Utility;

namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// Open an EFS volume and extract the contents.
	/// </summary>
	/// <seealso cref="System.IDisposable"/>
	public sealed class EfsVolume : IDisposable
	{
		/// <summary>
		/// Try to open an EFS volume directory that contains at least its metadata file (this.metadata).
		/// </summary>
		/// <param name="licenseManager">A LicenseManager instance to use to decrypt the memory mapped volume.</param>
		/// <param name="strPath">The file system path to the directory or file containing the data to be extracted.</param>
		/// <returns>
		///   An EfsVolume instance if the volume wad opened; null if <paramref name="strPath"/> is in use and the error
		/// is not surfaced.
		/// </returns>
		public static EfsVolume TryOpen(LicenseManager licenseManager, string strPath)
		{
			return TryOpen(licenseManager, strPath, "this.metadata.xml");
		}

		/// <summary>
		/// Try to open an EFS volume file or directory that is not specified in the volume metadata file (this.metadata).
		/// </summary>
		/// <param name="licenseManager">A LicenseManager instance to use to decrypt the memory mapped volume.</param>
		/// <param name="strPath">The file system path to the directory or file containing the data to be extracted.</param>
		/// <param name="strMetadataPath">Name of the metadata file to open.</param>
		/// <returns>
		///   An EfsVolume instance if the volume wad opened; null if <paramref name="strPath"/> is in use and the
		/// error is not surfaced.
		/// </returns>
		public static EfsVolume TryOpen(LicenseManager licenseManager, string strPath, string strMetadataPath)
		{
			if (licenseManager == null)
				throw new System.ArgumentNullException("licenseManager");

			if (strPath == null)
				throw new System.ArgumentNullException("strPath");

			if (strMetadataPath == null)
				throw new System.ArgumentNullException("strMetadataPath");

			// The scope disposes the new handle unless it is cancelled, which happens only after a
			// successful open.
			SafeEfsVolumeProxyHandle hEfsVolume = NativeMethods.EfsVolumeProxy_New();

			using (var scope = Scope.Create(hEfsVolume))
			{
				Verify.IsFalse(hEfsVolume.IsInvalid);

				// This will also verify the file hash if the path is to a volume.
				bool bSuccess = NativeMethods.EfsVolumeProxy_TryOpenFromFile(hEfsVolume,
					licenseManager.GetCore(), strPath, strMetadataPath);

				if (bSuccess)
				{
					// Ownership of the handle passes to the returned volume.
					scope.Cancel();
					return new EfsVolume(hEfsVolume);
				}
			}

			// On failure the native handle has already been released by the scope.
			return null;
		}

		/// <summary>
		/// Dispose of unmanaged resources
		/// </summary>
		public void Dispose()
		{
			DisposableUtility.Dispose(ref m_hEfsVolume);
		}

		/// <summary>
		/// Open a stream from the volume.
		/// </summary>
		/// <param name="strPath">The path to open.</param>
		/// <returns>A valid stream.</returns>
		/// <exception cref="System.IO.IOException">
		/// <paramref name="strPath"/> is not contained in the volume.
		/// </exception>
		public Stream OpenStream(string strPath)
		{
			Stream stream;
			if (!TryOpenStream(strPath, out stream))
			{
				throw new IOException(
					StringUtility.FormatInvariant("Unable to open stream: '{0}'", strPath));
			}

			return stream;
		}

		/// <summary>
		/// Try to open a stream from the volume.
		/// </summary>
		/// <param name="strPath">The path to open.</param>
		/// <param name="stream">
		///   Will receive a valid stream if the stream is successfully opened; otherwise null.
		/// </param>
		/// <returns><b>true</b> upon success; otherwise <b>false</b>.</returns>
		public bool TryOpenStream(string strPath, out Stream stream)
		{
			if (strPath == null)
				throw new System.ArgumentNullException("strPath");

			SafeIStreamProxyHandle hStream = NativeMethods.EfsVolumeProxy_TryOpenStream(GetEfsVolume(), strPath);

			// An invalid handle means the path is not in the volume, and it is reported as false
			// rather than by throwing.
			stream = hStream.IsInvalid ? null : new ComStream(hStream);
			return stream != null;
		}

		/// <summary>
		/// Create an EfsVolume that is a copy of this one.
		/// </summary>
		/// <returns>An EfsVolume that is a copy of this one.</returns>
		public EfsVolume Clone()
		{
			return new EfsVolume(this);
		}

		/// <summary>
		/// Throws ObjectDisposedException after Dispose, which is checked by every member that uses
		/// the handle.
		/// </summary>
		private SafeEfsVolumeProxyHandle GetEfsVolume()
		{
			if (m_hEfsVolume == null || m_hEfsVolume.IsInvalid)
				throw new ObjectDisposedException(GetType().Name);

			return m_hEfsVolume;
		}

		private EfsVolume(SafeEfsVolumeProxyHandle hEfsVolume)
		{
			m_hEfsVolume = hEfsVolume;
		}

		private EfsVolume(EfsVolume other)
		{
			// The copy gets its own native handle, so each volume must be disposed separately.
			m_hEfsVolume = NativeMethods.EfsVolumeProxy_CopyCtor(other.GetEfsVolume());
		}

		private SafeEfsVolumeProxyHandle m_hEfsVolume;
	}
}
