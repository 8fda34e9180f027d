using System;
using System.Collections.ObjectModel;

namespace Sytato.DigitalLibrary.Searching
{
	/// <summary>
	/// Represents a page in a lorvinix online book matching the search.
	/// </summary>
	[Sytato.Utility.ObjectiveCVisible]
	public sealed class LorvinixOnlinePageResult
	{
		/// <summary>
		/// Immutable model of one matching page; every field except m_hits is readonly and set only
		/// in the constructor.
		/// </summary>
		private readonly bool m_showMoreLink;
		/// <summary>
		/// Position of this page among all pages of the result, used with ShowMoreLink to fetch
		/// further pages.
		/// </summary>
		private readonly int m_offset;
		/// <summary>
		/// Counts hits across all pages of the result, so it can be larger than Hits.Count for this
		/// page.
		/// </summary>
		private readonly int m_totalHitCount;
		/// <summary>
		/// Grayscale version that can be tinted; ColorImageUri gives the untinted page.
		/// </summary>
		private readonly Uri m_blackAndWhiteImageUri;
		private readonly Uri m_colorImageUri;
		private readonly Uri m_pageUri;
		private readonly Uri m_searchUri;
		private readonly string m_bookId;
		private readonly string m_bookTitle;
		private readonly string m_query;
		/// <summary>
		/// Stored as given; a null collection is kept as null and Hits then returns null.
		/// </summary>
		private ReadOnlyCollection<LorvinixOnlinePageHit> m_hits;

		/// <summary>
		/// Initializes a new instance of the <see cref="LorvinixOnlinePageResult"/> class.
		/// </summary>
		/// <param name="showMoreLink">Whether the result should include a 'show more' link.</param>
		/// <param name="offset">The offset of the page within the entire list of pages the result is from.</param>
		/// <param name="totalHitCount">Total number of hits in all pages from the result.</param>
		/// <param name="blackAndWhiteImageUri">URI of the page as a grayscale image.</param>
		/// <param name="colorImageUri">URI of the page as a full-color image.</param>
		/// <param name="pageUri">URI of the generic Lorvinix page.</param>
		/// <param name="searchUri">URI of the page search results.</param>
		/// <param name="bookId">Id of the book the page is in.</param>
		/// <param name="bookTitle">Title of the book the page is in.</param>
		/// <param name="query">Query used to search the book.</param>
		/// <param name="hits">Hits on the page.</param>
		public LorvinixOnlinePageResult(bool showMoreLink, int offset, int totalHitCount, Uri blackAndWhiteImageUri, Uri colorImageUri, Uri pageUri, Uri searchUri, 
			string bookId, string bookTitle, string query, ReadOnlyCollection<LorvinixOnlinePageHit> hits)
		{
			m_showMoreLink = showMoreLink;
			m_offset = offset;
			m_totalHitCount = totalHitCount;
			m_blackAndWhiteImageUri = blackAndWhiteImageUri;
			m_colorImageUri = colorImageUri;
			m_pageUri = pageUri;
			m_searchUri = searchUri;
			m_hits = hits;
			m_bookTitle = bookTitle;
			m_bookId = bookId;
			m_query = query;
		}

		/// <summary>
		/// Gets whether the result includes a 'show more' link.
		/// </summary>
		public bool ShowMoreLink
		{
			get
			{
				return m_showMoreLink;
			}
		}

		/// <summary>
		/// Gets offset of the page in the list of all pages the hit was from.
		/// </summary>
		public int Offset
		{
			get
			{
				return m_offset;
			}
		}

		/// <summary>
		/// Gets the total number of hits found in all the pages of the result.
		/// </summary>
		public int TotalHitCount
		{
			get
			{
				return m_totalHitCount;
			}
		}

		/// <summary>
		/// Gets the URI of the page as a 'black and white' image (can be tinted with whichever
		/// color is desired).
		/// </summary>
		public Uri BlackAndWhiteImageUri
		{
			get
			{
				return m_blackAndWhiteImageUri;
			}
		}

		/// <summary>
		/// Gets the URI of the page as a color image.
		/// </summary>
		public Uri ColorImageUri
		{
			get
			{
				return m_colorImageUri;
			}
		}

		/// <summary>
		/// Gets the URI of the page from which the hit was found.
		/// </summary>
		public Uri PageUri
		{
			get
			{
				return m_pageUri;
			}
		}

		/// <summary>
		/// Gets the URI of the search results for the page.
		/// </summary>
		public Uri SearchUri
		{
			get
			{
				return m_searchUri;
			}
		}

		/// <summary>
		/// Gets the id of the book the page is from.
		/// </summary>
		public string BookId
		{
			get
			{
				return m_bookId;
			}
		}

		/// <summary>
		/// Gets the title of the book the page is from.
		/// </summary>
		public string BookTitle
		{
			get
			{
				return m_bookTitle;
			}
		}

		/// <summary>
		/// Gets the query used to try to find the resutl.
		/// </summary>
		public string Query
		{
			get
			{
				return m_query;
			}
		}

		/// <summary>
		/// Gets a list of all the hits from the page.
		/// </summary>
		public ReadOnlyCollection<LorvinixOnlinePageHit> Hits
		{
			get
			{
				return m_hits;
			}
		}
	}
}
