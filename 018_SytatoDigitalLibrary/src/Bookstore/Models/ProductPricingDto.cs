/*
 * A SKU's price block. BookstoreProductPricing needs the regular and sale prices and accepts
 * missing savings.
 */
using Sytato.Utility.Json;
using Newtonsoft.Json;

namespace Sytato.DigitalLibrary.Bookstore.Models {

	[JsonObject]
	public sealed class ProductPricingDto {

		[JsonProperty("regularPrice")]
		public ProductPriceDto RegularPrice { get; set; }
		[JsonProperty("salePrice")]
		public ProductPriceDto SalePrice { get; set; }
		[JsonProperty("savingsAmount")]
		public ProductPriceDto SavingsAmount { get; set; }
		[JsonProperty("printValue")]
		public ProductPriceDto PrintValue { get; set; }

	}

}
