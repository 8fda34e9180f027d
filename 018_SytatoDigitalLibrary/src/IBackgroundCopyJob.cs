/*
 * Declares COM interop views of a BITS download job and of the enumerator over its files, so
 * managed code can call the native service through them. Because the interfaces derive from
 * IUnknown, each member maps in declaration order to the vtable slot after IUnknown's three, so
 * reordering, inserting or removing a member makes calls land on the wrong native method. No
 * member uses PreserveSig, so a failing HRESULT surfaces as an exception and a native out
 * parameter becomes the C# return value.
 */
using System;
using System.Runtime.InteropServices;

namespace Sytato.DigitalLibrary
{
    /// <summary>
    /// The Background Intelligent Transfer Service's job (COM interface IBackgroundCopyJob); the
    /// methods are in the native vtable order, the same order <see cref="IBackgroundCopyJob2"/>
    /// redeclares them in.
    /// </summary>
    [ComImport]
    [Guid("37668D37-507E-4160-9316-26306D150B12")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IBackgroundCopyJob
    {
        /// <summary>
        /// pFileSet is passed by reference to its first structure and cFileCount tells the native
        /// side how many consecutive BitsFileInfo structures to read from there, so a single
        /// structure must be passed with a count of 1.
        /// </summary>
        void AddFileSet(uint cFileCount, [In] ref BitsFileInfo pFileSet);

        void AddFile([MarshalAs(UnmanagedType.LPWStr)] string strRemoteName, [MarshalAs(UnmanagedType.LPWStr)] string strLocalName);

        [return: MarshalAs(UnmanagedType.Interface)]
        IEnumBackgroundCopyFiles EnumFiles();

        void Suspend();

        void Resume();

        void Cancel();

        void Complete();

        /// <summary>
        /// Like the other getters here, the native out parameter comes back as the return value.
        /// </summary>
        Guid GetId();

        /// <summary>
        /// The new modifier hides Object.GetType, so through this interface type GetType returns
        /// the job's BitsJobType, not the runtime Type.
        /// </summary>
        new BitsJobType GetType();

        BitsJobProgress GetProgress();

        BitsJobTimes GetTimes();

        BitsJobState GetState();

        [return: MarshalAs(UnmanagedType.Interface)]
        IBackgroundCopyError GetError();

        [return: MarshalAs(UnmanagedType.LPWStr)]
        string GetOwner();

        void SetDisplayName([MarshalAs(UnmanagedType.LPWStr)] string strDisplayName);

        [return: MarshalAs(UnmanagedType.LPWStr)]
        string GetDisplayName();

        void SetDescription([MarshalAs(UnmanagedType.LPWStr)] string strDescription);

        [return: MarshalAs(UnmanagedType.LPWStr)]
        string GetDescription();

        void SetPriority(BitsJobPriority priority);

        BitsJobPriority GetPriority();

        void SetNotifyFlags(uint nFlags);

        uint GetNotifyFlags();

        void SetNotifyInterface([MarshalAs(UnmanagedType.IUnknown)] object objNotifyInterface);

        [return: MarshalAs(UnmanagedType.IUnknown)]
        object GetNotifyInterface();

        void SetMinimumRetryDelay(uint nSeconds);

        uint GetMinimumRetryDelay();

        void SetNoProgressTimeout(uint nSeconds);

        uint GetNoProgressTimeout();

        uint GetErrorCount();

        void SetProxySettings(BitsJobProxyUsage ProxyUsage, [MarshalAs(UnmanagedType.LPWStr)] string strProxyList, [MarshalAs(UnmanagedType.LPWStr)] string strProxyBypassList);

        /// <summary>
        /// The usage and both lists come back together from one native call.
        /// </summary>
        void GetProxySettings(out BitsJobProxyUsage pProxyUsage, [MarshalAs(UnmanagedType.LPWStr)] out string strProxyList, [MarshalAs(UnmanagedType.LPWStr)] out string strProxyBypassList);

        void TakeOwnership();
    }

    /// <summary>
    /// Enumerates the files of a BITS job (COM interface IEnumBackgroundCopyFiles).
    /// </summary>
    [ComImport]
    [Guid("CA51E165-C365-424C-8D41-24AAA4FF3C40")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IEnumBackgroundCopyFiles
    {
        /// <summary>
        /// rgelt holds only one interface, so only a celt of 1 fits; pceltFetched tells whether an
        /// element came back once the enumeration runs out.
        /// </summary>
        void Next(uint celt, [MarshalAs(UnmanagedType.Interface)] out IBackgroundCopyFile rgelt, out uint pceltFetched);

        void Skip(uint celt);

        void Reset();

        [return: MarshalAs(UnmanagedType.Interface)]
        IEnumBackgroundCopyFiles Clone();

        uint GetCount();
    }
}
