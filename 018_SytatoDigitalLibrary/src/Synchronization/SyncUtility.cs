/*
 * Provides static helpers for sync identifiers and dates: building and parsing urn:uuid
 * identifiers, building and parsing prefixed Base64 sync ids, formatting item details, parsing ISO
 * 8601 sync dates to UTC, and testing whether a sync item has an owner. Each Create method has a
 * Parse counterpart that reverses it.
 */
namespace Sytato.DigitalLibrary.Synchronization
{
    using System;
    using System.ServiceModel.Syndication;
    using System.Text;

    using Sytato.Utility;

    public static class SyncUtility
    {
        public static string CreateUuidSyncId(Guid guidSyncId)
        {
            return StringUtility.FormatInvariant("{0}{1}", "urn:uuid:", guidSyncId);
        }

        /// <summary>
        /// Reverses CreateUuidSyncId. For "urn:uuid:" followed by a GUID, the Uri has scheme urn
        /// and a PathAndQuery starting with uuid:, and the remainder is parsed as the GUID. A
        /// string that is not a valid URI throws from the Uri constructor, and a bad GUID part
        /// throws from the Guid constructor.
        /// </summary>
        public static Guid ParseUuidUri(string strSyncId)
        {
            if (strSyncId == null)
            {
                throw new ArgumentNullException("strSyncId");
            }

            if (strSyncId.Length == 0)
            {
                throw new ArgumentException("Argument strSyncId cannot be empty.");
            }

            Uri uri = new Uri(strSyncId);
            if (uri.Scheme != "urn" || !uri.PathAndQuery.StartsWith("uuid:"))
            {
                throw new ArgumentException("Not a UUID URI");
            }

            return new Guid(uri.PathAndQuery.Substring("uuid:".Length));
        }

        public static string SyncItemDetails(string strType, string strSyncId, string strTitle,
            bool bDeleted)
        {
            // Doubled braces are literal, so ("doc", "id1", "T", false) gives "{ doc, id1, T,
            // False }".
            return StringUtility.FormatInvariant("{{ {0}, {1}, {2}, {3} }}",
                strType, strSyncId, strTitle, bDeleted);
        }

        /// <summary>
        /// A null string yields a UTC value one tick after DateTime.MinValue; any other string is
        /// parsed as ISO 8601 and converted to UTC.
        /// </summary>
        public static DateTime GetSyncDate(string strSyncDate)
        {
            // Default date of 0001-01-01 12:00:00.00 AM
            DateTime dtDefaultSyncDate = new DateTime(1, DateTimeKind.Utc);
            if (strSyncDate != null)
            {
                return DateTimeUtility.ParseIso8601(strSyncDate).ToUniversalTime();
            }

            return dtDefaultSyncDate;
        }

        /// <summary>
        /// Creates an Atom Sync ID following the tag URI format.
        /// </summary>
        public static string CreateSyncId(string strName, string strAtomIdSchemePrefix)
        {
            if (strName == null)
            {
                throw new ArgumentNullException("strName");
            }

            if (strName.Length == 0)
            {
                throw new ArgumentException("Argument strName cannot be empty.");
            }

            // The name is Base64-encoded from its UTF-8 bytes and appended to the prefix, so name
            // "abc" with prefix "p:" gives "p:YWJj".
            return (strAtomIdSchemePrefix) + (Convert.ToBase64String(Encoding.UTF8.GetBytes(strName)));
        }

        /// <summary>
        /// Parses an Atom Sync ID following the tag URI format.
        /// </summary>
        public static string ParseSyncId(string strSyncId, string strAtomIdSchemePrefix)
        {
            if (strSyncId == null)
            {
                throw new ArgumentNullException("strSyncId");
            }

            if (strSyncId.Length == 0)
            {
                throw new ArgumentException("Argument strSyncId cannot be empty.");
            }

            if (!strSyncId.StartsWith(strAtomIdSchemePrefix))
            {
                throw new ArgumentException(StringUtility.FormatInvariant("Sync ID must be prefixed with '{0}'", strAtomIdSchemePrefix));
            }

            // Strips the prefix and decodes the remainder from Base64 back to UTF-8 text; a
            // remainder that is not valid Base64 makes Convert.FromBase64String throw
            // FormatException.
            return Encoding.UTF8.GetString(Convert.FromBase64String(strSyncId.Substring(strAtomIdSchemePrefix.Length)));
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="ISyncItem"/> is collaborating.
        /// </summary>
        /// <value><c>true</c> if collaborating; otherwise, <c>false</c>.</value>
        public static bool IsCollaborating(this ISyncItem syncItem)
        {
            if (syncItem == null)
            {
                throw new ArgumentNullException("syncItem");
            }

            // Called as an extension on any ISyncItem; an item counts as collaborating exactly
            // when its owner id is non-empty.
            return !string.IsNullOrEmpty(syncItem.OwnerId);
        }
    }
}
