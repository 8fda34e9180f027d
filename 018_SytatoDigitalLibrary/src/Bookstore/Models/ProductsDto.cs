/*
 * One page of product results. Total counts every match before paging, and the optional SearchUri
 * is parsed as an absolute URI.
 */
using System.Collections.ObjectModel;
using Sytato.Utility.Json;
using Newtonsoft.Json;

namespace Sytato.DigitalLibrary.Bookstore.Models {

	[JsonObject]
	public sealed class ProductsDto {

		[JsonProperty(PropertyName = "searchUri", Required = Required.Default)]
		public string SearchUri { get; set; }
		[JsonProperty("total")]
		public int Total { get; set; }
		[JsonProperty("products")]
		public ReadOnlyCollection<ProductDto> Products { get; set; }

	}

}
