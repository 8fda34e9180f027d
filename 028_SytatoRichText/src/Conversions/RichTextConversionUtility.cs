/*
 * Returns the Uri of rich text data only when the data is a URI link with a non-null Uri whose
 * scheme is in a fixed list; anything else yields null.
 */
using System;
using System.Linq;

namespace Sytato.RichText.Conversions
{
	public static class RichTextConversionUtility
	{
		public static Uri StandardDataToUriConverter(RichTextData data)
		{
			RichTextUriLink uriLink = data as RichTextUriLink;
			if (uriLink == null || uriLink.Uri == null || !s_convertibleSchemes.Contains(uriLink.Uri.Scheme))
				return null;

			return uriLink.Uri;
		}

		static private readonly string[] s_convertibleSchemes =
		{
			"ftp",
			"http",
			"https",
			"logosres",
			"logosref",
			"mailto"
		};
	}
}
