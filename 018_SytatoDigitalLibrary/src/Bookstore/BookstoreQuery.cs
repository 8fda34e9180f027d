using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Sytato.DataTypes;
using Sytato.DataTypes.Bible;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Bookstore {
	/// <summary>
	/// Defines a query to be executed by <see cref="BookstoreClient.GetProductsAsync"/>.
	/// </summary>
	public sealed class BookstoreQuery {

		/// <summary>
		/// Gets product ids that will be used in a straight list request, if set.
		/// </summary>
		public ReadOnlyCollection<int> ProductIds {
			get { return m_productIds; }
		}

		/// <summary>
		/// Gets product tokens that will be used in a filtered search request, if set.
		/// </summary>
		public ReadOnlyCollection<string> ProductTokens {
			get { return m_productTokens; }
		}

		/// <summary>
		/// Gets the search string that will be used in a search request, if set.
		/// </summary>
		public string SearchString {
			get { return m_searchString; }
		}

		/// <summary>
		/// Gets or sets the number of products to skip over before beginning a result. This affects all request types.
		/// </summary>
		public int? Offset { get; set; }
		/// <summary>
		/// Gets or sets the limit of products to be returned from the service. This affects all request types.
		/// </summary>
		public int? Limit { get; set; }

		/// <summary>
		/// Creates a query object that will search for the specified resource by its token.
		/// </summary>
		/// <param name="resourceId">The resource ID to search for.</param>
		public static BookstoreQuery Create(string resourceId) {
			
			// Blank ids are rejected because the id becomes the sole token of a filter request.
			if(StringUtility.IsNullOrWhiteSpace(resourceId))
				throw new ArgumentOutOfRangeException("resourceId");
			
			var list = new List<string>();
			list.Add(resourceId);

			// One token with a limit of 1 gives at most one product.
			return new BookstoreQuery(null, list.ToReadOnlyCollection(), null) {
				Limit = 1,
			};
			
		}

		/// <summary>
		/// Creates a query object that will list a product with the specified item id.
		/// </summary>
		/// <param name="productId">The item ID to list.</param>
		public static BookstoreQuery Create(int productId) {

			// Ids must be positive, so zero and negative values are rejected.
			if(productId <= 0)
				throw new ArgumentOutOfRangeException("productId");

			return new BookstoreQuery(new List<int>{ productId }.ToReadOnlyCollection(), null, null) {
				Limit = 1,
			};

		}

		/// <summary>
		/// Creates a query object that will search for the included token values in the name and description fields of the resources.
		/// </summary>
		/// <param name="tokens">Tokens to search for.</param>
		public static BookstoreQuery Create(IEnumerable<string> tokens) {

			if(tokens == null)
				throw new ArgumentNullException("tokens");

			// An empty sequence is allowed and still sends a filter request with no added tokens.
			return new BookstoreQuery(null, tokens.ToReadOnlyCollection(), null);

		}

		/// <summary>
		/// Creates a query object that will search for titles relevant to the specified data type reference.
		/// </summary>
		/// <param name="reference">The reference to search for.</param>
		public static BookstoreQuery Create(DataTypeReference reference) {

			if(reference == null)
				throw new ArgumentNullException("reference");

			var bible = reference as BibleReference;
			// For a Bible reference only the first book is used, so a range spanning several books
			// searches just the first one.
			var fullString = bible != null ? bible.FirstBook.RenderCurrentCulture(DataTypeRenderStyle.Long) : reference.RenderCurrentCulture(DataTypeRenderStyle.Long);
			// The rendered text is inserted without quoting, so spaces in it are passed to the
			// service's query syntax unchanged.
			fullString = "title:{0} OR description:{0}".FormatInvariant(fullString);

			return new BookstoreQuery(null, null, fullString);

		}

		/// <summary>
		/// Exactly one of the three arguments is set by each factory; GetProductsAsync relies on
		/// that to choose the request.
		/// </summary>
		private BookstoreQuery(ReadOnlyCollection<int> productIds, ReadOnlyCollection<string> productTokens, string searchString) {

			m_productIds = productIds;
			m_productTokens = productTokens;
			m_searchString = searchString;

		}

		readonly ReadOnlyCollection<int> m_productIds;
		readonly ReadOnlyCollection<string> m_productTokens;
		readonly string m_searchString;

	}
}
