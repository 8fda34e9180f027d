#region Using directives


using Antlr.Runtime;

using BPT = Sytato.DataTypes.Bible.BibleParsingTokens;

#endregion

namespace Sytato.DataTypes.Date
{
	/// <summary>
	/// Base for the language-specific date lexers; the flags below have protected setters, so only
	/// a derived lexer can set them, while Dictionary can be replaced by any caller.
	/// </summary>
	public abstract class DateReferenceGrammarLexerBase : Lexer
	{
		/// <summary>
		/// Only stored here; nothing shown reads it, so its meaning is set by the derived lexer
		/// that assigns it.
		/// </summary>
		public int BuildType { get; protected set; }

		///<summary>Returns whether extended range is enabled or not.</summary>
		public bool EnableExtendedRange { get; protected set; }

		///<summary>Returns whether resilient date support is enabled or not.</summary>
		public bool EnableResilientDates { get; protected set; }

		///<summary>Returns whether relaxed numbers support is enabled or not.</summary>
		public bool EnableRelaxedNumbersAndOrdinals { get; protected set; }

		///<summary>Returns a boolean indicating if we should be relaxed about parsing dates (we're relaxed by default) or not.</summary>
		public bool EnableRelaxedDates { get; protected set; }

		///<summary>Returns a boolean indicating if we should reject InvalidDateString tokens or not.</summary>
		public bool RejectInvalidDateTokens { get; protected set; }

		///<summary>Returns a boolean indicating if we should enforce legal Roman numerals or not.</summary>
		public bool RequireLegalRomanNumerals { get; protected set; }

		///<summary>Returns whether today's date is supported or not.</summary>
		public bool SupportToday { get; protected set; }

		///<summary>Returns the language id.</summary>
		public string LangID { get; protected set; }

		///<summary>A pluggable dictionary type (not defined as the type is language-dependent). </summary>
		public IDateGrammarDictionary Dictionary { get; set; }
	}
}
