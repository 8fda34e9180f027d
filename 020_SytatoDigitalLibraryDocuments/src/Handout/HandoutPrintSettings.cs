/*
 * An immutable value that bundles a handout's duplexing, page size, print style and layout name;
 * each Set method returns a modified copy. HandoutDocument.LoadCore rebuilds the settings by
 * chaining these setters, starting from the document's current settings.
 */
namespace Sytato.DigitalLibrary.Documents.Handout
{
	public struct HandoutPrintSettings
	{
		/// <summary>
		/// These are the starting settings for a new HandoutDocument. By contrast,
		/// default(HandoutPrintSettings) has zeroed enum fields and a null layout name.
		/// </summary>
		public static readonly HandoutPrintSettings Default = new HandoutPrintSettings(HandoutDuplexing.DoubleSide, HandoutPageSize.NorthAmericaLetter, HandoutPrintStyle.Booklet, null);

		public HandoutPrintSettings(HandoutDuplexing duplexing, HandoutPageSize strPageSize, HandoutPrintStyle style, string strLayoutName)
		{
			m_style = style;
			m_duplexing = duplexing;
			m_pageSize = strPageSize;
			m_strLayoutName = strLayoutName;
		}

		public HandoutPrintStyle Style => m_style;

		public HandoutDuplexing Duplexing => m_duplexing;

		public HandoutPageSize PageSize => m_pageSize;

		public string LayoutName => m_strLayoutName;

		public HandoutPrintSettings SetStyle(HandoutPrintStyle style) => new HandoutPrintSettings(m_duplexing, m_pageSize, style, m_strLayoutName);

		public HandoutPrintSettings SetDuplexing(HandoutDuplexing duplexing) => new HandoutPrintSettings(duplexing, m_pageSize, m_style, m_strLayoutName);

		public HandoutPrintSettings SetPageSize(HandoutPageSize pageSize) => new HandoutPrintSettings(m_duplexing, pageSize, m_style, m_strLayoutName);

		/// <summary>
		/// The layout name may be null, as it is in Default.
		/// </summary>
		public HandoutPrintSettings SetLayoutName(string strLayoutName) => new HandoutPrintSettings(m_duplexing, m_pageSize, m_style, strLayoutName);

		readonly string m_strLayoutName;

		readonly HandoutPageSize m_pageSize;

		readonly HandoutDuplexing m_duplexing;

		readonly HandoutPrintStyle m_style;
	}
}
