using System.Globalization;
using Antlr.Runtime;

namespace Sytato.DataTypes.Date
{
	/// <summary>
	/// Stand-in for the Spanish date parser, whose generated code is in neither copy of the date grammar (only its
	/// lexer is). It accepts no date: ParseDate returns null, the parsers' "no parse", so Spanish text yields no
	/// date reference while rendering in Spanish still works.
	/// </summary>
	internal sealed class DateReferenceGrammarEsParser : DateReferenceGrammarParserBase
	{
		public DateReferenceGrammarEsParser(ITokenStream input)
			: base(input)
		{
		}

		/// <summary>
		/// The culture whose format settings the parser reads numbers with.
		/// </summary>
		public CultureInfo CultureInfo { get; set; }

		public override DateReferenceParseResult ParseDate(DateReference context)
		{
			return null;
		}
	}
}
