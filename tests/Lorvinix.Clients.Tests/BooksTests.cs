/*
 * Reads book details, pages and search results through BooksClient from a BooksHandler seeded with
 * one book whose two page objects follow its details. It then checks the not-found, bad-request,
 * unauthorized and timeout results.
 */
using System;
using System.Linq;
using Lorvinix.Books.Client;
using Newtonsoft.Json.Linq;
using ServiceStandIns;
using Xunit;

namespace Lorvinix.Clients.Tests
{
	public class BooksTests
	{
		[Fact]
		public void BookDetailsPagesAndSearches()
		{
			using (var host = new ServiceHost())
			{
				var handler = new BooksHandler();
				Uri uri = host.Register("books", handler);
				handler.AddBook(JObject.Parse("{'id':3,'citation':{'title':'Moby Dick'},'subjects':['whales']}"),
					JObject.Parse("{'imageUrl':'p0','terms':[{'term':'call'}]}"), JObject.Parse("{'imageUrl':'p1','terms':[{'term':'Ishmael','left':0.5}]}"));
				var client = new BooksClient(uri, "user1");

				Assert.Equal("Moby Dick", client.GetBookAsync(3).Result.Ok.Citation.Title);
				// PageCount is 2 because two page objects were given to AddBook. Pages are
				// numbered from 0, so page 2 is NotFound below.
				Assert.Equal(2, client.GetBookAsync(3).Result.Ok.PageCount);
				Assert.Equal("p1", client.GetBookPageAsync(3, 1).Result.Ok.ImageUrl);
				// Search matches the subject "whales" regardless of case.
				Assert.Equal(3, client.SearchBooksAsync("WHALES").Result.Ok.SearchResults.Single().Id);
				var inBook = client.SearchBookAsync("ishmael", 3).Result.Ok;
				Assert.Equal(1, inBook.TotalHitCount);
				Assert.Equal(0.5, inBook.Pages.Single().Terms.Single().Left);

				Assert.NotNull(client.GetBookAsync(4).Result.NotFound);
				Assert.NotNull(client.GetBookPageAsync(3, 2).Result.NotFound);
				// A blank query comes back as BadRequest rather than as an empty result.
				Assert.NotNull(client.SearchBooksAsync(" ").Result.BadRequest);
				Assert.NotNull(new BooksClient(uri).GetBookAsync(3).Result.Unauthorized);
				// Once TimesOut is set, both detail and search calls report RequestTimeout.
				handler.TimesOut = true;
				Assert.True(client.GetBookAsync(3).Result.RequestTimeout);
				Assert.True(client.SearchBooksAsync("whales").Result.RequestTimeout);
			}
		}
	}
}
