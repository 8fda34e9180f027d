/*
 * One amount in one currency, with Amount as a number and DisplayAmount as text ready to show.
 */
using Sytato.Utility.Json;
using Newtonsoft.Json;

namespace Sytato.DigitalLibrary.Bookstore.Models {

	[JsonObject]
	public sealed class ProductCurrencyDto {

		[JsonProperty("currencyCode")]
		public string CurrencyCode { get; set; }
		[JsonProperty("amount")]
		public double Amount { get; set; }
		[JsonProperty("displayAmount")]
		public string DisplayAmount { get; set; }

	}

}
