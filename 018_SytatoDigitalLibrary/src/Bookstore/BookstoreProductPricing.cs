/*
 * Copies one SKU's pricing record into flat read-only values. The regular price becomes the retail
 * price and the sale price becomes the user price, each kept as a US dollar amount and as a
 * preferred-currency amount with its display string. For example, regular 20.00 and sale 15.00
 * give RetailPrice 20 and UserPrice 15.
 */
using Sytato.DigitalLibrary.Bookstore.Models;

namespace Sytato.DigitalLibrary.Bookstore {
	/// <summary>
	/// Represents the pricing information for a resource.
	/// </summary>
	public sealed class BookstoreProductPricing {

		internal BookstoreProductPricing(ProductPricingDto dto) {

			// RegularPrice and SalePrice, and both currency halves of each, are dereferenced
			// without checks, so the record must contain them.
			m_retailPrice = dto.RegularPrice.USDollar.Amount;
			m_userPrice = dto.SalePrice.USDollar.Amount;

			// The currency code is read from the regular price only, and the sale price is assumed
			// to share it.
			m_preferredCurrencyCode = dto.RegularPrice.PreferredCurrency.CurrencyCode;
			m_preferredCurrencyRetailPrice = dto.RegularPrice.PreferredCurrency.Amount;
			m_preferredCurrencyRetailDisplayAmount = dto.RegularPrice.PreferredCurrency.DisplayAmount;

			m_preferredCurrencyUserPrice = dto.SalePrice.PreferredCurrency.Amount;
			m_preferredCurrencyUserDisplayAmount = dto.SalePrice.PreferredCurrency.DisplayAmount;

			// Savings are optional, and when they are absent the savings display amount stays
			// null.
			if(dto.SavingsAmount != null)
				m_preferredCurrencySavingsDisplayAmount = dto.SavingsAmount.PreferredCurrency.DisplayAmount;

		}

		public double RetailPrice {
			get { return m_retailPrice; }
		}
		public double UserPrice {
			get { return m_userPrice; }
		}
		public double PreferredCurrencyRetailPrice {
			get { return m_preferredCurrencyRetailPrice; }
		}
		public double PreferredCurrencyUserPrice {
			get { return m_preferredCurrencyUserPrice; }
		}
		public string PreferredCurrencyRetailDisplayAmount {
			get { return m_preferredCurrencyRetailDisplayAmount; }
		}
		public string PreferredCurrencyUserDisplayAmount {
			get { return m_preferredCurrencyUserDisplayAmount; }
		}
		public string PreferredCurrencySavingsDisplayAmount {
			get { return m_preferredCurrencySavingsDisplayAmount; }
		}
		public string PreferredCurrencyCode {
			get { return m_preferredCurrencyCode; }
		}

		readonly double m_retailPrice;
		readonly double m_userPrice;
		readonly double m_preferredCurrencyRetailPrice;
		readonly double m_preferredCurrencyUserPrice;
		readonly string m_preferredCurrencyRetailDisplayAmount;
		readonly string m_preferredCurrencyUserDisplayAmount;
		readonly string m_preferredCurrencySavingsDisplayAmount;
		readonly string m_preferredCurrencyCode;
	}
}
