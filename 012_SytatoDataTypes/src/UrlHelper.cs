/*
 * Builds Uris by filling named slots in fixed URL patterns; the reference-based URLs use the
 * reference's own data type's URI rendering, so each data type decides how it appears in a link.
 */
using System;
using System.Globalization;
using Sytato.Utility;

namespace Sytato.DataTypes
{
    // URL-related operations for DataTypeReferences
    public static class UrlHelper
    {
        #region Utility URLs

        /// <summary>
        /// Slots in braces are filled by name through UriUtility.FromPattern, so each name passed
        /// with a value corresponds to a brace slot in these patterns.
        /// </summary>
        private const string c_bibliaUrlPattern = "http://reader.example/books/{resource}/{reference}";
        private const string c_bibliaUrlWithOffsetPattern = "http://reader.example/books/{resource}/offset/{offset}";
        private const string c_bibliaResourceUrlPattern = "http://reader.example/books/{resource}";
        private const string c_reflyUrlPattern = "http://links.example/{reference};{resource}";

        /// <summary>
        /// The offset is formatted with the invariant culture, so 1234 is written as 1234 whatever
        /// the current culture.
        /// </summary>
        public static Uri GetBibliaUrl( string resourceName, int offset )
        {
            return UriUtility.FromPattern(
                c_bibliaUrlWithOffsetPattern,
                "resource", resourceName,
                "offset", offset.ToString( CultureInfo.InvariantCulture ) );
        }

        // Returns an http:// URL for a given biblical reference.
        public static Uri GetBibliaUrl( string resourceName, DataTypeReference reference )
        {
            // Reads reference.DataType, so a null reference throws NullReferenceException before
            // any URL is built.
            string sReferenceString = reference.DataType.RenderReferenceForUri( reference );

            return UriUtility.FromPattern(
                c_bibliaUrlPattern,
                "resource", resourceName,
                "reference", sReferenceString );
        }

        public static Uri GetReflyUrl( string resourceName, DataTypeReference reference )
        {
            string sReferenceString = reference.DataType.RenderReferenceForUri( reference );

            // Same rendering as GetBibliaUrl, but this pattern puts the reference before the
            // resource.
            return UriUtility.FromPattern(
                c_reflyUrlPattern,
                "reference", sReferenceString,
                "resource", resourceName );
        }

        /// <summary>
        /// Only the resource name is filled in, giving the resource's own page.
        /// </summary>
        public static Uri GetBibliaUrlForResource( string resourceName )
        {
            return UriUtility.FromPattern(
                c_bibliaResourceUrlPattern,
                "resource", resourceName );
        }

        #endregion
    } // UrlHelper
}
