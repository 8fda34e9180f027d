/*
 * Gives punctuation and quotation characters names as char constants, so parsers can compare
 * against a named value rather than a literal.
 */
namespace Sytato.Globalization
{
	/// <summary>
	/// Named characters that parsers test for.
	/// </summary>
	public static class CharacterUtility
	{
		public const char QuotationMark = '"';
		public const char NumberSign = '#';
		public const char PercentageSign = '%';
		public const char LeftParenthesis = '(';
		public const char RightParenthesis = ')';
		public const char Asterisk = '*';
		public const char Plus = '+';
		public const char Comma = ',';
		public const char Hyphen = '-';
		public const char Slash = '/';
		public const char Colon = ':';
		public const char LessThan = '<';
		public const char EqualsSign = '=';
		public const char GreaterThan = '>';
		public const char QuestionMark = '?';
		public const char Exclamation = '!';
		public const char CommercialAt = '@';
		public const char LeftSquareBracket = '[';
		public const char RightSquareBracket = ']';
		public const char LeftCurlyBracket = '{';
		public const char RightCurlyBracket = '}';
		/// <summary>
		/// U+00AB and U+00BB are the left- and right-pointing double angle quotation marks.
		/// </summary>
		public const char FrenchOpenDoubleAngleQuote = '\u00AB';
		public const char FrenchCloseDoubleAngleQuote = '\u00BB';
		/// <summary>
		/// U+201C and U+201D are the left and right double quotation marks.
		/// </summary>
		public const char ChineseOpenDoubleQuote = '\u201C';
		public const char ChineseCloseDoubleQuote = '\u201D';
		/// <summary>
		/// U+201E is the double low-9 quotation mark.
		/// </summary>
		public const char GermanOpenDoubleQuote = '\u201E';
	}
}
