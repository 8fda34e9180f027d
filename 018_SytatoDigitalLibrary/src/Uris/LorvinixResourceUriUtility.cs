using System;
using System.Linq;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Uris
{
	/// <summary>
	/// Utilities for creating and parsing Lorvinix Resource DLS URIs.
	/// </summary>
	public static class LorvinixResourceUriUtility
	{
		/// <summary>
		/// The URI scheme for lorvinix-resource URIs.
		/// </summary>
		public static readonly string Scheme = "lorvinix-resource";

		/// <summary>
		/// The URI host for baggage URIs.
		/// </summary>
		public static readonly string BaggageHost = "baggage";

		/// <summary>
		/// Creates a baggage URI for a given resource and path.
		/// </summary>
		/// <param name="resourceId">A valid RID.</param>
		/// <param name="baggagePath">A valid baggage path.</param>
		/// <returns>A baggage URI.</returns>
		public static Uri CreateBaggageUri(string resourceId, string baggagePath)
		{
			// UriBuilder adds the leading '/' to Path, which the parser relies on to split off the
			// resource ID.
			return new UriBuilder
			{
				Scheme = Scheme,
				Host = BaggageHost,
				Path = EncodeResourceId(resourceId) + "/" + UrlEncoding.Encode(baggagePath, s_encodingSettings),
			}.Uri;
		}

		/// <summary>
		/// Parses a baggage URI.
		/// </summary>
		/// <param name="uri">The baggage URI.</param>
		/// <param name="resourceId">The resource ID, or <c>null</c> if parsing fails.</param>
		/// <param name="baggagePath">The baggage path, or <c>null</c> if parsing fails.</param>
		/// <returns><c>true</c> if the URI was parsed correctly.</returns>
		public static bool TryParseBaggageUri(string uri, out string resourceId, out string baggagePath)
		{
			if (Uri.TryCreate(uri, UriKind.Absolute, out var absoluteUri))
			{
				return TryParseBaggageUri(absoluteUri, out resourceId, out baggagePath);
			}

			resourceId = null;
			baggagePath = null;
			return false;
		}

		/// <summary>
		/// Parses a baggage URI.
		/// </summary>
		/// <param name="uri">The baggage URI.</param>
		/// <param name="resourceId">The resource ID, or <c>null</c> if parsing fails.</param>
		/// <param name="baggagePath">The baggage path, or <c>null</c> if parsing fails.</param>
		/// <returns><c>true</c> if the URI was parsed correctly.</returns>
		public static bool TryParseBaggageUri(Uri uri, out string resourceId, out string baggagePath)
		{
			if (uri != null && string.Equals(uri.Scheme, Scheme, StringComparison.OrdinalIgnoreCase) &&
				string.Equals(uri.Host, BaggageHost, StringComparison.OrdinalIgnoreCase))
			{
				// AbsolutePath includes the first "/", if any
				string[] parts = uri.AbsolutePath.Split(new[] { '/' }, 2, StringSplitOptions.RemoveEmptyEntries);
				if (parts.Length > 0)
				{
					resourceId = DecodeResourceId(parts[0]);

					// get unescaped segments, and remove leading/trailing slashes
					baggagePath = parts.Length > 1 ? parts[1].Trim('/').Replace("//", "/").Split('/').Select(s => UrlEncoding.Decode(s, s_encodingSettings)).Join("/").Trim('/').Replace("//", "/") : "";
					return true;
				}
			}

			resourceId = null;
			baggagePath = null;
			return false;
		}

		/// <summary>
		/// Encodes the specified resource ID for use in a Lorvinix Resource DLS URI.
		/// </summary>
		/// <param name="resourceId">The resource ID.</param>
		/// <returns>An encoded string suitable for a Lorvinix Resource DLS URI.</returns>
		public static string EncodeResourceId(string resourceId)
		{
			// resource IDs need to be completely preserved while also being URI-safe
			return UrlEncoding.Encode(resourceId, s_encodingSettings);
		}

		/// <summary>
		/// Decodes the specified encoded resource ID from a Lorvinix Resource DLS URI.
		/// </summary>
		/// <param name="encodedResourceId">The encoded resource ID.</param>
		/// <returns>A decoded string with the original content.</returns>
		public static string DecodeResourceId(string encodedResourceId)
		{
			// resource IDs need to be completely preserved while also being URI-safe
			return UrlEncoding.Decode(encodedResourceId, s_encodingSettings);
		}

		// a URI is valid if it contains...
		// unreserved: A-Z a-z 0-9 - _ . ~
		// reserved/delimiters: ! * ' ; / (delimiters cannot be inserted literally when segments are replaced)
		// reserved/subdelimiters: : @ & = + $ ,
		static readonly UrlEncodingSettings s_encodingSettings = new UrlEncodingSettings
		{
			UppercaseHexDigits = true,
			ShouldEncodeChar = ch => !((ch >= 'A' && ch <= 'Z') || (ch >= 'a' && ch <= 'z') || (ch >= '0' && ch <= '9') || ch == '-' || ch == '_' || ch == '.' || ch == '~'),
		};
	}
}
