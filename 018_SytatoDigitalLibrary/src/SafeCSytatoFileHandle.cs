/*
 * Wraps a native file object: Create obtains it, OpenFile opens a path against a license manager
 * handle, and GetStartPath and OpenStream then query the opened file through their native
 * counterparts, with a stream proxy handle coming back from OpenStream.
 */
namespace Sytato.DigitalLibrary
{
	internal sealed class SafeCSytatoFileHandle : Sytato.Utility.SafeHandleZeroIsInvalid
	{
		public SafeCSytatoFileHandle() : this(true) {}
		private SafeCSytatoFileHandle(bool bOwnsHandle) : base(bOwnsHandle) { }


		public bool IsOpen()
		{
			return NativeMethods.CSytatoFile_IsOpen(this);
		}

		public void CloseFile()
		{
			NativeMethods.CSytatoFile_CloseFile(this);
		}

		public string GetStartPath()
		{
			return NativeMethods.CSytatoFile_GetStartPath(this);
		}

		public bool OpenFile(SafeLicenseManagerCoreHandle pLicenseManager, string pszFile)
		{
			return NativeMethods.CSytatoFile_OpenFile(this, pLicenseManager, pszFile);
		}

		public SafeIStreamProxyHandle OpenStream(string pszFile)
		{
			return NativeMethods.CSytatoFile_OpenStream(this, pszFile);
		}


		public static SafeCSytatoFileHandle Create()
		{
			return NativeMethods.CSytatoFile_New();
		}

		/// <summary>
		/// Deletes the native object through the raw handle value; returning true reports the
		/// release as successful.
		/// </summary>
		protected override bool ReleaseHandle()
		{
			NativeMethods.CSytatoFile_Delete(handle);
			return true;
		}
	}
}
