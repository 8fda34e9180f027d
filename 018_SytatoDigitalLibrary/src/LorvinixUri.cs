using System;
using System.Linq;
using System.Text;

namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// Encodes the parameters of the program's own URIs (the media references saved in them) and decodes them back.
	/// </summary>
	public static class LorvinixUri
	{
		/// <summary>
		/// Percent-encodes the value as URI data, and also the extra characters given (e.g. the ',' that joins fields).
		/// Null encodes as "".
		/// </summary>
		public static string Encode(string strValue, params char[] achExtra)
		{
			if (string.IsNullOrEmpty(strValue))
				return "";

			string strEncoded = Uri.EscapeDataString(strValue);
			if (achExtra == null || achExtra.Length == 0)
				return strEncoded;

			var sb = new StringBuilder(strEncoded.Length);
			foreach (char ch in strEncoded)
			{
				if (achExtra.Contains(ch))
					sb.Append('%').Append(((int) ch).ToString("X2"));
				else
					sb.Append(ch);
			}
			return sb.ToString();
		}

		/// <summary>
		/// Decodes a percent-encoded value; null stays null.
		/// </summary>
		public static string Decode(string strEncoded)
		{
			return strEncoded == null ? null : Uri.UnescapeDataString(strEncoded);
		}
	}
}
