/*
 * One purchasable variant of a product. BookstoreProduct takes the lowest-id SKU whose
 * deliveryMethod maps "name" to "DOWNLOAD", then reads its storefront entries and prices.
 */
using System.Collections.ObjectModel;
using Sytato.Utility.Json;
using Newtonsoft.Json;

namespace Sytato.DigitalLibrary.Bookstore.Models {

	[JsonObject]
	public sealed class ProductSkuDto {

		[JsonProperty("id")]
		public int Id { get; set; }
		[JsonProperty("name")]
		public string Name { get; set; }
		[JsonProperty("deliveryMethod")]
		public ReadOnlyDictionary<string, string> DeliveryMethod { get; set; }
		[JsonProperty("storefrontAttributes")]
		public ReadOnlyCollection<ProductStorefrontDto> StorefrontAttributes { get; set; }
		[JsonProperty("prices")]
		public ProductPricingDto Prices { get; set; }

	}

}
