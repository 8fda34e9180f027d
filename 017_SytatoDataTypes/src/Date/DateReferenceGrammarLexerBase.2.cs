/*
 * Base for the date lexers that turns every tokenizing error into a thrown exception instead of
 * ANTLR's default error reporting.
 */
using Antlr.Runtime;

using RecognitionException = Antlr.Runtime.RecognitionException;

namespace Sytato.DataTypes.Date
{
    internal abstract class DateReferenceGrammarLexerBase : Lexer
    {
        protected DateReferenceGrammarLexerBase(ICharStream input, RecognizerSharedState state)
            : base(input, state)
        {
        }

        public override void ReportError(RecognitionException e)
        {
            // The original exception is kept as the inner exception.
            throw new RecognitionException("Error tokenizing", e);
        }

        public abstract int CatchAllToken { get; }
    }
}
