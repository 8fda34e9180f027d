/*
 * Maps each platform service onto the desktop .NET Framework APIs: app settings, Unicode
 * normalization, culture sort keys, file streams and process termination. Every method is a thin
 * stateless wrapper, so one instance can be shared.
 */
using System;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Resources;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Text;

namespace Sytato.Utility.Platform
{
  /// <summary>
  /// The platform services used on all "normal" Microsoft platforms.
  /// </summary>
  internal class DefaultPlatformServices : PlatformServices
  {
    public override string GetConfigurationString(string key)
    {
      return ConfigurationManager.AppSettings[key];
    }

    public override string NormalizeString(string strText)
    {
      // Checking first lets an already composed string come back as the same instance, without
      // allocating a normalized copy.
      if (!strText.IsNormalized(NormalizationForm.FormC))
        return strText.Normalize(NormalizationForm.FormC);

      return strText;
    }

    public override string DecomposeString(string strText)
    {
      return strText.Normalize(NormalizationForm.FormD);
    }

    public override string CreateUserAgent(string programName, Version version, string userAgentPlatform)
    {
      // For programName "App", version 2.5.1 and a null platform, this gives "App/2.5 (…; current
      // culture name; Win)", with the third part taken from VersionUtility.
      return StringUtility.FormatInvariant(
          "{0}/{1}.{2} ({3}; {4}; {5})",  //$NON-NLS-1$
          programName, version.Major, version.Minor, VersionUtility.ToInvariantString(version),
          CultureInfo.CurrentCulture.Name, userAgentPlatform ?? "Win");  //$NON-NLS-1$
    }

    public override byte[] GetSortKeyData(CompareInfo compareInfo, string source, CompareOptions options)
    {
      return compareInfo.GetSortKey(source, options).KeyData;
    }

    public override Stream CreateLogStream(string fileName)
    {
      // Append mode creates a missing file and writes only after any existing content; it is only
      // valid with write access.
      return new FileStream(fileName, FileMode.Append, FileAccess.Write);
    }

    public override void FailFast(string message, Exception exception)
    {
      Environment.FailFast(message, exception);
    }

    public override string ExtractNativeString(ref IntPtr ptrstring)
    {
      return MarshalUtility.ExtractBstr(ref ptrstring);
    }
  }
}
