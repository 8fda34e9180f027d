/*
 * Flattens one catalog product record into read-only values for display and purchase. Identity and
 * text are copied as given, purchase links and pricing come from a single downloadable SKU, page
 * and image links come from the product-level storefront entries, and the source id and preview
 * link only come from a matching source system token. BookstoreClient passes true for
 * requireStorefrontMatch on search and filter results and false for product-id lists.
 */
using System;
using System.Linq;
using Sytato.DigitalLibrary.Bookstore.Models;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Bookstore {
	/// <summary>
	/// Represents a product from the interactive catalog.
	/// </summary>
	public sealed class BookstoreProduct {

		internal BookstoreProduct(ProductDto dto, string storefront, bool requireStorefrontMatch) {

			m_productId = dto.Id;
			m_title = dto.Name;
			m_description = dto.Blurb;

			// SKUs are ordered by id first, so the lowest-id downloadable SKU wins. With
			// downloadable SKUs 7 and 3, SKU 3 is chosen. If none is downloadable, pricing and
			// both cart links stay null.
			var firstSKU = dto.Skus.OrderBy(x => x.Id).FirstOrDefault(x => x.DeliveryMethod.GetValueOrDefault(DeliveryMethodKey) == DeliveryMethodDownloadValue);

			if(firstSKU != null) {

				var storefrontInfo = firstSKU.StorefrontAttributes.Where(x => x.Storefront == storefront).FirstOrDefault();
				// Without a required match, the SKU's first storefront entry stands in for the
				// missing one.
				if(storefrontInfo == null && !requireStorefrontMatch)
					storefrontInfo = firstSKU.StorefrontAttributes.FirstOrDefault();

				if(storefrontInfo != null) {

					if(storefrontInfo.AddToCart != null) {
						var uri = storefrontInfo.AddToCart.GetValueOrDefault("uri");
						if(!StringUtility.IsNullOrEmpty(uri))
							m_addToCartUri = new Uri(uri);
					}
					// Quick-buy needs an exact storefront match, so a fallback entry can supply an
					// add-to-cart link but never a quick-buy link.
					if(storefrontInfo.QuickBuy != null && storefrontInfo.Storefront == storefront) {
						var uri = storefrontInfo.QuickBuy.GetValueOrDefault("uri");
						if(!StringUtility.IsNullOrEmpty(uri))
							m_quickBuyUri = new Uri(uri);
					}

				}

				m_pricing = new BookstoreProductPricing(firstSKU.Prices);

			}

			var baseStorefrontInfo = dto.StorefrontAttributes.Where(x => x.GetValueOrDefault("storefront") == storefront).FirstOrDefault();
			if(baseStorefrontInfo == null && !requireStorefrontMatch)
				baseStorefrontInfo = dto.StorefrontAttributes.FirstOrDefault();

			if(baseStorefrontInfo != null) {

				var productPageUri = baseStorefrontInfo.GetValueOrDefault("productPageUri");
				if(productPageUri != null)
					m_pageUri = new Uri(productPageUri);

				// The thumbnail address is preferred, and the full image address is used when no
				// thumbnail is found.
				var thumbnailUri = baseStorefrontInfo.GetValueOrDefault("thumbnailUri", baseStorefrontInfo.GetValueOrDefault("imageUri"));
				if(thumbnailUri != null)
					m_imageUri = new Uri(thumbnailUri);

			}

			if(dto.SourceToken != null) {
				var sourceResourceToken = dto.SourceToken.GetValueOrDefault(SourceResourceTokenKey);
				// The source id and preview link are only set when the source system token equals
				// SourceResourceTokenValue. The preview additionally needs CanPreview, and the
				// product source token fills the resourceName parameter.
				if(sourceResourceToken == SourceResourceTokenValue) {
					m_sourceToken = dto.SourceToken.GetValueOrDefault(ProductSourceTokenKey);
					if(dto.CanPreview) {
						var sourceToken = dto.SourceToken.GetValueOrDefault(ProductSourceTokenKey);
						m_previewUri = new Uri("http://preview.example/api/plugins/embeddedpreview?branding=false&resourceName={0}".FormatInvariant(sourceToken));
					}
				}
			}

		}

		public int ProductId {
			get { return m_productId; }
		}
		public string Title {
			get { return m_title; }
		}
		public string Description {
			get { return m_description; }
		}
		public BookstoreProductPricing Pricing {
			get { return m_pricing; }
		}
		public Uri ImageUri {
			get { return m_imageUri; }
		}
		public Uri PageUri {
			get { return m_pageUri; }
		}
		public Uri PreviewUri {
			get { return m_previewUri; }
		}
		public Uri AddToCartUri {
			get { return m_addToCartUri; }
		}
		public Uri QuickBuyUri {
			get { return m_quickBuyUri; }
		}
		public string SourceResourceId {
			get { return m_sourceToken; }
		}

		readonly int m_productId;
		readonly string m_title;
		readonly string m_description;
		readonly BookstoreProductPricing m_pricing;
		readonly Uri m_imageUri;
		readonly Uri m_pageUri;
		readonly Uri m_previewUri;
		readonly Uri m_addToCartUri;
		readonly Uri m_quickBuyUri;
		readonly string m_sourceToken;

		const string DeliveryMethodKey = "name";
		const string DeliveryMethodDownloadValue = "DOWNLOAD";
		const string ProductSourceTokenKey = "productSourceToken";
		const string SourceResourceTokenKey = "sourceSystemToken";
		const string SourceResourceTokenValue = "sytato";

	}
}
