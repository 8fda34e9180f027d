using System;
using System.IO;

namespace Sytato.DigitalLibrary
{
    /// <summary>
    /// Immutable class containing properties for a file or directory on a disk.  We use this to enable code that does not
    /// actually touch the file system to make decisions about file system content.
    /// </summary>
    public sealed class ResourceFileInfo
    {
        readonly string m_fullName;
        readonly string m_extension;
        readonly DateTime m_lastWriteTimeUtc;
        readonly long m_length;
        /// <summary>
        /// All values are read once here, so later changes on disk are not reflected. Length throws
        /// for a directory or missing file, since FileInfo.Length requires an existing file.
        /// </summary>
        public ResourceFileInfo(FileInfo info)
        {
            m_fullName = info.FullName;
            m_extension = info.Extension;
            m_lastWriteTimeUtc = info.LastWriteTimeUtc;
            m_length = info.Length;
        }
        public string FullName { get { return m_fullName; } }
        public string Extension { get { return m_extension; } }
        public DateTime LastWriteTimeUtc { get { return m_lastWriteTimeUtc; } }
        public long Length { get { return m_length; } }
    }
}
