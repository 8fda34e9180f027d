/*
 * Exposes a native license manager core to managed code: Create builds it from a path and LoadCore
 * loads it, after which the getters read user, license version, key and pending product data,
 * while SetSerialNumberCore, DeletePendingProductCore and SetLicensesCore change it. The file and
 * volume wrappers in this namespace take this handle when they open content.
 */
using System;

namespace Sytato.DigitalLibrary
{
	public sealed class SafeLicenseManagerCoreHandle : Sytato.Utility.SafeHandleZeroIsInvalid
	{
		public SafeLicenseManagerCoreHandle() : this(true) {}
		private SafeLicenseManagerCoreHandle(bool bOwnsHandle) : base(bOwnsHandle) { }


		public static SafeLicenseManagerCoreHandle Create(string strPath)
		{
			return NativeMethods.LicenseManagerCore_New(strPath);
		}

		public void LoadCore()
		{
			NativeMethods.LicenseManagerCore_LoadCore(this);
		}

		public string GetLorvinixUserIdCore()
		{
			return NativeMethods.LicenseManagerCore_GetLorvinixUserIdCore(this);
		}

		public string GetServerLicensesVersionCore()
		{
			return NativeMethods.LicenseManagerCore_GetServerLicensesVersionCore(this);
		}

		public string GetLocalLicensesVersionCore()
		{
			return NativeMethods.LicenseManagerCore_GetLocalLicensesVersionCore(this);
		}

		/// <summary>
		/// pabyEncryptionKey is a buffer the caller supplies; nKeyLength is passed by reference so
		/// the native side can read it and update it, and strCommerceId comes back as an out
		/// string.
		/// </summary>
		public bool GetPersonalBookBuilderKey(out string strCommerceId, byte[] pabyEncryptionKey, ref int nKeyLength)
		{
			return NativeMethods.LicenseManagerCore_GetPersonalBookBuilderKey(this, out strCommerceId, pabyEncryptionKey, ref nKeyLength);
		}

		public string GetDatabaseEncryptionKey()
		{
			return NativeMethods.LicenseManagerCore_GetDatabaseEncryptionKey(this);
		}

		public int GetPendingProductCountCore()
		{
			return NativeMethods.LicenseManagerCore_GetPendingProductCountCore(this);
		}

		/// <summary>
		/// nProduct picks one of the pending products counted by GetPendingProductCountCore; the
		/// id, name and serial number come back as out strings.
		/// </summary>
		public void GetPendingProductCore(int nProduct, out string strId, out string strName, out string strSerialNumber, ref int nRemainingSeconds)
		{
			NativeMethods.LicenseManagerCore_GetPendingProductCore(this, nProduct, out strId, out strName, out strSerialNumber, ref nRemainingSeconds);
		}

		public bool SetSerialNumberCore(string strId, string strSerialNumber, out string strNewId, out string strNewName, out string strCanonicalSerialNumber, ref int nRemainingSeconds)
		{
			return NativeMethods.LicenseManagerCore_SetSerialNumberCore(this, strId, strSerialNumber, out strNewId, out strNewName, out strCanonicalSerialNumber, ref nRemainingSeconds);
		}

		public bool DeletePendingProductCore(string strId)
		{
			return NativeMethods.LicenseManagerCore_DeletePendingProductCore(this, strId);
		}

		public bool IsFeatureUnlockedCore(string strCommerceId)
		{
			return NativeMethods.LicenseManagerCore_IsFeatureUnlockedCore(this, strCommerceId);
		}


		/// <summary>
		/// This is the one internal method in the class, because SafeManagedStreamHandle is
		/// internal and a public method may not expose it.
		/// </summary>
		internal bool SetLicensesCore(SafeManagedStreamHandle pStream)
		{
			return NativeMethods.LicenseManagerCore_SetLicensesCore(this, pStream);
		}

		/// <summary>
		/// Returns a further handle of this type, built natively from this core and pNewCore.
		/// </summary>
		public SafeLicenseManagerCoreHandle ToLicenseManagerCore(IntPtr pNewCore)
		{
			return NativeMethods.LicenseManagerCore_ToLicenseManagerCore(this, pNewCore);
		}



		protected override bool ReleaseHandle()
		{	
			NativeMethods.LicenseManagerCore_Delete(handle);
			return true;
		}
	}
}
