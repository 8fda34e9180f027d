/*
 * One price given both in US dollars and in the buyer's preferred currency.
 */
using Sytato.Utility.Json;
using Newtonsoft.Json;

namespace Sytato.DigitalLibrary.Bookstore.Models {
	[JsonObject]
	public sealed class ProductPriceDto {

		[JsonProperty("usDollar")]
		public ProductCurrencyDto USDollar { get; set; }
		[JsonProperty("preferredCurrency")]
		public ProductCurrencyDto PreferredCurrency { get; set; }

	}
}
