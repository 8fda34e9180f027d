/*
 * Turns a resource id into a lowercase, URL-safe key and builds the cover image path and absolute
 * URL from it, with GetCoverImageUrl calling GetCoverImagePath, which calls GetUrlSafeResourceId.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Text.RegularExpressions;

namespace Sytato.DigitalLibrary.Resources.Core
{
    public static partial class Ldls3XmlMetadataResource
    {
        private static class ResourceUrlUtility
        {
            public static string GetUrlSafeResourceId(string resourceId)
            {
                // Colons become underscores before braces are stripped, then the result is
                // lowercased, so "{Ab:C1}" becomes "{Ab_C1}", then "Ab_C1", then "ab_c1".
                return s_reCurlyBraces.Replace(resourceId.Replace(':', '_'), string.Empty).ToLowerInvariant();
            }

            public static string GetCoverImagePath(string resourceId)
            {
                return string.Format("{0}/cover.jpg", GetUrlSafeResourceId(resourceId));
            }

            public static Uri GetCoverImageUrl(string resourceId)
            {
                return new Uri("http://covers.assets.example/" + GetCoverImagePath(resourceId));
            }

            private static readonly Regex s_reCurlyBraces = new Regex("[{}]", RegexOptions.Compiled);
        }
    }
}
