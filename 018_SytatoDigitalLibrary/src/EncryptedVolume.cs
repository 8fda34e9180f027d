using System;
using System.Data;
using System.IO;
using Sytato.Utility;
using Sytato.Utility.SQLite;

namespace Sytato.DigitalLibrary
{
	/// <summary>
	///   An Encrypted Volume file is an encrypted archive containing arbitrary resources.
	/// </summary>
	/// <remarks>
	///   <para>
	///   Volumes/EVF (encrypted volume file) are similar in concept to ZIP files, CAB files, the MPQ files used in
	/// games such as Diablo, Warcraft, and Starcraft. In fact, this document borrows liberally from the MPQ format
	/// document because it is public, very comprehensive, and because we are taking a very similar approach to the
	/// general concepts of data compression and encryption.
	///   </para>
	///   <para>
	///   EVF files are designed to encapsulate the data files for a given digital resource and to encrypt the data
	/// therein in such a way that the resource is accessible only to those owning resource-specific keys derived
	/// from archived licenses.
	///   </para>
	///   <para>
	///   The resource package is represented as a directory containing a manifest file and a number of sub-
	/// directories containing data files.
	///   </para>
	///   <para>
	///   Within the standard resource package, the "manifest.evf" file contains information regarding all data files
	/// that are eligible for inclusion in the corresponding volume file (the actual volume file is created by
	/// software that is not yet available as of the time of this writing). The data files themselves are subject
	/// to a 0% to 100% random element, meaning that the output of the packaging process (the volume) will only
	/// actually contain a subset of these files. This is to ensure that any files for which support is not required
	/// is not included in the resulting volume, providing resource owners with an element of control over the
	/// resource contents.
	///   </para>
	/// </remarks>
	public sealed class EncryptedVolume : IDisposable
	{
		/// <summary>
		/// Opens an encrypted volume and return an instance of EncryptedVolume.
		/// </summary>
		/// <param name="licenseManager">A LicenseManager instance to be used to decrypt the volume.</param>
		/// <param name="strPath">The path to the encrypted volume to open.</param>
		/// <returns>
		///   An EncryptedVolume instance if the volume wad opened; null if <paramref name="strPath"/> is in use and
		/// the error is not surfaced.
		/// </returns>
		public static EncryptedVolume TryOpen(LicenseManager licenseManager, string strPath)
		{
			if (licenseManager == null)
				throw new ArgumentNullException("licenseManager");

			if (strPath == null)
				throw new ArgumentNullException("strPath");

			// The same scope pattern as EfsVolume.TryOpen: the handle is released unless the open
			// succeeds.
			SafeEncryptedVolumeHandle hEncryptedVolume = NativeMethods.EncryptedVolume_New();

			using (var scope = Scope.Create(hEncryptedVolume))
			{
				Verify.IsFalse(hEncryptedVolume.IsInvalid);

				bool bSuccess = NativeMethods.EncryptedVolume_Open(hEncryptedVolume, licenseManager.GetCore(),
					strPath);

				if (bSuccess)
				{
					scope.Cancel();
					return new EncryptedVolume(hEncryptedVolume);
				}
			}

			return null;
		}

		/// <summary>
		/// Dispose of unmanaged resources
		/// </summary>
		public void Dispose()
		{
			DisposableUtility.Dispose(ref m_hEncryptedVolume);
		}

		/// <summary>
		/// Open a stream from the Encrypted Volume File.
		/// </summary>
		/// <param name="strPath">The path in the Encrypted Volume File to open.</param>
		/// <returns>A valid stream.</returns>
		/// <exception cref="System.IO.IOException">
		/// <paramref name="strPath"/> is not contained in the Encrypted Volume File.
		/// </exception>
		public Stream OpenStream(string strPath)
		{
			Stream stream;

			if (!TryOpenStream(strPath, out stream))
				throw new IOException(StringUtility.FormatInvariant("Unable to open stream: {0}", strPath));

			return stream;
		}

		/// <summary>
		/// Try to open a file inside of an encrypted volume as a stream.
		/// </summary>
		/// <param name="strPath">The path in the Encrypted Volume File to open.</param>
		/// <param name="stream">
		///   Will receive a valid stream if the stream is successfully opened; otherwise null.
		/// </param>
		/// <returns><b>true</b> upon success; otherwise <b>false</b>.</returns>
		public bool TryOpenStream(string strPath, out Stream stream)
		{
			if (strPath == null)
				throw new ArgumentNullException("strPath");

			SafeIStreamProxyHandle hStream = NativeMethods.EncryptedVolume_OpenFile(GetEncryptedVolumeHandle(),
				strPath);

			// The COM stream is wrapped in a BufferedStream to batch small reads, unlike
			// EfsVolume, which returns the stream unbuffered.
			stream = hStream.IsInvalid ? null : new BufferedStream(new ComStream(hStream));
			return stream != null;
		}

		/// <summary>
		/// Open an EVF resource SQLite database.
		/// </summary>
		/// <param name="strPath">The path in the Encrypted Volume File to open.</param>
		/// <returns>A database connection instance.</returns>
		/// <exception cref="System.IO.IOException">
		/// <paramref name="strPath"/> is not contained in the Encrypted Volume File.
		/// </exception>
		public IDbConnection OpenDatabase(string strPath)
		{
			if (strPath == null)
				throw new ArgumentNullException("strPath");

			// A zero pointer means the database could not be opened from the volume.
			IntPtr ppsqlite3 = NativeMethods.EncryptedVolume_OpenDatabase(GetEncryptedVolumeHandle(), strPath);
			if (ppsqlite3 == IntPtr.Zero)
			{
				throw new IOException(StringUtility.FormatInvariant("Unable to open database: {0}", strPath));
			}

			return SQLiteUtility.CreateConnection(ppsqlite3);
		}

		/// <summary>
		/// Creates an SQLite database connection string for a database file located in an Encrypted Volume File.
		/// </summary>
		/// <param name="strPath">The path in the Encrypted Volume File to open.</param>
		/// <returns>An SQLite connection string that may be used to open the database file.</returns>
		/// <exception cref="System.IO.IOException">
		/// <paramref name="strPath"/> is not contained in the Encrypted Volume File.
		/// </exception>
		public string CreateConnectionStringDataSource(string strPath)
		{
			return DoCreateConnectionStringDataSource(strPath, bUseCerod: false);
		}

		/// <summary>
		/// Like <see cref="CreateConnectionStringDataSource"/> but opens the SQLite database in immutable read-only
		/// mode, supporting CERODs and legacy EVF2s.
		/// </summary>
		public string CreateCerodConnectionStringDataSource(string strPath)
		{
			return DoCreateConnectionStringDataSource(strPath, bUseCerod: true);
		}

		/// <summary>
		/// Makes a copy of a Volume File that shares the same underlying objects.
		/// </summary>
		public EncryptedVolume Clone()
		{
			// Checked here because the copy constructor reads the handle field directly rather
			// than through GetEncryptedVolumeHandle.
			if (m_hEncryptedVolume == null || m_hEncryptedVolume.IsInvalid)
				throw new ObjectDisposedException(GetType().Name);

			return new EncryptedVolume(this);
		}

		/// <summary>
		/// Gets the resource identifier for the volume resource.
		/// </summary>
		public string ResourceId
		{
			get { return m_strResourceId; }
		}

		/// <summary>
		/// Gets the version number of the volume resource.
		/// </summary>
		public string ResourceVersion
		{
			get { return m_strResourceVersion; }
		}

		/// <summary>
		/// Gets the UID of the volume resource driver.
		/// </summary>
		public string ResourceDriverName
		{
			get { return m_strResourceDriverName; }
		}

		/// <summary>
		/// Gets the version number of the volume resource driver.
		/// </summary>
		public string ResourceDriverVersion
		{
			get { return m_strResourceDriverVersion; }
		}

		/// <summary>
		/// The resource metadata is read once here and cached, so it stays readable after Dispose.
		/// </summary>
		private EncryptedVolume(SafeEncryptedVolumeHandle hEncryptedVolume)
		{
			m_hEncryptedVolume = hEncryptedVolume;
			m_strResourceId = NativeMethods.EncryptedVolume_GetResourceId(m_hEncryptedVolume);
			m_strResourceVersion = NativeMethods.EncryptedVolume_GetResourceVersion(m_hEncryptedVolume);
			m_strResourceDriverName = NativeMethods.EncryptedVolume_GetResourceDriverName(m_hEncryptedVolume);
			m_strResourceDriverVersion = NativeMethods.EncryptedVolume_GetResourceDriverVersion(m_hEncryptedVolume);
		}

		private EncryptedVolume(EncryptedVolume other)
		{
			// The copy gets its own handle over the same underlying objects and must be disposed
			// separately.
			m_hEncryptedVolume = NativeMethods.EncryptedVolume_CopyCtor(other.m_hEncryptedVolume);
			m_strResourceId = other.m_strResourceId;
			m_strResourceVersion = other.m_strResourceVersion;
			m_strResourceDriverName = other.m_strResourceDriverName;
			m_strResourceDriverVersion = other.m_strResourceDriverVersion;
		}

		private string DoCreateConnectionStringDataSource(string strPath, bool bUseCerod)
		{
			if (strPath == null)
				throw new ArgumentNullException("strPath");

			string strDataSource = NativeMethods.EncryptedVolume_CreateConnectionStringDataSource(
				GetEncryptedVolumeHandle(), strPath, bUseCerod);

			// If the encypted volume contains the database the returned string will be valid.
			return !String.IsNullOrEmpty(strDataSource) ? strDataSource : null;
		}

		private SafeEncryptedVolumeHandle GetEncryptedVolumeHandle()
		{
			if (m_hEncryptedVolume == null || m_hEncryptedVolume.IsInvalid)
				throw new ObjectDisposedException(GetType().Name);

			return m_hEncryptedVolume;
		}

		private SafeEncryptedVolumeHandle m_hEncryptedVolume;

		/// <remarks>Cached, not owned.</remarks>
		private readonly string m_strResourceId;
		private readonly string m_strResourceVersion;
		private readonly string m_strResourceDriverName;
		private readonly string m_strResourceDriverVersion;

		private const string c_message0 = "If you're reading this, you might have what it takes to develop " +
			"world-class .NET software.";

		private const string c_message1 = "Email your resume and offer code 'RV823704' to jobs@company.example";
	}
}
