using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Sytato.Utility.Security;

namespace Sytato.Utility.OAuth
{
  /// <summary>
  /// Builds OAuth 1.0 Authorization header values: PLAINTEXT, or HMAC-SHA1 over the method, the
  /// normalized URI and its query parameters (RFC 5849).
  /// </summary>
  public static class OAuthUtility
  {
    /// <summary>
    /// Creates a PLAINTEXT header value; the signature is the two secrets joined by '&amp;'.
    /// </summary>
    public static string CreateAuthorizationHeaderValue(string consumerToken, string consumerSecret, string accessToken, string accessSecret)
    {
      var parameters = CreateParameters(consumerToken, accessToken, "PLAINTEXT", null, null);
      parameters.Add(new KeyValuePair<string, string>("oauth_signature", CreateKey(consumerSecret, accessSecret)));
      return FormatHeader(parameters);
    }

    /// <summary>
    /// Creates an HMAC-SHA1 header value signed with the consumer credentials only.
    /// </summary>
    public static string CreateHmacSha1AuthorizationHeaderValue(Uri uri, string httpMethod, string consumerToken, string consumerSecret)
    {
      return CreateHmacSha1AuthorizationHeaderValue(uri, httpMethod, consumerToken, consumerSecret, null, null, null, null);
    }

    /// <summary>
    /// Creates an HMAC-SHA1 header value signed with the consumer and access credentials.
    /// </summary>
    public static string CreateHmacSha1AuthorizationHeaderValue(Uri uri, string httpMethod, string consumerToken, string consumerSecret, string accessToken, string accessSecret)
    {
      return CreateHmacSha1AuthorizationHeaderValue(uri, httpMethod, consumerToken, consumerSecret, accessToken, accessSecret, null, null);
    }

    /// <summary>
    /// Creates an HMAC-SHA1 header value. A null nonce creator uses a <see cref="GuidNonceCreator"/>;
    /// a null timestamp uses the current time (seconds since 1970 UTC).
    /// </summary>
    public static string CreateHmacSha1AuthorizationHeaderValue(Uri uri, string httpMethod, string consumerToken, string consumerSecret, string accessToken, string accessSecret, INonceCreator nonceCreator, long? timestamp)
    {
      var parameters = CreateParameters(consumerToken, accessToken, "HMAC-SHA1", (nonceCreator ?? new GuidNonceCreator()).CreateNonce(),
        (timestamp ?? DateTimeOffset.UtcNow.ToUnixTimeSeconds()).ToString(CultureInfo.InvariantCulture));

      // the signed parameters are the oauth ones and the query's, sorted by encoded name, then value
      var signed = parameters.Concat(ParseQuery(uri.Query))
        .Select(x => Encode(x.Key) + "=" + Encode(x.Value))
        .OrderBy(x => x, StringComparer.Ordinal);
      string baseUri = uri.Scheme.ToLowerInvariant() + "://" + uri.Host.ToLowerInvariant() + (uri.IsDefaultPort ? "" : ":" + uri.Port.ToString(CultureInfo.InvariantCulture)) + uri.AbsolutePath;
      string signatureBase = httpMethod.ToUpperInvariant() + "&" + Encode(baseUri) + "&" + Encode(string.Join("&", signed));

      using (var hmac = new HMACSHA1(Encoding.ASCII.GetBytes(CreateKey(consumerSecret, accessSecret))))
        parameters.Add(new KeyValuePair<string, string>("oauth_signature", Convert.ToBase64String(hmac.ComputeHash(Encoding.ASCII.GetBytes(signatureBase)))));
      return FormatHeader(parameters);
    }

    private static List<KeyValuePair<string, string>> CreateParameters(string consumerToken, string accessToken, string signatureMethod, string nonce, string timestamp)
    {
      var parameters = new List<KeyValuePair<string, string>> { new KeyValuePair<string, string>("oauth_consumer_key", consumerToken) };
      if (nonce != null)
        parameters.Add(new KeyValuePair<string, string>("oauth_nonce", nonce));
      parameters.Add(new KeyValuePair<string, string>("oauth_signature_method", signatureMethod));
      if (timestamp != null)
        parameters.Add(new KeyValuePair<string, string>("oauth_timestamp", timestamp));
      if (accessToken != null)
        parameters.Add(new KeyValuePair<string, string>("oauth_token", accessToken));
      parameters.Add(new KeyValuePair<string, string>("oauth_version", "1.0"));
      return parameters;
    }

    private static IEnumerable<KeyValuePair<string, string>> ParseQuery(string query)
    {
      return query.TrimStart('?').Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries)
        .Select(x => x.Split(new[] { '=' }, 2))
        .Select(x => new KeyValuePair<string, string>(Decode(x[0]), x.Length > 1 ? Decode(x[1]) : ""));
    }

    private static string CreateKey(string consumerSecret, string accessSecret)
    {
      return Encode(consumerSecret) + "&" + Encode(accessSecret);
    }

    private static string FormatHeader(IEnumerable<KeyValuePair<string, string>> parameters)
    {
      return "OAuth " + string.Join(", ", parameters.Select(x => x.Key + "=\"" + Encode(x.Value) + "\""));
    }

    private static string Decode(string value)
    {
      return Uri.UnescapeDataString(value.Replace('+', ' '));
    }

    // RFC 3986 percent-encoding: only unreserved characters stay as they are
    private static string Encode(string value)
    {
      var builder = new StringBuilder();
      foreach (byte b in Encoding.UTF8.GetBytes(value ?? ""))
      {
        char ch = (char) b;
        if ((ch >= 'A' && ch <= 'Z') || (ch >= 'a' && ch <= 'z') || (ch >= '0' && ch <= '9') || ch == '-' || ch == '.' || ch == '_' || ch == '~')
          builder.Append(ch);
        else
          builder.Append('%').Append(b.ToString("X2", CultureInfo.InvariantCulture));
      }
      return builder.ToString();
    }
  }
}
