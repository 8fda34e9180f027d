using System.Globalization;
using Sytato.DigitalLibrary.Bookstore;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.ViewModels
{
    /// <summary>
    /// A pricing view model.
    /// It provides a binding-friendly way to provide pricing
    /// information including in one or two currencies.
    /// </summary>
    [ObjectiveCVisible]
    public sealed class BookstoreProductPricingViewModel
    {
        /// <summary>
        /// All strings are computed once here. The view model is immutable and raises no change
        /// notifications.
        /// </summary>
        public BookstoreProductPricingViewModel(BookstoreProductPricing pricing)
        {
            // This is an exact double comparison. Any difference at all, including a retail price
            // below the user price, counts as a discount.
            m_hasDiscountedPrice = pricing.RetailPrice != pricing.UserPrice;
            // The currency code comparison is ordinal and case-sensitive, so only the exact code
            // "USD" selects dollar formatting.
            m_hasNonUsdPreferredCurrency = pricing.PreferredCurrencyCode != c_usdCurrencyCode;
            if (m_hasNonUsdPreferredCurrency)
            {
                // In the non-USD case the display amounts arrive already formatted and are only
                // joined with the currency code.
                m_retailPrice = FormatPrice(pricing.PreferredCurrencyRetailDisplayAmount, pricing.PreferredCurrencyCode);
                m_userPrice = FormatPrice(pricing.PreferredCurrencyUserDisplayAmount, pricing.PreferredCurrencyCode);
                // The USD figure is added in parentheses with invariant two-decimal formatting.
                // For example, 12.5 gives "(12.50 USD)".
                m_usdUserPrice = StringUtility.FormatInvariant("({0:N2} {1})", pricing.UserPrice, c_usdCurrencyCode);
            }
            else
            {
                m_retailPrice = FormatUsdPrice(pricing.RetailPrice);
                m_userPrice = FormatUsdPrice(pricing.UserPrice);
                // With a USD preference the two user price strings are identical, so a binding can
                // show UsdUserPrice without checking the currency.
                m_usdUserPrice = m_userPrice;
            }

            // Without a discount, Savings and StrikethroughRetailPrice stay null.
            if (m_hasDiscountedPrice)
            {
                // The plain difference is displayed only in the USD branch below. Non-USD savings
                // use the display amount supplied with the pricing.
                var dollarSavings = pricing.PreferredCurrencyRetailPrice - pricing.PreferredCurrencyUserPrice;
                // The percentage comes from the preferred-currency prices. For example, a retail
                // price of 20 and a user price of 15 give 1 - 0.75 = 0.25.
                var percentSavings = 1.0 - (pricing.PreferredCurrencyUserPrice / pricing.PreferredCurrencyRetailPrice);
                var formattedSavings = m_hasNonUsdPreferredCurrency ? FormatPrice(pricing.PreferredCurrencySavingsDisplayAmount, pricing.PreferredCurrencyCode) : FormatUsdPrice(dollarSavings);
                // Both the formatted amount and the fraction go to the resource format, which
                // decides how the percentage is rendered.
                m_savings = StringUtility.FormatInvariant(OurResources.ProductPriceSavingsFormat, formattedSavings, percentSavings);
                // This wraps the already formatted retail string, so it follows whichever currency
                // branch was taken above.
                m_strikethroughRetailPrice = StringUtility.FormatInvariant(OurResources.ProductPriceStrikethroughFormat, m_retailPrice);
            }
        }

        /// <summary>
        /// Retail price formatted in the user's preferred currency if a price
        /// is available in that currency.
        /// </summary>
        public string RetailPrice
        {
            get { return m_retailPrice; }
        }

        /// <summary>
        /// User price formatted in the users preferred currency if a price
        /// is available in that currency.
        /// </summary>
        public string UserPrice
        {
            get { return m_userPrice; }
        }

        /// <summary>
        /// User price formatted in USD if the user's preferred currency is not USD.
        /// The same as UserPrice if HasNonUsdPreferredCurrency is false.
        /// </summary>
        public string UsdUserPrice
        {
            get { return m_usdUserPrice; }
        }

        /// <summary>
        /// In general, an estimated savings based on both the price and
        /// retail price. 
        /// Only contains data if HasDiscountedPrice is true.
        /// </summary>
        public string Savings
        {
            get { return m_savings; }
        }

        /// <summary>
        /// The RetailPrice with formatting for strikethrough.
        /// Only contains data if HasDiscountedPrice is true.
        /// </summary>
        public string StrikethroughRetailPrice
        {
            get { return m_strikethroughRetailPrice; }
        }

        /// <summary>
        /// True if the user's preferred currency is not USD.
        /// </summary>
        public bool HasNonUsdPreferredCurrency
        {
            get { return m_hasNonUsdPreferredCurrency; }
        }

        /// <summary>
        /// True if there is a discounted price available for this item.
        /// </summary>
        public bool HasDiscountedPrice
        {
            get { return m_hasDiscountedPrice; }
        }

        private static string FormatPrice(string displayAmount, string code)
        {
            // The amount is used as given, with no number formatting, followed by a space and the
            // code.
            return StringUtility.FormatInvariant("{0} {1}", displayAmount, code);
        }

        private static string FormatUsdPrice(double price)
        {
            // The fixed en-US culture gives dollar symbols and separators independent of the
            // machine culture. For example, 9.5 gives "$9.50".
            return string.Format(c_usdCurrencyCulture, "{0:C}", price);
        }

        private readonly string m_retailPrice;
        private readonly string m_userPrice;
        private readonly string m_usdUserPrice;
        private readonly string m_savings;
        private readonly string m_strikethroughRetailPrice;
        private readonly bool m_hasNonUsdPreferredCurrency;
        private readonly bool m_hasDiscountedPrice;

        private static readonly CultureInfo c_usdCurrencyCulture = new CultureInfo("en-US");
        private const string c_usdCurrencyCode = "USD";
    }
}
