using System.Linq;
using ServiceStandIns;
using Sytato.DigitalLibrary.Bookstore;
using Sytato.Utility.Net;
using Xunit;

namespace Sytato.DigitalLibrary.Guides.Tests
{
	/// <summary>
	/// The bookstore section's request: the unowned resources' tokens as one query of a page, through 018's BookstoreClient
	/// to the bookstore stand-in (App.config points the client at the host on port 5182).
	/// </summary>
	public class BookstoreSuggestionTests
	{
		[Fact]
		public void UnownedResourcesAskTheStoreForTheirLiveProducts()
		{
			using (var host = new ServiceHost(5182))
			{
				var handler = new BookstoreHandler();
				handler.AddProduct(7, "Genesis Commentary", "Live", "DOWNLOAD", "lorvinix-desktop");
				handler.AddProduct(8, "Genesis Atlas", "Live", "DOWNLOAD", "lorvinix-desktop");
				handler.AddProduct(9, "Genesis Sermons", "PreOrder", "DOWNLOAD", "lorvinix-desktop");
				host.Register("bookstore", handler);

				var client = new BookstoreClient(new WebServiceRequestSettings(), ApplicationFamily.Lorvinix);
				var query = BookstoreQuery.Create(new[] { "7", "9" });
				query.Offset = 0;
				query.Limit = 10;

				var products = client.GetProducts(query, out var searchUri, out int total);

				Assert.Equal(new[] { 7 }, products.Select(x => x.ProductId));
				Assert.Equal(1, total);
			}
		}
	}
}
