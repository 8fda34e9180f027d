using System;
using Microsoft.Win32.SafeHandles;

#pragma warning disable 1591

namespace Sytato.Utility
{
    /// <summary>
    /// Owns a file-mapping object handle; zero and -1 both count as invalid, so a failed create
    /// never reaches CloseHandle.
    /// </summary>
    internal sealed class SafeFileMappingHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        public SafeFileMappingHandle() : base(true)
        {
            return;
        }
        protected override bool ReleaseHandle()
        {
            return UnsafeNativeMethods.CloseHandle(base.handle);
        }
    }

    /// <summary>
    /// Owns a mapped view; release unmaps the view rather than closing a handle.
    /// </summary>
    internal sealed class SafeFileMappingViewHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        public SafeFileMappingViewHandle() : base(true)
        {
            return;
        }

        /// <summary>
        /// Gets the start of the view as a pointer.
        /// </summary>
        public IntPtr MemoryHandle
        {
            get
            {
                return this.handle;
            }
        }

        /// <summary>
        /// Releases the mapped view in unmanaged memory.
        /// </summary>
        /// <returns>A value indicating whether the release operation
        /// succeeded.</returns>
        protected override bool ReleaseHandle()
        {
            // The handle value is the view's base address, which is what UnmapViewOfFile takes.
            return NativeMethods.UnmapViewOfFile(this.handle);
        }
    }
}

#pragma warning restore 1591
