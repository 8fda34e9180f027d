/*
 * JSON shape of one catalog product, which the BookstoreProduct constructor reads.
 */
using System.Collections.ObjectModel;
using Sytato.Utility.Json;
using Newtonsoft.Json;

namespace Sytato.DigitalLibrary.Bookstore.Models {

	[JsonObject]
	public sealed class ProductDto {

		[JsonProperty("id")]
		public int Id { get; set; }

		[JsonProperty("name")]
		public string Name { get; set; }

		[JsonProperty("status")]
		public string Status { get; set; }

		[JsonProperty("blurb")]
		public string Blurb { get; set; }

		[JsonProperty("sourceToken")]
		public ReadOnlyDictionary<string, string> SourceToken { get; set; }

		/// <summary>
		/// This is a field rather than a property, and Json.NET still maps it. Each entry is a
		/// string dictionary matched by its "storefront" key.
		/// </summary>
		[JsonProperty("storefrontAttributes")]
		public ReadOnlyCollection<ReadOnlyDictionary<string, string>> StorefrontAttributes;

		[JsonProperty("canPreview")]
		public bool CanPreview { get; set; }

		[JsonProperty("skus")]
		public ReadOnlyCollection<ProductSkuDto> Skus { get; set; }

	}

}
