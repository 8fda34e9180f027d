using Antlr.Runtime;
using Sytato.Utility;

namespace Sytato.DataTypes.Date
{
	internal abstract class DateReferenceGrammarLexerBase : Lexer
	{
		protected DateReferenceGrammarLexerBase()
		{
		}

		protected DateReferenceGrammarLexerBase(ICharStream input) : base(input)
		{
		}

		protected DateReferenceGrammarLexerBase(ICharStream input, RecognizerSharedState state) : base(input, state)
		{
		}

		public override void ReportError(RecognitionException e)
		{
			// Any tokenizing error throws at once, wrapping the cause, instead of letting the
			// lexer recover and keep going.
			throw new RecognitionException("Error tokenizing", e);
		}

		public abstract int CatchAllToken { get; }
	}
}
