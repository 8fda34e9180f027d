/*
 * Declares a COM interface, called through the object's vtable in declaration order, that extends
 * IBackgroundCopyJob. It repeats every inherited method with `new` and then appends the members
 * that are new to this interface. Callers get it by casting an existing job object, which makes
 * the runtime query that object for this interface's GUID.
 */
using System;
using System.Runtime.InteropServices;

namespace Sytato.DigitalLibrary
{
    /// <summary>
    /// With InterfaceIsIUnknown, each method maps to a vtable slot by its position here, and the
    /// Guid is the identifier requested when an object is cast to this interface.
    /// </summary>
    [ComImport]
    [Guid("54B50739-686F-45EB-9DFF-D6A9A0FAA9AF")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IBackgroundCopyJob2 : IBackgroundCopyJob
    {
        /// <summary>
        /// COM interop does not lay out members inherited from a base interface, so the base
        /// interface's methods must be redeclared here in exactly its order; moving or dropping one
        /// shifts every later slot.
        /// </summary>
        new void AddFileSet(uint cFileCount, [In] ref BitsFileInfo pFileSet);

        new void AddFile([MarshalAs(UnmanagedType.LPWStr)] string strRemoteName, [MarshalAs(UnmanagedType.LPWStr)] string strLocalName);

        [return: MarshalAs(UnmanagedType.Interface)]
        new IEnumBackgroundCopyFiles EnumFiles();

        new void Suspend();

        new void Resume();

        new void Cancel();

        new void Complete();

        new Guid GetId();

        new BitsJobType GetType();

        new BitsJobProgress GetProgress();

        new BitsJobTimes GetTimes();

        new BitsJobState GetState();

        [return: MarshalAs(UnmanagedType.Interface)]
        new IBackgroundCopyError GetError();

        [return: MarshalAs(UnmanagedType.LPWStr)]
        new string GetOwner();

        new void SetDisplayName([MarshalAs(UnmanagedType.LPWStr)] string strDisplayName);

        [return: MarshalAs(UnmanagedType.LPWStr)]
        new string GetDisplayName();

        new void SetDescription([MarshalAs(UnmanagedType.LPWStr)] string strDescription);

        [return: MarshalAs(UnmanagedType.LPWStr)]
        new string GetDescription();

        new void SetPriority(BitsJobPriority priority);

        new BitsJobPriority GetPriority();

        new void SetNotifyFlags(uint nFlags);

        new uint GetNotifyFlags();

        new void SetNotifyInterface([MarshalAs(UnmanagedType.IUnknown)] object objNotifyInterface);

        [return: MarshalAs(UnmanagedType.IUnknown)]
        new object GetNotifyInterface();

        new void SetMinimumRetryDelay(uint nSeconds);

        new uint GetMinimumRetryDelay();

        new void SetNoProgressTimeout(uint nSeconds);

        new uint GetNoProgressTimeout();

        new uint GetErrorCount();

        new void SetProxySettings(BitsJobProxyUsage ProxyUsage, [MarshalAs(UnmanagedType.LPWStr)] string strProxyList, [MarshalAs(UnmanagedType.LPWStr)] string strProxyBypassList);

        /// <summary>
        /// Strings marshaled as LPWStr out-parameters are copied into managed strings, and the
        /// marshaler then frees the native memory.
        /// </summary>
        new void GetProxySettings(out BitsJobProxyUsage pProxyUsage, [MarshalAs(UnmanagedType.LPWStr)] out string strProxyList, [MarshalAs(UnmanagedType.LPWStr)] out string strProxyBypassList);

        new void TakeOwnership();

        /// <summary>
        /// Slots that belong only to this interface start here, after the last inherited method.
        /// </summary>
        void SetNotifyCmdLine([MarshalAs(UnmanagedType.LPWStr)] string strProgram, [MarshalAs(UnmanagedType.LPWStr)] string strParameters);

        void GetNotifyCmdLine([MarshalAs(UnmanagedType.LPWStr)] out string strProgram, [MarshalAs(UnmanagedType.LPWStr)] out string strParameters);

        BitsJobReplyProgress GetReplyProgress();

        /// <summary>
        /// The buffer arrives as a raw pointer that the marshaler does not touch, so releasing
        /// whatever it points to is left to the caller.
        /// </summary>
        void GetReplyData(ref IntPtr ppBuffer, out long nSize);

        void SetReplyFileName([MarshalAs(UnmanagedType.LPWStr)] string strReplyFileName);

        void GetReplyFileName([MarshalAs(UnmanagedType.LPWStr)] out string strReplyFileName);

        /// <summary>
        /// The struct is passed by reference, and [In] stops the marshaler copying it back after
        /// the call.
        /// </summary>
        void SetCredentials([In] ref BitsAuthCredentials credentials);

        void RemoveCredentials(BitsAuthTarget target, BitsAuthScheme scheme);
    }
}
