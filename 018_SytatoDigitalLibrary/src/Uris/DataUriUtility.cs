using System;
using Sytato.Utility;
// ReSharper disable once CheckNamespace

namespace Sytato.DigitalLibrary.Uris
{
	/// <summary>
	/// A class for working data URIs.
	/// </summary>
	public static class DataUriUtility
	{
		/// <summary>
		/// The maximum length of a data URI.
		/// </summary>
		/// <remarks>This is roughly 64KB, which is a common (but technically unspecified) maximum URI length.</remarks>
		public const int MaximumBase64DataLength = 65000;

		/// <summary>
		/// Creates a data URI from the given media type and base64 data.
		/// </summary>
		/// <param name="mediaType">The media type.</param>
		/// <param name="base64Data">The base64 data.</param>
		/// <returns>A data URI.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="mediaType"/> is <c>null</c> or empty.</exception>
		/// <exception cref="ArgumentException"><paramref name="base64Data"/> is <c>null</c>, empty, or longer than <see cref="MaximumBase64DataLength"/>.</exception>
		public static Uri CreateDataUri(String mediaType, String base64Data)
		{
			if (StringUtility.IsNullOrEmpty(mediaType))
				throw new ArgumentNullException("mediaType");
			// The limit applies to the base64 text only; the scheme and media type add to the
			// final URI length.
			if (StringUtility.IsNullOrEmpty(base64Data) || base64Data.Length > MaximumBase64DataLength)
				throw new ArgumentException(StringUtility.FormatInvariant("Data must not be null, empty, or longer than {0}", MaximumBase64DataLength), "base64Data");

			// Builds "data:" + media type + ";base64," + data, e.g. "data:image/png;base64,AAAA".
			return new Uri(c_dataUriScheme + c_dataUriSchemeMediaTypeSeparator + mediaType + c_base64HeaderToken + base64Data);
		}

		/// <summary>
		/// Determines whether the specified URI is a data URI.
		/// </summary>
		/// <param name="uri">The URI.</param>
		/// <returns><c>true</c> if the URI is a data URI; otherwise, <c>false</c>.</returns>
		public static bool IsDataUri(Uri uri)
		{
			return uri != null && uri.Scheme == c_dataUriScheme;
		}

		/// <summary>
		/// Gets the media type of a data URI.
		/// </summary>
		/// <param name="uri">The URI.</param>
		/// <returns>The media type of the URI.</returns>
		public static String GetMediaType(Uri uri)
		{
			if (uri == null)
				throw new ArgumentNullException("uri");
			if (!IsDataUri(uri))
				throw new ArgumentException("Uri must be a data uri", "uri");

			// The media type is the text before the first ";"; a URI whose media type is empty
			// gives an empty string, not an error.
			var endIndex = uri.AbsolutePath.IndexOf(c_mediaTypeEncodingSeparator, StringComparison.Ordinal);
			if (endIndex == -1)
				throw new ArgumentException("Uri does not specify a media type.", "uri");

			return uri.AbsolutePath.Substring(0, endIndex);
		}

		/// <summary>
		/// Gets the Base64 data of a data URI.
		/// </summary>
		/// <param name="uri">The URI.</param>
		/// <returns>The Base64 data of the data URI.</returns>
		public static String GetBase64Data(Uri uri)
		{
			if (uri == null)
				throw new ArgumentNullException("uri");
			if (!IsDataUri(uri))
				throw new ArgumentException("Uri must be a data uri", "uri");

			// Data is everything after the first ";base64,"; the base64 token is required, so URIs
			// with plain-text data are rejected.
			var startIndex = uri.AbsolutePath.IndexOf(c_base64HeaderToken, StringComparison.Ordinal);
			if (startIndex == -1)
				throw new ArgumentException("Uri does not specify a base64 encoding.", "uri");

			int dataIndex = startIndex + c_base64HeaderToken.Length;
			return uri.AbsolutePath.Substring(dataIndex);
		}

		private const String c_dataUriScheme = "data";
		private const String c_dataUriSchemeMediaTypeSeparator = ":";
		private const String c_mediaTypeEncodingSeparator = ";";
		private const String c_base64Token = "base64";
		private const String c_headerDataSeparator = ",";
		private const String c_base64HeaderToken = c_mediaTypeEncodingSeparator + c_base64Token + c_headerDataSeparator;
	}
}
