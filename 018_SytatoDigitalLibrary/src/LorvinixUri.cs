using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// Builds "lorvinix4:" style URIs and encodes the values carried in their parameters.
	/// </summary>
	public static class LorvinixUri
	{
		/// <summary>
		/// Percent-encodes a value for a URI parameter (every character outside the unreserved set).
		/// </summary>
		public static string Encode(string str)
		{
			return Uri.EscapeDataString(str);
		}

		/// <summary>
		/// Percent-encodes a value and also the given separator, so values joined with it can be split again.
		/// </summary>
		public static string Encode(string str, char chSeparator)
		{
			string strSeparator = chSeparator.ToString();
			return Encode(str).Replace(strSeparator, Uri.HexEscape(chSeparator));
		}

		/// <summary>
		/// Decodes a value encoded by <see cref="Encode(string)"/>.
		/// </summary>
		public static string Decode(string str)
		{
			return Uri.UnescapeDataString(str);
		}

		/// <summary>
		/// Builds a URI from a scheme, a host and query parameters (each key and value encoded).
		/// </summary>
		public static UriBuilder Build(string strScheme, string strHost, IEnumerable<KeyValuePair<string, string>> parameters)
		{
			var builder = new UriBuilder(strScheme, strHost);
			builder.Query = string.Join("&", parameters.Select(pair => Encode(pair.Key) + "=" + Encode(pair.Value)));
			return builder;
		}
	}
}
