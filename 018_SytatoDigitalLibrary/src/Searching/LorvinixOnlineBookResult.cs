/*
 * Represents one online book search result as a collapsable resource, keyed by the
 * invariant-culture text of its numeric id, with its page count as the article count and zero
 * hits.
 */
using System;
using System.Globalization;

namespace Sytato.DigitalLibrary.Searching
{
    public sealed class LorvinixOnlineBookResult : CollapsableResource
    {
        public LorvinixOnlineBookResult(int bookId, string title, int pageCount, int defaultImageType, Uri coverImageUri, string query) : 
            base(bookId.ToString(CultureInfo.InvariantCulture), pageCount, 0)
        {
            Title = title;
            // PageCount can be changed later, but the base ArticleCount keeps the value passed to
            // this constructor.
            PageCount = pageCount;
            DefaultImageType = defaultImageType;
            CoverImageUri = coverImageUri;
            Query = query;
        }
        public string Query { get; set; }

        public string Title { get; set; }

        public int PageCount { get; set; }

        public int DefaultImageType { get; set; }

        public Uri CoverImageUri { get; set; }
    }
}
