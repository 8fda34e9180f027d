// Part of the stand-in host for the maker's web services: the bookstore products API (not available here), as 018's
// ProductsApiService calls it (ProductsApiServiceUri): product searches, filters by product token and products by id.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace ServiceStandIns
{
	/// <summary>
	/// Serves the products a test adds with <see cref="AddProduct"/> (id, name, status such as "Live", delivery
	/// method of its SKU such as "DOWNLOAD", the storefronts it is sold in). Routes (GET), each answering {"total",
	/// "products"} with total counted before paging (offset, limit): products/search?q&amp;filter&amp;storefront →
	/// the products whose name holds every word of q (case ignored), filtered by the filter's "key=value" rules
	/// joined by '&amp;' (unlocked=no leaves out what the user of the Authorization header unlocked, see
	/// <see cref="AddUnlockedProduct"/>; Status; Delivery Method); products/filter?sourceToken&amp;productTokens&amp;statusIds
	/// &amp;storefront → the products whose ids the tokens list (statusIds 3: only Live ones); products/{ids, comma
	/// separated} → those products. A storefront leaves out products not sold there; a token or id that is not a
	/// number answers 400.
	/// </summary>
	public sealed class BookstoreHandler : ServiceHandler
	{
		public void AddProduct(int id, string name, string status, string deliveryMethod, params string[] storefronts)
		{
			lock (m_products)
			{
				m_products.Add(new JObject
				{
					["id"] = id,
					["name"] = name,
					["status"] = status,
					["storefrontAttributes"] = new JArray(storefronts.Select(x => new JObject { ["storefront"] = x })),
					["skus"] = new JArray(new JObject
					{
						["id"] = id, ["name"] = name, ["deliveryMethod"] = new JObject { ["name"] = deliveryMethod },
						// The SKU's storefronts, each with the add-to-cart link a store page would follow (never called here).
						["storefrontAttributes"] = new JArray(storefronts.Select(x => new JObject { ["storefront"] = x, ["addToCart"] = new JObject { ["uri"] = "http://127.0.0.1:5000/bookstore/cart/" + id } })),
						// One plain price, the same regular and sale price in US dollars.
						["prices"] = new JObject { ["regularPrice"] = Price(), ["salePrice"] = Price() },
					}),
				});
			}
		}

		static JObject Price()
		{
			var amount = new JObject { ["currencyCode"] = "USD", ["amount"] = 9.99, ["displayAmount"] = "$9.99" };
			return new JObject { ["usDollar"] = amount, ["preferredCurrency"] = amount.DeepClone() };
		}

		public void AddUnlockedProduct(string user, int id)
		{
			lock (m_products)
				m_unlocked.Add((user ?? "") + "\n" + id);
		}

		protected override ServiceReply Handle(ServiceRequest request)
		{
			string path = request.Path.TrimEnd('/');
			if (request.Method != "GET" || !path.StartsWith("products/", StringComparison.Ordinal))
				return null;
			string route = path.Substring("products/".Length);
			string user = request.Headers["Authorization"] ?? "";
			lock (m_products)
			{
				IEnumerable<JObject> products;
				if (route == "search")
				{
					string[] words = (request.Query["q"] ?? "").Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
					products = m_products.Where(x => words.All(word => ((string) x["name"]).IndexOf(word, StringComparison.OrdinalIgnoreCase) >= 0));
					foreach (string rule in (request.Query["filter"] ?? "").Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
					{
						string[] parts = rule.Split(new[] { '=' }, 2);
						string value = parts.Length == 2 ? parts[1] : "";
						switch (parts[0].ToLowerInvariant())
						{
						case "unlocked":
							products = products.Where(x => m_unlocked.Contains(user + "\n" + x["id"]) == (value == "yes"));
							break;
						case "status":
							products = products.Where(x => string.Equals((string) x["status"], value, StringComparison.OrdinalIgnoreCase));
							break;
						case "delivery method":
							products = products.Where(x => x["skus"].Any(sku => string.Equals((string) sku["deliveryMethod"]?["name"], value, StringComparison.OrdinalIgnoreCase)));
							break;
						default:
							return ServiceReply.Error(400, "Unknown filter " + parts[0] + ".");
						}
					}
				}
				else if (route == "filter")
				{
					var ids = ParseIds(request.Query["productTokens"]);
					if (ids == null)
						return ServiceReply.Error(400, "The product tokens are not product ids.");
					products = m_products.Where(x => request.Query["productTokens"] == null || ids.Contains((int) x["id"]));
					if (request.Query["statusIds"] == "3")
						products = products.Where(x => (string) x["status"] == "Live");
				}
				else
				{
					var ids = ParseIds(route);
					if (ids == null || ids.Count == 0)
						return ServiceReply.Error(400, "The product ids are not numbers.");
					products = ids.Select(id => m_products.FirstOrDefault(x => (int) x["id"] == id)).Where(x => x != null);
				}

				string storefront = request.Query["storefront"];
				if (storefront != null)
					products = products.Where(x => x["storefrontAttributes"].Any(a => (string) a["storefront"] == storefront));
				var found = products.ToList();
				int.TryParse(request.Query["offset"], out int offset);
				int limit = int.TryParse(request.Query["limit"], out int count) ? count : int.MaxValue;
				return new ServiceReply(200, new JObject { ["total"] = found.Count, ["products"] = new JArray(found.Skip(offset).Take(limit).Select(x => x.DeepClone())) });
			}
		}

		/// <summary>
		/// The ids of a comma-separated list (none for null), or null if one is not a number.
		/// </summary>
		private static List<int> ParseIds(string text)
		{
			var ids = new List<int>();
			foreach (string part in (text ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
			{
				if (!int.TryParse(part, out int id))
					return null;
				ids.Add(id);
			}
			return ids;
		}

		readonly List<JObject> m_products = new List<JObject>();
		readonly HashSet<string> m_unlocked = new HashSet<string>();
	}
}
