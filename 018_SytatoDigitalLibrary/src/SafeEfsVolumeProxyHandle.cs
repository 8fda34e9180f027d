/*
 * Wraps a native volume proxy: Create makes an empty one or one built from another proxy,
 * TryOpenFromFile opens a file with a license manager handle and a metadata path, and
 * TryOpenStream then hands back a stream proxy handle for a named file in it.
 */
namespace Sytato.DigitalLibrary
{
	internal sealed class SafeEfsVolumeProxyHandle : Sytato.Utility.SafeHandleZeroIsInvalid
	{
		public SafeEfsVolumeProxyHandle() : this(true) {}
		private SafeEfsVolumeProxyHandle(bool bOwnsHandle) : base(bOwnsHandle) { }


		public static SafeEfsVolumeProxyHandle Create()
		{
			return NativeMethods.EfsVolumeProxy_New();
		}

		public static SafeEfsVolumeProxyHandle Create(SafeEfsVolumeProxyHandle efsVolume)
		{
			return NativeMethods.EfsVolumeProxy_CopyCtor(efsVolume);
		}

		public bool TryOpenFromFile(SafeLicenseManagerCoreHandle pLicenseManager, string pszFileName, string pszMetadataPath)
		{
			return NativeMethods.EfsVolumeProxy_TryOpenFromFile(this, pLicenseManager, pszFileName, pszMetadataPath);
		}

		public SafeIStreamProxyHandle TryOpenStream(string pszFileName)
		{
			return NativeMethods.EfsVolumeProxy_TryOpenStream(this, pszFileName);
		}

		/// <summary>
		/// Frees the native proxy through the raw handle value; returning true reports the release
		/// as successful.
		/// </summary>
		protected override bool ReleaseHandle()
		{
			NativeMethods.EfsVolumeProxy_Delete(handle);
			return true;
		}
	}
}
