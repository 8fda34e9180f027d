using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Bookstore {
	/// <summary>
	/// Represents a collection of products from a search of the interactive catalog.
	/// </summary>
	public sealed class BookstoreProducts {
		/// <summary>
		/// Initializes a new instance of the <see cref="BookstoreProducts"/> class.
		/// </summary>
		public BookstoreProducts() {

			// The empty form is returned on failure or when no query kind is set, so the search
			// URI is null and the total is 0.
			m_products = ListUtility.CreateReadOnlyCollection<BookstoreProduct>();

		}

		/// <summary>
		/// Initializes a new instance of the <see cref="BookstoreProducts"/> class.
		/// </summary>
		/// <param name="externalSearchUri">The retailer hosted URL for the search that generated these results.</param>
		/// <param name="totalResultCount">The total products matching available for the search.</param>
		/// <param name="products">The set of products to be returned for this object.</param>
		public BookstoreProducts(Uri externalSearchUri, int totalResultCount, IEnumerable<BookstoreProduct> products) {

			// May be null when the service gives no usable absolute URI.
			m_externalSearchUri = externalSearchUri;
			// The total counts every match on the server, so it can exceed Products.Count when
			// offset or limit page the results.
			m_totalResultCount = totalResultCount;
			// Copying to a list runs the lazy projection once, so products are built here and any
			// error in building one is thrown here.
			m_products = products.ToList().AsReadOnly();

		}

		/// <summary>
		/// The retailer hosted URL for the search that generated these results.
		/// </summary>
		public Uri ExternalSearchUri {
			get { return m_externalSearchUri; }
		}
		/// <summary>
		/// The total products matching available for the search.
		/// </summary>
		public int TotalResultCount {
			get { return m_totalResultCount; }
		}
		/// <summary>
		/// The products that were returned for this search.
		/// </summary>
		public ReadOnlyCollection<BookstoreProduct> Products {
			get { return m_products; }
		}

		readonly Uri m_externalSearchUri;
		readonly int m_totalResultCount;
		readonly ReadOnlyCollection<BookstoreProduct> m_products;

	}
}
