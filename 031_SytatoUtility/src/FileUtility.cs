using System;
using System.ComponentModel;
using System.IO;
using System.Threading;
using Microsoft.Win32.SafeHandles;
using System.Diagnostics.CodeAnalysis;
using Sytato.Utility.Logging;

namespace Sytato.Utility
{
    /// <summary>
    /// Provides utility methods to assist when working with <see cref="FileInfo"/> or <see cref="File"/>.
    /// </summary>
    public static class FileUtility
    {
        static readonly Logger Log = LogManager.GetLogger("FileUtility");

        /// <summary>
        /// Removes the <see cref="FileAttributes.ReadOnly"/> attribute of the file at the path specified by <paramref name="path"/>,
        /// if present, and deletes the file.
        /// </summary>
        public static void Delete(string path)
        {
            // Clearing attributes first lets read-only files be deleted; a missing path goes
            // straight to File.Delete.
            if (File.Exists(path))
                File.SetAttributes(path, FileAttributes.Normal);
            File.Delete(path);
        }

        /// <summary>
        /// Repeatedly attempts to perform the specified action until successful or the specified timeout is exceeded.
        /// </summary>
        /// <param name="name">The name of the action.  Used in logging output.</param>
        /// <param name="action">The action to perform.</param>
        /// <param name="timeout">The total amount of time to attempt the action before giving up, or Timeout.Infinite
        /// to wait indefinitely.</param>
        /// <exception cref="ArgumentNullException"><paramref name="action"/> is null.</exception>
        public static void RetryOnSharingViolation(string name, Action action, TimeSpan timeout)
        {
            var timer = new TimeoutTimer(timeout);
            int attempt = 1;
            while (!timer.TimedOut)
            {
                try
                {
                    action();
                    return;
                }
                catch (IOException e)
                {
                    // Only a sharing violation is retried; every other IOException propagates at
                    // once.
                    if (e.HResult == unchecked((int)0x80070020)) // sharing violation
                        Log.Error("Failed to {0} on attempt {1}: {2}", name, attempt, e.Message);
                    else
                        throw;
                }
                attempt++;

                // Fixed 100 ms delay between attempts, so a 1 second timeout allows about ten
                // tries.
                Thread.Sleep(TimeSpan.FromMilliseconds(100));
            }

            // One last thrown exception case.
            action();
        }

        /// <summary>
        /// Removes the <see cref="FileAttributes.ReadOnly"/> attribute of the file at the path specified by <paramref name="path"/>,
        /// if present, and deletes the file.
        /// </summary>
        /// <returns><c>true</c> if successfully deleted, <c>false</c> otherwise.</returns>
        public static bool TryDelete(string path)
        {
            try
            {
                Delete(path);
                return true;
            }
            catch (IOException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }
            // Any other exception type, such as ArgumentException for a bad path, is not
            // swallowed.
            return false;
        }

        /// <summary>
        /// Moves a specified file to a new location, providing the option to specify a new file name.
        /// </summary>
        /// <param name="sourceFileName">The name of the file to move. Can include a relative or absolute path.</param>
        /// <param name="destinationFileName">The new path and name for the file.</param>
        /// <returns><c>true</c> if successfully moved, <c>false</c> otherwise.</returns>
        public static bool TryMove(string sourceFileName, string destinationFileName)
        {
            try
            {
                File.Move(sourceFileName, destinationFileName);
                return true;
            }
            catch (FileNotFoundException)
            {
            }
            catch (IOException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }
            return false;
        }

        /// <summary>
        /// Replaces the contents of a specified file with the file described by the current <see cref="FileInfo"/>
        /// object, deleting the original file, and creating a backup of the replaced file.
        /// </summary>
        /// <param name="sourceFileName">The name of a file that replaces the file described by the currentobject.</param>
        /// <param name="destinationFileName">The name of the file being replaced by <paramref name="sourceFileName"/></param>
        /// <param name="destinationBackupFileName">The name of the backup file.</param>
        /// <returns><c>true</c> if successfully replaced, <c>false</c> otherwise.</returns>
        /// <seealso cref="File.Replace(string, string, string)"/>
        public static bool TryReplaceFile(string sourceFileName, string destinationFileName, string destinationBackupFileName)
        {
            if (sourceFileName == null)
                throw new ArgumentNullException("sourceFileName");
            if (destinationFileName == null)
                throw new ArgumentNullException("destinationFileName");

            try
            {
                // The final true ignores metadata merge errors, so a replace is not failed by
                // attributes or ACLs alone.
                File.Replace(sourceFileName, destinationFileName, destinationBackupFileName, true);
                return true;
            }
            catch (FileNotFoundException)
            {
            }
            catch (IOException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }
            return false;
        }
    }
}
