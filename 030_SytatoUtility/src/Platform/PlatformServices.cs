using System;
using System.Globalization;
using System.IO;

namespace Sytato.Utility.Platform
{
  /// <summary>
  /// The services whose implementation differs between platforms; <see cref="PlatformServicesFactory"/> creates the
  /// one for the current platform.
  /// </summary>
  internal abstract class PlatformServices
  {
    /// <summary>
    /// Returns the configuration value of the key, or null.
    /// </summary>
    public abstract string GetConfigurationString(string key);

    /// <summary>
    /// Returns the text in Unicode normalization form C.
    /// </summary>
    public abstract string NormalizeString(string strText);

    /// <summary>
    /// Returns the text in Unicode normalization form D.
    /// </summary>
    public abstract string DecomposeString(string strText);

    /// <summary>
    /// Returns the HTTP user agent for the program.
    /// </summary>
    public abstract string CreateUserAgent(string programName, Version version, string userAgentPlatform);

    /// <summary>
    /// Returns the bytes of the culture's sort key for the text.
    /// </summary>
    public abstract byte[] GetSortKeyData(CompareInfo compareInfo, string source, CompareOptions options);

    /// <summary>
    /// Opens the log file for appending.
    /// </summary>
    public abstract Stream CreateLogStream(string fileName);

    /// <summary>
    /// Ends the process at once, reporting the message and exception.
    /// </summary>
    public abstract void FailFast(string message, Exception exception);

    /// <summary>
    /// Reads a string allocated by native code and frees it, setting the pointer to zero.
    /// </summary>
    public abstract string ExtractNativeString(ref IntPtr ptrstring);
  }
}
