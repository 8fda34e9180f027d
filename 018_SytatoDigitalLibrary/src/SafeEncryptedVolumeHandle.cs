/*
 * Wraps a native encrypted volume: Create makes an empty or copied volume, Open ties it to a
 * license manager and a file path, and the other methods read files, databases, connection strings
 * and resource details from the opened volume through native calls.
 */
using System;

namespace Sytato.DigitalLibrary
{
	internal sealed class SafeEncryptedVolumeHandle : Sytato.Utility.SafeHandleZeroIsInvalid
	{
		public SafeEncryptedVolumeHandle() : this(true) {}
		private SafeEncryptedVolumeHandle(bool bOwnsHandle) : base(bOwnsHandle) { }


		public static SafeEncryptedVolumeHandle Create()
		{
			return NativeMethods.EncryptedVolume_New();
		}

		public static SafeEncryptedVolumeHandle Create(SafeEncryptedVolumeHandle source)
		{
			return NativeMethods.EncryptedVolume_CopyCtor(source);
		}

		public bool Open(SafeLicenseManagerCoreHandle pLicenseManager, string pszFilePath)
		{
			return NativeMethods.EncryptedVolume_Open(this, pLicenseManager, pszFilePath);
		}


		public SafeIStreamProxyHandle OpenFile(String strFileName)
		{
			return NativeMethods.EncryptedVolume_OpenFile(this, strFileName);
		}

		/// <summary>
		/// Returns a raw pointer rather than a handle, so nothing in this class frees what it
		/// points to.
		/// </summary>
		public IntPtr OpenDatabase(String strFileName)
		{
			return NativeMethods.EncryptedVolume_OpenDatabase(this, strFileName);
		}

		/// <summary>
		/// The returned string is produced by the native side from strFileName and the bUseCerod
		/// flag.
		/// </summary>
		public String CreateConnectionStringDataSource(String strFileName, bool bUseCerod)
		{
			return NativeMethods.EncryptedVolume_CreateConnectionStringDataSource(this, strFileName, bUseCerod);
		}

		public String GetResourceId()
		{
			return NativeMethods.EncryptedVolume_GetResourceId(this);
		}

		public String GetResourceVersion()
		{
			return NativeMethods.EncryptedVolume_GetResourceVersion(this);
		}

		public String GetResourceDriverName()
		{
			return NativeMethods.EncryptedVolume_GetResourceDriverName(this);
		}

		public String GetResourceDriverVersion()
		{
			return NativeMethods.EncryptedVolume_GetResourceDriverVersion(this);
		}


		protected override bool ReleaseHandle()
		{	
			NativeMethods.EncryptedVolume_Delete(handle);
            return true;
		}

	}
}
