using System;
using System.Text.RegularExpressions;
using Sytato.Utility;

namespace Lorvinix.Documents.Contracts.ReadingListStatuses
{
    /// <summary>
    /// Class helps in migration of old reading list status data.
    /// </summary>
    public sealed class ReadingListStatusMigrationUtility
    {
        private const Int32 c_prefixLength = 26;
        private const Int32 c_suffixLength = 8;

        /// <summary>
        /// The title and author groups are greedy, so extra "!" characters fall into the title, and
        /// author takes only the text after the last "!" before the link.
        /// </summary>
        private static readonly Regex s_reStatusValue = new Regex(@"^(?<title>.*)!(?<author>.*)!http://topics\.example/(?<link>.*)!(?<status>[012])$");

        /// <summary>
        /// Parses the title, author, link path and status from reading list status data.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <param name="title">The parsed title.</param>
        /// <param name="author">The parsed author.</param>
        /// <param name="path">The parsed path.</param>
        /// <param name="status">The parsed status.</param>
        public static void ParseReadingListStatusData(String data, out String title, out String author, out String path, out ReadingListCompletionStatus status)
        {
            var titleMatch = s_reStatusValue.Match(data);
            if (titleMatch.Success)
            {
                title = titleMatch.Groups["title"].Value;
                author = titleMatch.Groups["author"].Value;
                path = titleMatch.Groups["link"].Value;
                // The pattern allows only the digits 0, 1 or 2, so Int32.Parse cannot fail here;
                // the cast assumes those map onto ReadingListCompletionStatus.
                status = (ReadingListCompletionStatus)Int32.Parse(titleMatch.Groups["status"].Value);
            }
            else
                throw new FormatException("Reading List Status data \"" + data + "\" is in the incorrect format. Expected format: (title)!(author)!(link path)!(status code)");
        }

        /// <summary>
        /// Gets the reading list item title and coded data from the reading list status syncId.
        /// </summary>
        /// <param name="syncId">The sync identifier.</param>
        /// <param name="title">The title.</param>
        /// <param name="hexCode">The hexadecimal code.</param>
        public static void GetReadingListItemInfoFromItemSyncId(String syncId, out String title, out String hexCode)
        {
            // The sync ID is expected as a 26-character prefix, the URL-encoded title, then an
            // 8-character hex code; shorter IDs make Substring throw.
            var texContentItem = syncId.Substring(c_prefixLength);
            // syncId.Length - 34 equals the remainder's length minus the 8-character suffix, e.g.
            // a 40-character ID leaves a 6-character encoded title.
            title = UrlEncoding.Decode(texContentItem.Substring(0, syncId.Length - 34));
            hexCode = texContentItem.Substring(texContentItem.Length - c_suffixLength);
        }
    }
}
