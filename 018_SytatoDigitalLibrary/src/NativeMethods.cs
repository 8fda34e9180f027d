/*
 * Declares the platform-invoke entry points through which the managed library drives native
 * objects in Sytato.DigitalLibrary.Native.dll, plus two logging calls in EVRPresenter.dll. Each
 * native object family follows one pattern: a creating call returns a SafeHandle subclass,
 * instance calls take that safe handle, and a _Delete call takes the raw IntPtr. The license
 * manager handle is passed into the open and patch calls of volumes, files and resources, and the
 * stream-proxy handles those opens return feed the IStreamProxy_ calls. Every declaration uses
 * Cdecl with exact entry-point names and Unicode; every bool crosses as one byte and every string
 * the native side returns crosses as a BSTR.
 */
using System;
using System.Runtime.InteropServices;

namespace Sytato.DigitalLibrary
{
    /// <summary>
    /// Internal and static, so these raw entry points stay inside this assembly and are only
    /// reached through the wrapper types that own the safe handles.
    /// </summary>
    internal static class NativeMethods
    {
        /// <summary>
        /// The marshaler turns the delegate into an unmanaged thunk that stays valid only while the
        /// delegate is reachable. If the native side keeps the pointer after this call returns, the
        /// caller must hold the delegate in a field until after DisableLogging. Otherwise the GC
        /// may collect it, and a later log message would jump into a freed thunk. The callback's
        /// own calling convention comes from the delegate type's declaration, not from this
        /// attribute.
        /// </summary>
        [DllImport("Sytato.DigitalLibrary.Native.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern void EnableLogging(LogMessageCallback callback);
        /// <summary>
        /// Ends what EnableLogging started. Any delegate handed to EnableLogging should stay
        /// referenced until this call has returned.
        /// </summary>
        [DllImport("Sytato.DigitalLibrary.Native.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern void DisableLogging();
        /// <summary>
        /// While the call runs, the marshaler adds a reference to the safe handle, so the license
        /// manager cannot be released mid-call. The three paths are passed as null-terminated
        /// UTF-16 pointers that are valid only for the call. The U1 return reads a single-byte
        /// bool; the default four-byte BOOL marshaling would also read three undefined bytes above
        /// a one-byte native result.
        /// </summary>
        [DllImport("Sytato.DigitalLibrary.Native.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.U1)]
        public static extern bool PatchResource(SafeLicenseManagerCoreHandle pLicenseManager, [MarshalAs(UnmanagedType.LPWStr)] string strSourcePath, [MarshalAs(UnmanagedType.LPWStr)] string strPatchPath, [MarshalAs(UnmanagedType.LPWStr)] string strOutputPath);
        
        /// <summary>
        /// Binds to a separate DLL. P/Invoke resolves each method on its first call, so a missing
        /// EVRPresenter.dll raises DllNotFoundException only when this call or
        /// DisableMessageLogging runs, not when the class loads.
        /// </summary>
        [DllImport("EVRPresenter.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern void EnableMessageLogging(LogMessageCallback callback);
        /// <summary>
        /// Counterpart of EnableMessageLogging. The same delegate lifetime rule applies: keep the
        /// callback referenced until this has returned.
        /// </summary>
        [DllImport("EVRPresenter.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern void DisableMessageLogging();

        /// <summary>
        /// Each IStreamProxy_ call returns an int status and hands any value back through out
        /// parameters, so callers must check the int before trusting the outputs.
        /// </summary>
        [DllImport("Sytato.DigitalLibrary.Native.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern int IStreamProxy_Flush(SafeIStreamProxyHandle ptr);
        /// <summary>
        /// Each of the three out flags is marshaled as one byte, matching a native bool rather than
        /// a four-byte BOOL.
        /// </summary>
        [DllImport("Sytato.DigitalLibrary.Native.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern int IStreamProxy_GetAccessModes(SafeIStreamProxyHandle ptr, [MarshalAs(UnmanagedType.U1)] out bool pbCanRead, [MarshalAs(UnmanagedType.U1)] out bool pbCanWrite, [MarshalAs(UnmanagedType.U1)] out bool pbCanSeek);
        /// <summary>
        /// The 64-bit out value lets lengths beyond 2 GB come through without truncation.
        /// </summary>
        [DllImport("Sytato.DigitalLibrary.Native.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern int IStreamProxy_GetLength(SafeIStreamProxyHandle ptr, out long pnPosition);
        [DllImport("Sytato.DigitalLibrary.Native.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern int IStreamProxy_GetPosition(SafeIStreamProxyHandle ptr, out long pnPosition);
        /// <summary>
        /// pBuffer is a raw pointer, so the marshaler pins nothing. The caller must pin the managed
        /// array, for example with fixed or GCHandle, for the whole call. The caller must also keep
        /// nOffset plus nCount inside it, because nothing here checks the range. For example, with
        /// a 4096-byte array, offset 1024 and count 3072 reach exactly its end.
        /// </summary>
        [DllImport("Sytato.DigitalLibrary.Native.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern int IStreamProxy_Read(SafeIStreamProxyHandle ptr, IntPtr pBuffer, int nOffset, int nCount, out int pnRead);
        /// <summary>
        /// The byte comes back in an int, not a byte, so its width allows values outside 0 to 255.
        /// </summary>
        [DllImport("Sytato.DigitalLibrary.Native.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern int IStreamProxy_ReadByte(SafeIStreamProxyHandle ptr, out int pnByte);
        /// <summary>
        /// The origin crosses as a plain int, so a managed origin value must be converted before
        /// the call. Offset and resulting position are both 64-bit.
        /// </summary>
        [DllImport("Sytato.DigitalLibrary.Native.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern int IStreamProxy_Seek(SafeIStreamProxyHandle ptr, long nOffset, int dwOrigin, out long pnNewPosition);
        /// <summary>
        /// pStream is passed as a bare IntPtr, with no reference counting or lifetime tracking by
        /// the marshaler. Whoever owns that object must keep it valid for as long as the proxy can
        /// use it.
        /// </summary>
        [DllImport("Sytato.DigitalLibrary.Native.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.U1)]
        public static extern bool IStreamProxy_Attach(SafeIStreamProxyHandle ptr, IntPtr pStream);

        /// <summary>
        /// For a SafeHandle return, the marshaler builds the wrapper through the type's
        /// parameterless constructor and stores the returned pointer in it. Ownership passes to
        /// that wrapper even if the pointer is null.
        /// </summary>
        [DllImport("Sytato.DigitalLibrary.Native.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern SafeIStreamProxyHandle IStreamProxy_New();
        /// <summary>
        /// Takes the raw pointer. Unlike calls with a safe-handle parameter, it adds no reference,
        /// so nothing stops it from running while another call still uses the same object.
        /// </summary>
        [DllImport("Sytato.DigitalLibrary.Native.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern void IStreamProxy_Delete(IntPtr ptr);

        /// <summary>
        /// The three delegates let native code call back into managed code to seek, read and report
        /// stream status. If the native object keeps them, they must stay referenced for the life
        /// of the returned handle. The handle is then passed to SetLicensesCore and
        /// VideoPlayer_LoadVideo.
        /// </summary>
        [DllImport("Sytato.DigitalLibrary.Native.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern SafeManagedStreamHandle ManagedStream_New(ManagedStreamSeek fnSeek, ManagedStreamRead fnRead, ManagedStreamStatCallback fnStatCallback);
        [DllImport("Sytato.DigitalLibrary.Native.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern void ManagedStream_Delete(IntPtr ptr);

        /// <summary>
        /// The path is copied as UTF-16 for the call only. The returned safe handle is the license
        /// manager that the volume, file, patch and EFS open calls take.
        /// </summary>
        [DllImport("Sytato.DigitalLibrary.Native.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern SafeLicenseManagerCoreHandle LicenseManagerCore_New([MarshalAs(UnmanagedType.LPWStr)] string strPath);
        /// <summary>
        /// Returns nothing, so a failed load cannot be detected from this call itself.
        /// </summary>
        [DllImport("Sytato.DigitalLibrary.Native.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern void LicenseManagerCore_LoadCore(SafeLicenseManagerCoreHandle ptr);
        /// <summary>
        /// A BSTR return is copied into a managed string and then freed by the marshaler with
        /// SysFreeString. The native side must therefore allocate it with the SysAllocString
        /// family. A null BSTR arrives as a null string. The same applies to every BStr return and
        /// out parameter below.
        /// </summary>
        [DllImport("Sytato.DigitalLibrary.Native.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern string LicenseManagerCore_GetLorvinixUserIdCore(SafeLicenseManagerCoreHandle ptr);
        [DllImport("Sytato.DigitalLibrary.Native.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern string LicenseManagerCore_GetServerLicensesVersionCore(SafeLicenseManagerCoreHandle ptr);
        [DllImport("Sytato.DigitalLibrary.Native.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern string LicenseManagerCore_GetLocalLicensesVersionCore(SafeLicenseManagerCoreHandle ptr);
        /// <summary>
        /// byte[] is blittable, so the marshaler pins the caller's array and passes a pointer to
        /// its first element; native writes land directly in that array. nKeyLength is passed by
        /// reference, so the caller's value is read and may be replaced. The commerce id comes back
        /// as a BSTR out string.
        /// </summary>
        [DllImport("Sytato.DigitalLibrary.Native.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.U1)]
        public static extern bool LicenseManagerCore_GetPersonalBookBuilderKey(SafeLicenseManagerCoreHandle ptr, [MarshalAs(UnmanagedType.BStr)] out string strCommerceId, byte[] pabyEncryptionKey, ref int nKeyLength);
        [DllImport("Sytato.DigitalLibrary.Native.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl )]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern string LicenseManagerCore_GetDatabaseEncryptionKey(SafeLicenseManagerCoreHandle ptr);
        /// <summary>
        /// Returns a plain count. GetPendingProductCore then reads one product per nProduct index,
        /// and this declaration does not check the index range.
        /// </summary>
        [DllImport("Sytato.DigitalLibrary.Native.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern int LicenseManagerCore_GetPendingProductCountCore(SafeLicenseManagerCoreHandle ptr);
        /// <summary>
        /// nRemainingSeconds is passed by reference, so C# requires the caller to initialise it
        /// before the call, and the native side may overwrite it. The three strings come back as
        /// BSTR out parameters.
        /// </summary>
        [DllImport("Sytato.DigitalLibrary.Native.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern void LicenseManagerCore_GetPendingProductCore(SafeLicenseManagerCoreHandle ptr, int nProduct, [MarshalAs(UnmanagedType.BStr)] out string strId, [MarshalAs(UnmanagedType.BStr)] out string strName, [MarshalAs(UnmanagedType.BStr)] out string strSerialNumber, ref int nRemainingSeconds);
        /// <summary>
        /// The id and serial number go in as UTF-16 pointers. The new id, new name and canonical
        /// serial come back as BSTRs, and the remaining seconds are read and written through ref.
        /// The bool result is the only success signal.
        /// </summary>
        [DllImport("Sytato.DigitalLibrary.Native.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.U1)]
        public static extern bool LicenseManagerCore_SetSerialNumberCore(SafeLicenseManagerCoreHandle ptr, [MarshalAs(UnmanagedType.LPWStr)] string strId, [MarshalAs(UnmanagedType.LPWStr)] string strSerialNumber, [MarshalAs(UnmanagedType.BStr)] out string strNewId, [MarshalAs(UnmanagedType.BStr)] out string strNewName, [MarshalAs(UnmanagedType.BStr)] out string strCanonicalSerialNumber, ref int nRemainingSeconds);
        [DllImport("Sytato.DigitalLibrary.Native.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.U1)]
        public static extern bool LicenseManagerCore_DeletePendingProductCore(SafeLicenseManagerCoreHandle ptr, [MarshalAs(UnmanagedType.LPWStr)] string strId);
        [DllImport("Sytato.DigitalLibrary.Native.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.U1)]
        public static extern bool LicenseManagerCore_IsFeatureUnlockedCore(SafeLicenseManagerCoreHandle ptr, [MarshalAs(UnmanagedType.LPWStr)] string strCommerceId);
        /// <summary>
        /// The license data arrives through a managed-stream handle, so the native side reads it by
        /// calling the seek, read and stat delegates given to ManagedStream_New. Those delegates
        /// must still be alive here.
        /// </summary>
        [DllImport("Sytato.DigitalLibrary.Native.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.U1)]
        public static extern bool LicenseManagerCore_SetLicensesCore(SafeLicenseManagerCoreHandle ptr, SafeManagedStreamHandle pStream);
        /// <summary>
        /// pNewCore crosses as a raw pointer that the marshaler does not track. The result is
        /// wrapped in a new SafeHandle object, separate from ptr, which owns whatever pointer the
        /// native side returned.
        /// </summary>
        [DllImport("Sytato.DigitalLibrary.Native.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern SafeLicenseManagerCoreHandle LicenseManagerCore_ToLicenseManagerCore(SafeLicenseManagerCoreHandle ptr, IntPtr pNewCore);
        [DllImport("Sytato.DigitalLibrary.Native.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern void LicenseManagerCore_Delete(IntPtr ptr);

        /// <summary>
        /// Creates an empty volume object. EncryptedVolume_Open must succeed before files,
        /// databases or resource details are read from it.
        /// </summary>
        [DllImport("Sytato.DigitalLibrary.Native.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern SafeEncryptedVolumeHandle EncryptedVolume_New();
        /// <summary>
        /// The source handle is referenced only for the call. The copy comes back in its own safe
        /// handle and is deleted independently of the source.
        /// </summary>
        [DllImport("Sytato.DigitalLibrary.Native.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern SafeEncryptedVolumeHandle EncryptedVolume_CopyCtor(SafeEncryptedVolumeHandle source);
        /// <summary>
        /// Needs a license manager handle alongside the file path; the one-byte bool reports
        /// whether the volume opened.
        /// </summary>
        [DllImport("Sytato.DigitalLibrary.Native.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.U1)]
        public static extern bool EncryptedVolume_Open(SafeEncryptedVolumeHandle ptr, SafeLicenseManagerCoreHandle pLicenseManager, [MarshalAs(UnmanagedType.LPWStr)] string pszFilePath);
        /// <summary>
        /// The returned stream-proxy handle is the same type the IStreamProxy_ calls take, so a
        /// file in the volume is then read through those calls.
        /// </summary>
        [DllImport("Sytato.DigitalLibrary.Native.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern SafeIStreamProxyHandle EncryptedVolume_OpenFile(SafeEncryptedVolumeHandle ptr, [MarshalAs(UnmanagedType.LPWStr)] string strFileName);
        /// <summary>
        /// Unlike OpenFile, this returns a bare IntPtr, so no safe handle owns the result and
        /// nothing on the managed side releases it automatically.
        /// </summary>
        [DllImport("Sytato.DigitalLibrary.Native.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr EncryptedVolume_OpenDatabase(SafeEncryptedVolumeHandle ptr, [MarshalAs(UnmanagedType.LPWStr)] string strFileName);
        /// <summary>
        /// bUseCerod is marshaled as one byte, like the bool returns. The data source text comes
        /// back as a BSTR.
        /// </summary>
        [DllImport("Sytato.DigitalLibrary.Native.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern string EncryptedVolume_CreateConnectionStringDataSource(SafeEncryptedVolumeHandle ptr, [MarshalAs(UnmanagedType.LPWStr)] string strFileName, [MarshalAs(UnmanagedType.U1)] bool bUseCerod);
        /// <summary>
        /// The four resource getters each return a BSTR and differ only in which value of the open
        /// volume they read.
        /// </summary>
        [DllImport("Sytato.DigitalLibrary.Native.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern string EncryptedVolume_GetResourceId(SafeEncryptedVolumeHandle ptr);
        [DllImport("Sytato.DigitalLibrary.Native.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern string EncryptedVolume_GetResourceVersion(SafeEncryptedVolumeHandle ptr);
        [DllImport("Sytato.DigitalLibrary.Native.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern string EncryptedVolume_GetResourceDriverName(SafeEncryptedVolumeHandle ptr);
        [DllImport("Sytato.DigitalLibrary.Native.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern string EncryptedVolume_GetResourceDriverVersion(SafeEncryptedVolumeHandle ptr);
        /// <summary>
        /// Raw-pointer delete, like the other _Delete entries; it gets no reference-count
        /// protection from a safe handle.
        /// </summary>
        [DllImport("Sytato.DigitalLibrary.Native.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern void EncryptedVolume_Delete(IntPtr ptr);

        /// <summary>
        /// Reports through a one-byte bool whether CSytatoFile_OpenFile has left the file open.
        /// </summary>
        [DllImport("Sytato.DigitalLibrary.Native.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.U1)]
        public static extern bool CSytatoFile_IsOpen(SafeCSytatoFileHandle ptr);
        [DllImport("Sytato.DigitalLibrary.Native.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern void CSytatoFile_CloseFile(SafeCSytatoFileHandle ptr);
        [DllImport("Sytato.DigitalLibrary.Native.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern string CSytatoFile_GetStartPath(SafeCSytatoFileHandle ptr);
        /// <summary>
        /// Takes the license manager handle and a UTF-16 path; the one-byte bool is the only
        /// success signal.
        /// </summary>
        [DllImport("Sytato.DigitalLibrary.Native.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.U1)]
        public static extern bool CSytatoFile_OpenFile(SafeCSytatoFileHandle ptr, SafeLicenseManagerCoreHandle pLicenseManager, [MarshalAs(UnmanagedType.LPWStr)] string pszFile);
        /// <summary>
        /// Returns a stream-proxy handle for a named entry, read afterwards through the
        /// IStreamProxy_ calls.
        /// </summary>
        [DllImport("Sytato.DigitalLibrary.Native.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern SafeIStreamProxyHandle CSytatoFile_OpenStream(SafeCSytatoFileHandle ptr, [MarshalAs(UnmanagedType.LPWStr)] string pszFile);

        /// <summary>
        /// Creates the file object that the CSytatoFile_ calls above operate on; it is released
        /// through CSytatoFile_Delete.
        /// </summary>
        [DllImport("Sytato.DigitalLibrary.Native.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern SafeCSytatoFileHandle CSytatoFile_New();
        [DllImport("Sytato.DigitalLibrary.Native.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern void CSytatoFile_Delete(IntPtr ptr);

        /// <summary>
        /// EfsVolumeProxy follows the same new, copy, open and delete pattern as EncryptedVolume.
        /// </summary>
        [DllImport("Sytato.DigitalLibrary.Native.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern SafeEfsVolumeProxyHandle EfsVolumeProxy_New();
        [DllImport("Sytato.DigitalLibrary.Native.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern SafeEfsVolumeProxyHandle EfsVolumeProxy_CopyCtor(SafeEfsVolumeProxyHandle efsVolume);
        /// <summary>
        /// Takes two separate UTF-16 paths, the file name and a metadata path, plus the license
        /// manager handle; the result crosses as a one-byte bool.
        /// </summary>
        [DllImport("Sytato.DigitalLibrary.Native.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.U1)]
        public static extern bool EfsVolumeProxy_TryOpenFromFile(SafeEfsVolumeProxyHandle ptr, SafeLicenseManagerCoreHandle pLicenseManager, [MarshalAs(UnmanagedType.LPWStr)] string pszFileName, [MarshalAs(UnmanagedType.LPWStr)] string pszMetadataPath);
        /// <summary>
        /// Like the other stream opens, returns a stream-proxy handle for use with the
        /// IStreamProxy_ calls.
        /// </summary>
        [DllImport("Sytato.DigitalLibrary.Native.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern SafeIStreamProxyHandle EfsVolumeProxy_TryOpenStream(SafeEfsVolumeProxyHandle ptr, [MarshalAs(UnmanagedType.LPWStr)] string pszFileName);
        [DllImport("Sytato.DigitalLibrary.Native.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern void EfsVolumeProxy_Delete(IntPtr ptr);

        /// <summary>
        /// Creates a query-result object on its own; EmdrosDatabase_ExecuteMQL also hands results
        /// back through an out safe handle of this type.
        /// </summary>
        [DllImport("Sytato.DigitalLibrary.Native.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern SafeEmdrosDatabaseQueryResultHandle EmdrosDatabaseQueryResult_New();
        [DllImport("Sytato.DigitalLibrary.Native.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern void EmdrosDatabaseQueryResult_Delete(IntPtr ptr);
        /// <summary>
        /// All six arguments are UTF-16 strings that are valid only for the duration of the call.
        /// </summary>
        [DllImport("Sytato.DigitalLibrary.Native.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern SafeEmdrosDatabaseHandle EmdrosDatabase_New([MarshalAs(UnmanagedType.LPWStr)] string strFileName, [MarshalAs(UnmanagedType.LPWStr)] string strRasterUnit, [MarshalAs(UnmanagedType.LPWStr)] string strRasterForeground, [MarshalAs(UnmanagedType.LPWStr)] string strPreviewUnit, [MarshalAs(UnmanagedType.LPWStr)] string strPreviewLangs, [MarshalAs(UnmanagedType.LPWStr)] string strPreviewForeground);
        /// <summary>
        /// For an out SafeHandle, the marshaler creates the wrapper and stores whatever pointer the
        /// native side writes. The caller therefore owns a handle object after every call, whether
        /// it returns true or false.
        /// </summary>
        [DllImport("Sytato.DigitalLibrary.Native.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.U1)]
        public static extern bool EmdrosDatabase_ExecuteMQL(SafeEmdrosDatabaseHandle ptr, [MarshalAs(UnmanagedType.LPWStr)] string strQuery, out SafeEmdrosDatabaseQueryResultHandle ppResult);
        /// <summary>
        /// The IsCanceled delegate is kept alive by the marshaler for this call's duration,
        /// together with pIsCanceledData, which is passed through as a raw pointer. The labels come
        /// back as a count and a bare pointer, which the caller must read with Marshal methods,
        /// since the marshaler does not convert them.
        /// </summary>
        [DllImport("Sytato.DigitalLibrary.Native.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.U1)]
        public static extern bool EmdrosDatabase_GetHitLabels(SafeEmdrosDatabaseHandle ptr, SafeEmdrosDatabaseQueryResultHandle result, [MarshalAs(UnmanagedType.LPWStr)] string strOptions, IsCanceled fnIsCanceled, IntPtr pIsCanceledData, out int pnLabels, out IntPtr vecLabels);
        /// <summary>
        /// Takes the database and a result handle, and returns the count as a plain int.
        /// </summary>
        [DllImport("Sytato.DigitalLibrary.Native.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern int EmdrosDatabase_GetHitCount(SafeEmdrosDatabaseHandle ptr, SafeEmdrosDatabaseQueryResultHandle result);
        /// <summary>
        /// The converted text comes back as a BSTR out string, and the bool reports success.
        /// </summary>
        [DllImport("Sytato.DigitalLibrary.Native.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.U1)]
        public static extern bool EmdrosDatabase_ConvertResults(SafeEmdrosDatabaseHandle ptr, SafeEmdrosDatabaseQueryResultHandle result, [MarshalAs(UnmanagedType.LPWStr)] string strFormat, [MarshalAs(UnmanagedType.BStr)] out string rstrResult);
        /// <summary>
        /// nTerms is passed by reference, so the caller's value goes in and the native count comes
        /// out. The terms arrive as a bare pointer the caller must walk with Marshal methods.
        /// </summary>
        [DllImport("Sytato.DigitalLibrary.Native.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.U1)]
        public static extern bool EmdrosDatabase_GetTerms(SafeEmdrosDatabaseHandle ptr, [MarshalAs(UnmanagedType.LPWStr)] string strFeature, [MarshalAs(UnmanagedType.LPWStr)] string strTermType, ref int nTerms, out IntPtr vecTerms);
        /// <summary>
        /// A separate entry point taking only the database handle, with no status returned.
        /// </summary>
        [DllImport("Sytato.DigitalLibrary.Native.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern void EmdrosDatabase_CancelQuery(SafeEmdrosDatabaseHandle ptr);
        [DllImport("Sytato.DigitalLibrary.Native.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern void EmdrosDatabase_Delete(IntPtr ptr);

        /// <summary>
        /// The callback delegate is turned into a thunk. If the player keeps it, the delegate must
        /// stay referenced until VideoPlayer_Delete has run.
        /// </summary>
        [DllImport("Sytato.DigitalLibrary.Native.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern SafeVideoPlayerHandle VideoPlayer_Create(VideoPlayerCallback videoPlayerCallback);
        /// <summary>
        /// Takes no handle, so it can be called before any player exists.
        /// </summary>
        [DllImport("Sytato.DigitalLibrary.Native.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.U1)]
        public static extern bool VideoPlayer_CanPlayVideos();
        /// <summary>
        /// The video is supplied as a managed-stream handle, so the player pulls data through the
        /// ManagedStream_New delegates. The format string is passed alongside it as UTF-16.
        /// </summary>
        [DllImport("Sytato.DigitalLibrary.Native.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.U1)]
        public static extern bool VideoPlayer_LoadVideo(SafeVideoPlayerHandle ptr, SafeManagedStreamHandle pStream, [MarshalAs(UnmanagedType.LPWStr)] string strMediaFormat);
        [DllImport("Sytato.DigitalLibrary.Native.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern void VideoPlayer_UnloadVideo(SafeVideoPlayerHandle ptr);
        [DllImport("Sytato.DigitalLibrary.Native.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern void VideoPlayer_Play(SafeVideoPlayerHandle ptr);
        [DllImport("Sytato.DigitalLibrary.Native.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern void VideoPlayer_Pause(SafeVideoPlayerHandle ptr);
        [DllImport("Sytato.DigitalLibrary.Native.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern void VideoPlayer_Stop(SafeVideoPlayerHandle ptr);
        [DllImport("Sytato.DigitalLibrary.Native.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.U1)]
        public static extern bool VideoPlayer_IsPlaying(SafeVideoPlayerHandle ptr);
        /// <summary>
        /// Duration and CurrentPosition return an int status and put the 64-bit value in the out
        /// parameter.
        /// </summary>
        [DllImport("Sytato.DigitalLibrary.Native.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern int VideoPlayer_Duration(SafeVideoPlayerHandle ptr, out long pnPosition);
        [DllImport("Sytato.DigitalLibrary.Native.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern int VideoPlayer_CurrentPosition(SafeVideoPlayerHandle ptr, out long pnPosition);
        /// <summary>
        /// Takes the target position as a 64-bit value, with no status returned.
        /// </summary>
        [DllImport("Sytato.DigitalLibrary.Native.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern void VideoPlayer_Seek(SafeVideoPlayerHandle ptr, Int64 seekTo);
        [DllImport("Sytato.DigitalLibrary.Native.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.U1)]
        public static extern bool VideoPlayer_SupportsSound(SafeVideoPlayerHandle ptr);
        /// <summary>
        /// Volume and speed setters take doubles and return int statuses; their getters hand the
        /// value back through out doubles.
        /// </summary>
        [DllImport("Sytato.DigitalLibrary.Native.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern int VideoPlayer_SetVolume(SafeVideoPlayerHandle ptr, double newVolume);
        [DllImport("Sytato.DigitalLibrary.Native.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern int VideoPlayer_CurrentVolume(SafeVideoPlayerHandle ptr, out double pnVolume);
        [DllImport("Sytato.DigitalLibrary.Native.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern int VideoPlayer_SetSpeed(SafeVideoPlayerHandle ptr, double newSpeed);
        [DllImport("Sytato.DigitalLibrary.Native.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern int VideoPlayer_CurrentSpeed(SafeVideoPlayerHandle ptr, out double pnSpeed);
        /// <summary>
        /// Takes the requested speed in and writes a speed value back out, while the one-byte bool
        /// reports whether the request is supported.
        /// </summary>
        [DllImport("Sytato.DigitalLibrary.Native.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.U1)]
        public static extern bool VideoPlayer_SupportsSpeed(SafeVideoPlayerHandle ptr, double nSpeed, out double pnSpeed);
        /// <summary>
        /// Width and height cross as 64-bit integers.
        /// </summary>
        [DllImport("Sytato.DigitalLibrary.Native.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern int VideoPlayer_ResizeWindow(SafeVideoPlayerHandle ptr, Int64 pnWidth, Int64 pnHeight);
        /// <summary>
        /// Returns a bare IntPtr, so no safe handle owns it and the marshaler releases nothing.
        /// </summary>
        [DllImport("Sytato.DigitalLibrary.Native.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr VideoPlayer_GetScene(SafeVideoPlayerHandle ptr);
        [DllImport("Sytato.DigitalLibrary.Native.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern void VideoPlayer_Delete(IntPtr ptr);

        /// <summary>
        /// The macro parser: macros call back into fnExecuteMacro; strings come back as BSTRs.
        /// </summary>
        [DllImport("Sytato.DigitalLibrary.Native.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern SafeDieselParserHandle DieselParser_New(ExecuteDieselMacro fnExecuteMacro);
        /// <summary>
        /// Raw-pointer delete for the parser, without safe-handle reference counting.
        /// </summary>
        [DllImport("Sytato.DigitalLibrary.Native.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern void DieselParser_Delete(IntPtr ptr);
        /// <summary>
        /// Registers a macro name with no return value. DieselParser_IsMacroDefined reports, as a
        /// one-byte bool, whether a name is registered.
        /// </summary>
        [DllImport("Sytato.DigitalLibrary.Native.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern void DieselParser_AddMacro(SafeDieselParserHandle ptr, [MarshalAs(UnmanagedType.LPWStr)] string strName);
        [DllImport("Sytato.DigitalLibrary.Native.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.U1)]
        public static extern bool DieselParser_IsMacroDefined(SafeDieselParserHandle ptr, [MarshalAs(UnmanagedType.LPWStr)] string strName);
        /// <summary>
        /// Variable get, set, exists and delete all address a variable by a UTF-16 name; the value
        /// read back is a BSTR.
        /// </summary>
        [DllImport("Sytato.DigitalLibrary.Native.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern string DieselParser_GetVariable(SafeDieselParserHandle ptr, [MarshalAs(UnmanagedType.LPWStr)] string strName);
        [DllImport("Sytato.DigitalLibrary.Native.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern void DieselParser_SetVariable(SafeDieselParserHandle ptr, [MarshalAs(UnmanagedType.LPWStr)] string strName, [MarshalAs(UnmanagedType.LPWStr)] string strValue);
        [DllImport("Sytato.DigitalLibrary.Native.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.U1)]
        public static extern bool DieselParser_ExistsVariable(SafeDieselParserHandle ptr, [MarshalAs(UnmanagedType.LPWStr)] string strName);
        [DllImport("Sytato.DigitalLibrary.Native.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern void DieselParser_DeleteVariable(SafeDieselParserHandle ptr, [MarshalAs(UnmanagedType.LPWStr)] string strName);
        /// <summary>
        /// The input text is passed as UTF-16 and the result is returned as a BSTR, freed by the
        /// marshaler after it is copied.
        /// </summary>
        [DllImport("Sytato.DigitalLibrary.Native.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern string DieselParser_Parse(SafeDieselParserHandle ptr, [MarshalAs(UnmanagedType.LPWStr)] string str);

        /// <summary>
        /// The JavaScript engine the citation formats run in; the error comes back as a BSTR, null if none.
        /// </summary>
        [DllImport("Sytato.DigitalLibrary.Native.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern Citations.SafeJavaScriptContextHandle JavaScriptContext_New();
        /// <summary>
        /// Source and name go in as UTF-16 pointers. Both the returned result and the error out
        /// parameter are BSTRs.
        /// </summary>
        [DllImport("Sytato.DigitalLibrary.Native.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern string JavaScriptContext_ExecuteReturnString(Citations.SafeJavaScriptContextHandle ptr, [MarshalAs(UnmanagedType.LPWStr)] string strSource, [MarshalAs(UnmanagedType.LPWStr)] string strName, [MarshalAs(UnmanagedType.BStr)] out string strError);
        /// <summary>
        /// Raw-pointer delete for the script context; like the other deletes, it gets no
        /// safe-handle reference counting.
        /// </summary>
        [DllImport("Sytato.DigitalLibrary.Native.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern void JavaScriptContext_Delete(IntPtr ptr);
    }
}
