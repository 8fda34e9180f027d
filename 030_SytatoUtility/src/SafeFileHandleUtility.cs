/*
 * Opens files through NativeMethods.CreateFile by translating the managed FileMode, FileAccess,
 * FileShare and FileOptions values into the numeric access, share, disposition and flag arguments
 * it takes, and returns the resulting SafeFileHandle. Each Convert method builds its value by
 * OR-ing the constant for every flag present, except the mode, which maps to exactly one
 * disposition. The five-argument Open runs all four conversions before the native call, so an
 * unsupported mode or share value throws ArgumentOutOfRangeException before any file is touched.
 */
using System;
using System.IO;
using Microsoft.Win32.SafeHandles;

namespace Sytato.Utility
{
    public static class SafeFileHandleUtility
    {
        public static SafeFileHandle Open(string strFileName, FileMode mode, FileAccess access, FileShare share)
        {
            // FileOptions.None matches no flag test, so the flags-and-attributes argument becomes
            // 0.
            return Open(strFileName, mode, access, share, FileOptions.None);
        }

        public static SafeFileHandle Open(string strFileName, FileMode mode, FileAccess access, FileShare share, FileOptions options)
        {
            uint desiredAccess = ConvertFileAccessToDesiredAccess(access);
            uint shareMode = ConvertFileShareToShareMode(share);
            uint creationDisposition = ConvertFileModeToCreationDisposition(mode);
            uint flagsAndAttributes = ConvertFileOptionsToFlagsAndAttributes(options);
            return NativeMethods.CreateFile(strFileName, desiredAccess, shareMode, IntPtr.Zero, creationDisposition, flagsAndAttributes, IntPtr.Zero);
        }

        /// <summary>
        /// FileAccess.ReadWrite sets both bits, so it yields GENERIC_READ | GENERIC_WRITE; a value
        /// with neither bit gives 0.
        /// </summary>
        private static uint ConvertFileAccessToDesiredAccess(System.IO.FileAccess access)
        {
            uint ret = 0;
            if ((access & System.IO.FileAccess.Read) == System.IO.FileAccess.Read)
            {
                ret |= GENERIC_READ;
            }
            if ((access & System.IO.FileAccess.Write) == System.IO.FileAccess.Write)
            {
                ret |= GENERIC_WRITE;
            }
            return ret;
        }

        private static uint ConvertFileShareToShareMode(System.IO.FileShare share)
        {
            uint ret = 0;
            if ((share & System.IO.FileShare.Read) == System.IO.FileShare.Read)
            {
                ret |= FILE_SHARE_READ;
            }
            if ((share & System.IO.FileShare.Write) == System.IO.FileShare.Write)
            {
                ret |= FILE_SHARE_WRITE;
            }
            if ((share & System.IO.FileShare.Delete) == System.IO.FileShare.Delete)
            {
                ret |= FILE_SHARE_DELETE;
            }
            // Inheritable has no share-mode bit here, so it is rejected with an exception instead
            // of being dropped.
            if ((share & System.IO.FileShare.Inheritable) == System.IO.FileShare.Inheritable)
            {
                throw new System.ArgumentOutOfRangeException("share");
            }
            return ret;
        }

        /// <summary>
        /// FileMode.Append has no case, so it reaches the default and throws, as does any undefined
        /// value.
        /// </summary>
        private static uint ConvertFileModeToCreationDisposition(System.IO.FileMode mode)
        {
            switch (mode)
            {
                case FileMode.Create:
                    return CREATE_ALWAYS;
                case FileMode.CreateNew:
                    return CREATE_NEW;
                case FileMode.Open:
                    return OPEN_EXISTING;
                case FileMode.OpenOrCreate:
                    return OPEN_ALWAYS;
                case FileMode.Truncate:
                    return TRUNCATE_EXISTING;
                default:
                    throw new System.ArgumentOutOfRangeException("mode");
            }
        }

        /// <summary>
        /// Bits with no matching test are ignored rather than rejected, unlike the share
        /// conversion.
        /// </summary>
        private static uint ConvertFileOptionsToFlagsAndAttributes(System.IO.FileOptions options)
        {
            uint ret = 0;
            if ((options & FileOptions.Asynchronous) == FileOptions.Asynchronous)
            {
                ret |= FILE_FLAG_OVERLAPPED;
            }
            if ((options & FileOptions.DeleteOnClose) == FileOptions.DeleteOnClose)
            {
                ret |= FILE_FLAG_DELETE_ON_CLOSE;
            }
            if ((options & FileOptions.Encrypted) == FileOptions.Encrypted)
            {
                ret |= FILE_ATTRIBUTE_ENCRYPTED;
            }
            if ((options & FileOptions.RandomAccess) == FileOptions.RandomAccess)
            {
                ret |= FILE_FLAG_RANDOM_ACCESS;
            }
            if ((options & FileOptions.SequentialScan) == FileOptions.SequentialScan)
            {
                ret |= FILE_FLAG_SEQUENTIAL_SCAN;
            }
            if ((options & FileOptions.WriteThrough) == FileOptions.WriteThrough)
            {
                ret |= FILE_FLAG_WRITE_THROUGH;
            }
            return ret;
        }

        /// <summary>
        /// Only these two high bits are ever produced for the desired-access argument.
        /// </summary>
        private const uint GENERIC_READ = 2147483648;
        private const uint GENERIC_WRITE = 1073741824;

        private const uint FILE_SHARE_READ = 1;
        private const uint FILE_SHARE_WRITE = 2;
        private const uint FILE_SHARE_DELETE = 4;

        /// <summary>
        /// Dispositions are plain distinct values, not flags, so exactly one is passed per call.
        /// </summary>
        private const uint CREATE_NEW = 1;
        private const uint CREATE_ALWAYS = 2;
        private const uint OPEN_EXISTING = 3;
        private const uint OPEN_ALWAYS = 4;
        private const uint TRUNCATE_EXISTING = 5;

        private const uint FILE_ATTRIBUTE_ENCRYPTED = 16384;
        /// <summary>
        /// Reuses GENERIC_WRITE's value, as FILE_FLAG_WRITE_THROUGH reuses GENERIC_READ's; they go
        /// into different CreateFile arguments, so they do not collide.
        /// </summary>
        private const uint FILE_FLAG_OVERLAPPED = 1073741824;
        private const uint FILE_FLAG_DELETE_ON_CLOSE = 67108864;
        private const uint FILE_FLAG_RANDOM_ACCESS = 268435456;
        private const uint FILE_FLAG_SEQUENTIAL_SCAN = 134217728;
        private const uint FILE_FLAG_WRITE_THROUGH = 2147483648;
    }
}
