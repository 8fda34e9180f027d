/*
 * Gives typed async access to a books web service through a JSON web-service base class. Each
 * public call builds a request from a relative route template plus an anonymous object of values,
 * then returns the task from GetResponseAsync. A second overload of each call forwards an
 * IWorkState. The constructors give the base class settings built once per client: the
 * authorization header, an optional cookie manager, a fixed extra header and lenient JSON reading.
 * Results come back as nested response classes with one property per outcome.
 */
using System;
using System.Net;
using System.Threading.Tasks;
using Sytato.Utility.Json;
using Sytato.Utility.Json.Web;
using Sytato.Utility.Net;
using Sytato.Utility.Threading;
using Lorvinix.Books.Client.Dtos;

namespace Lorvinix.Books.Client
{
    public sealed class BooksClient : JsonWebServiceClientBase
    {
        /// <summary>
        /// Chains to the full constructor, passing null as the cookie manager.
        /// </summary>
        public BooksClient(Uri uri, string authorizationHeader = null)
            : this(uri, null, authorizationHeader)
        {
        }

        /// <summary>
        /// The settings come from a static helper because only static members can be called inside
        /// a base constructor initializer.
        /// </summary>
        public BooksClient(Uri uri, CookieManager cookieManager, string authorizationHeader = null)
            : base(uri, CreateJsonWebServiceClientSettings(cookieManager, authorizationHeader))
        {

        }

        /// <summary>
        /// No argument checks here: any int, including zero or a negative, goes into the route
        /// values.
        /// </summary>
        public Task<GetBookDetailsResponse> GetBookAsync(int bookId)
        {
            var request = CreateRequest<GetBookDetailsResponse>("books/{bookId}", new { bookId });

            return request.GetResponseAsync();
        }

        /// <summary>
        /// Builds the same request as the overload above; only the IWorkState handed to
        /// GetResponseAsync differs.
        /// </summary>
        public Task<GetBookDetailsResponse> GetBookAsync(int bookId, IWorkState workState)
        {
            var request = CreateRequest<GetBookDetailsResponse>("books/{bookId}", new { bookId });

            return request.GetResponseAsync(workState);
        }

        public Task<GetBookPageResponse> GetBookPageAsync(int bookId, int pageOffset)
        {
            // The offset is passed as given, with no check against the book's page count.
            var request = CreateRequest<GetBookPageResponse>("books/{bookId}/pages/{pageOffset}", new { bookId, pageOffset });

            return request.GetResponseAsync();
        }

        public Task<GetBookPageResponse> GetBookPageAsync(int bookId, int pageOffset, IWorkState workState)
        {
            var request = CreateRequest<GetBookPageResponse>("books/{bookId}/pages/{pageOffset}", new { bookId, pageOffset });

            return request.GetResponseAsync(workState);
        }

        public Task<GetBooksSearchResponse> SearchBooksAsync(string query, int? after = null, int? limit = null)
        {
            // A null query throws before any request is built; an empty string is not rejected.
            if (query == null)
                throw new ArgumentNullException("query");

            // Omitted paging values fall back to the class constants, so SearchBooksAsync("x")
            // sends after = 0 and limit = 5, while an explicit after of 10 keeps 10.
            var request = CreateRequest<GetBooksSearchResponse>("books", new { after = after ?? c_afterDefault, limit = limit ?? c_limitDefault, query });

            return request.GetResponseAsync();
        }

        public Task<GetBooksSearchResponse> SearchBooksAsync(string query, IWorkState workState, int? after = null, int? limit = null)
        {
            if (query == null)
                throw new ArgumentNullException("query");

            var request = CreateRequest<GetBooksSearchResponse>("books", new { after = after ?? c_afterDefault, limit = limit ?? c_limitDefault, query });

            return request.GetResponseAsync(workState);
        }

        /// <summary>
        /// Uses the same "books/{bookId}" template as GetBookAsync but adds query and paging values
        /// and reads a GetBookSearchResponse instead of book details.
        /// </summary>
        public Task<GetBookSearchResponse> SearchBookAsync(string query, int bookId, int? after = null, int? limit = null)
        {
            if (query == null)
                throw new ArgumentNullException("query");

            var request = CreateRequest<GetBookSearchResponse>("books/{bookId}", new { bookId, query, after = after ?? c_afterDefault, limit = limit ?? c_limitDefault });

            return request.GetResponseAsync();
        }

        public Task<GetBookSearchResponse> SearchBookAsync(string query, int bookId, IWorkState workState, int? after = null, int? limit = null)
        {
            if (query == null)
                throw new ArgumentNullException("query");

            var request = CreateRequest<GetBookSearchResponse>("books/{bookId}", new { bookId, query, after = after ?? c_afterDefault, limit = limit ?? c_limitDefault });

            return request.GetResponseAsync(workState);
        }

        private static JsonWebServiceClientSettings CreateJsonWebServiceClientSettings(CookieManager cookieManager, string authorizationHeader)
        {
            // A new header collection is made on each call, so clients never share one.
            var headers = new WebHeaderCollection();
            headers["x-lorvinix-auth-version"] = "1.0";

            // IgnoresExtraProperties lets JSON carrying fields the DTOs lack still be read rather
            // than rejected.
            return new JsonWebServiceClientSettings
            {
                RequestSettings = new WebServiceRequestSettings
                {
                    AuthorizationHeader = authorizationHeader,
                    CookieManager = cookieManager,
                    DefaultHeaders = headers,
                },
                JsonInputSettings = new JsonInputSettings { IgnoresExtraProperties = true },
            };
        }

        /// <summary>
        /// Outcome container for GetBookAsync: Ok holds the book, the ErrorDto properties hold
        /// error bodies, and RequestTimeout is a flag with no body.
        /// </summary>
        public sealed class GetBookDetailsResponse : LorvinixAuthenticationWebServiceResponse
        {
            public BookDto Ok
            {
                get; set;
            }

            public ErrorDto Unauthorized
            {
                get; set;
            }

            public ErrorDto BadRequest
            {
                get; set;
            }

            public ErrorDto NotFound
            {
                get; set;
            }

            public bool RequestTimeout
            {
                get; set;
            }
        }

        /// <summary>
        /// Same shape as GetBookDetailsResponse but with no BadRequest property.
        /// </summary>
        public sealed class GetBookPageResponse : LorvinixAuthenticationWebServiceResponse
        {
            public BookPageDto Ok
            {
                get; set;
            }

            public ErrorDto Unauthorized
            {
                get; set;
            }

            public ErrorDto NotFound
            {
                get; set;
            }

            public bool RequestTimeout
            {
                get; set;
            }
        }

        /// <summary>
        /// Response for SearchBooksAsync; Ok holds the result list with its totals and next-page
        /// URL.
        /// </summary>
        public sealed class GetBooksSearchResponse : LorvinixAuthenticationWebServiceResponse
        {
            public BooksSearchDto Ok
            {
                get; set;
            }

            public ErrorDto Unauthorized
            {
                get; set;
            }

            public ErrorDto BadRequest
            {
                get; set;
            }

            public ErrorDto NotFound
            {
                get; set;
            }

            public bool RequestTimeout
            {
                get; set;
            }
        }

        /// <summary>
        /// Response for SearchBookAsync; Ok carries the matching pages of one book.
        /// </summary>
        public sealed class GetBookSearchResponse : LorvinixAuthenticationWebServiceResponse
        {
            public BookSearchDto Ok
            {
                get; set;
            }

            public ErrorDto Unauthorized
            {
                get; set;
            }

            public ErrorDto BadRequest
            {
                get; set;
            }

            public ErrorDto NotFound
            {
                get; set;
            }

            public bool RequestTimeout
            {
                get; set;
            }
        }

        /// <summary>
        /// Paging defaults shared by both search methods: after starts at 0 and limit is 5.
        /// </summary>
        private const int c_afterDefault = 0;
        private const int c_limitDefault = 5;
    }
}
