using System;
using System.Linq;

namespace Sytato.Utility.OAuth
{
  /// <summary>
  /// An HTTP header that captures the original request URL and method. This is useful for
  /// verifying OAuth request signatures in scenarios where the original URL of the request
  /// may be difficult to determine, such as when using the Windows Communication Framework's
  /// IRequestChannel interface, or using OAuth with HTTP libraries that require extra
  /// configuration to perform proper normalization.
  /// </summary>
  public static class OAuthOriginHeader
  {
    /// <summary>
    /// The name of the HTTP header.
    /// </summary>
    public const string Header = "X-OAuthOrigin";

    /// <summary>
    /// The method is split from the address at the first comma only, so a URI that itself contains
    /// commas still parses back intact; an HTTP method must never contain one.
    /// </summary>
    private const string c_separator = ",";

    /// <summary>
    /// Creates the value to place in the OAuthOriginHeader HTTP header.
    /// </summary>
    /// <param name="httpMethod">The HTTP method.</param>
    /// <param name="uri">The original request URI.</param>
    /// <returns>The value to use for the HTTP header.</returns>
    public static string CreateHeaderValue(string httpMethod, string uri)
    {
      // The whole pair is encoded as one string, so the separator and any commas in the URI are
      // escaped inside the header value.
      return UrlEncoding.Encode(httpMethod + c_separator + uri);
    }

    /// <summary>
    /// Parses the value to place in the OAuthOriginHeader HTTP header.
    /// </summary>
    /// <param name="value">The value from the HTTP header.</param>
    /// <param name="httpMethod">Returns the HTTP method.</param>
    /// <param name="uri">Returns the URI.</param>
    public static void ParseHeaderValue(string value, out string httpMethod, out string uri)
    {
      // Both outputs stay null when the value is empty or has no separator, so callers test for
      // null instead of catching an exception.
      httpMethod = null;
      uri = null;

      if (StringUtility.IsNullOrEmpty(value))
        return;

      // Decoding happens before the search, because the encoded value holds no literal separator.
      value = UrlEncoding.Decode(value);
      int index = value.IndexOf(c_separator, StringComparison.Ordinal);
      if (index < 0)
        return;

      httpMethod = value.Substring(0, index);
      // A value ending in the separator, such as "GET,", yields the method with a null URI rather
      // than an empty one.
      if (index + 1 < value.Length)
        uri = value.Substring(index + 1);
    }
  }
}
