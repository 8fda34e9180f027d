using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Lorvinix.Books.Client;
using Lorvinix.Books.Client.Dtos;
using Sytato.Utility;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Searching
{
	/// <summary>
	/// Searches the online books service (through its <see cref="BooksClient"/>): the books matching a query,
	/// then the matching pages of one book.
	/// </summary>
	public sealed class LorvinixOnlineBooksProvider
	{
		public LorvinixOnlineBooksProvider(BooksClient client)
		{
			if (client == null)
				throw new ArgumentNullException("client");

			m_client = client;
		}

		/// <summary>
		/// Gets the books matching the query, or null if the service gave no result.
		/// </summary>
		public async Task<LorvinixOnlineBooksSearchResult> GetSearchResultsForBook(Query query, IWorkState state)
		{
			BooksClient.GetBooksSearchResponse response = await m_client.SearchBooksAsync(query.Text, state).ConfigureAwait(false);
			BooksSearchDto dto = response == null ? null : response.Ok;
			if (dto == null)
				return null;

			return new LorvinixOnlineBooksSearchResult(
				(dto.SearchResults ?? Enumerable.Empty<BookDto>().ToList().AsReadOnly())
					.Select(book => new LorvinixOnlineBookResult(book.Id, book.Citation == null ? null : book.Citation.Title, book.PageCount,
						book.DefaultImageType, CreateUri(book.CoverImageUrl), query.Text))
					.ToList().AsReadOnly(),
				dto.TotalHitCount, dto.TotalPageCount, dto.TotalResourceCount, CreateUri(dto.SearchUrl));
		}

		/// <summary>
		/// Gets at most <paramref name="nLimit"/> matching pages of the book; the last one shows a "more" link
		/// when the service has further pages.
		/// </summary>
		public ReadOnlyCollection<LorvinixOnlinePageResult> GetSearchResusltsForPage(Query query, LorvinixOnlineBookResult book, int nLimit, IWorkState state)
		{
			string strQuery = book.Query ?? query.Text;
			int nBookId = int.Parse(book.DocumentId, CultureInfo.InvariantCulture);
			BooksClient.GetBookSearchResponse response = m_client.SearchBookAsync(strQuery, nBookId, state, null, nLimit).Result;
			BookSearchDto dto = response == null ? null : response.Ok;
			if (dto == null || dto.Pages == null)
				return ListUtility.CreateReadOnlyCollection<LorvinixOnlinePageResult>();

			Uri searchUri = CreateUri(dto.SearchUrl);
			return dto.Pages.Take(nLimit)
				.Select((page, index) => new LorvinixOnlinePageResult(index == Math.Min(nLimit, dto.Pages.Count) - 1 && dto.NextUrl != null,
					page.Offset, dto.TotalHitCount, CreateUri(page.BlackAndWhiteImageUrl), CreateUri(page.ColorImageUrl), CreateUri(page.PageUrl),
					searchUri, book.DocumentId, book.Title, strQuery,
					(page.Terms ?? Enumerable.Empty<BookTermDto>().ToList().AsReadOnly())
						.Select(term => new LorvinixOnlinePageHit(term.Term, term.Left, term.Top, term.Width, term.Height)).ToList().AsReadOnly()))
				.ToList().AsReadOnly();
		}

		private static Uri CreateUri(string strUri)
		{
			Uri uri;
			return Uri.TryCreate(strUri, UriKind.Absolute, out uri) ? uri : null;
		}

		private readonly BooksClient m_client;
	}
}
