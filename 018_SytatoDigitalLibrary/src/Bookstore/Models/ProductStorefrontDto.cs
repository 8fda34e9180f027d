/*
 * Purchase links of a SKU for one storefront. Each link dictionary holds its address under the
 * "uri" key.
 */
using System.Collections.ObjectModel;
using Sytato.Utility.Json;
using Newtonsoft.Json;

namespace Sytato.DigitalLibrary.Bookstore.Models {

	[JsonObject]
	public sealed class ProductStorefrontDto {
		
		[JsonProperty("storefront")]
		public string Storefront { get; set; }
		[JsonProperty("addToCart")]
		public ReadOnlyDictionary<string, string> AddToCart { get; set; }
		[JsonProperty("quickBuy")]
		public ReadOnlyDictionary<string, string> QuickBuy { get; set; }

	}

}
