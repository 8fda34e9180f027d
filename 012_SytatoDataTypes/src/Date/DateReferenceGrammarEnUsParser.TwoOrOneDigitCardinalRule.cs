/*
 * Reads a one- or two-digit number word for the en-US date reference grammar and returns its
 * integer value. One token of lookahead picks the subrule: ONE to NINE go to the one-digit rule,
 * and TEN to NINETY go to the two-digit rule.
 */
namespace Sytato.DataTypes.Date {
using Antlr.Runtime;


internal partial class DateReferenceGrammarEnUsParser : DateReferenceGrammarParserBase {
// $ANTLR start "two_or_one_digit_cardinal"
// grammars/DateReferenceGrammar.g:549:1: two_or_one_digit_cardinal returns [int val] : ( one_digit_cardinal | two_digit_cardinal );
[GrammarRule("two_or_one_digit_cardinal")]
private int two_or_one_digit_cardinal() {
	int val = default(int);
	int one_digit_cardinal98 = default(int);
	int two_digit_cardinal99 = default(int);
	try {
		// grammars/DateReferenceGrammar.g:555:2: ( one_digit_cardinal | two_digit_cardinal )
		int alt11=2;
		// Only the next token is examined, and nothing is consumed here, so the chosen subrule
		// sees that token itself.
		switch (input.LA(1)) {
		case TWO:
		case SIX:
		case NINE:
		case ONE:
		case SEVEN:
		case FIVE:
		case EIGHT:
		case THREE:
		case FOUR:
			{
			alt11=1;
			}
			break;
		case ELEVEN:
		case FIFTEEN:
		case THIRTEEN:
		case EIGHTY:
		case FOURTEEN:
		case EIGHTEEN:
		case THIRTY:
		case FORTY:
		case TEN:
		case SIXTY:
		case SIXTEEN:
		case TWENTY:
		case NINETEEN:
		case SEVENTY:
		case SEVENTEEN:
		case NINETY:
		case FIFTY:
		case TWELVE:
			{
			alt11=2;
			}
			break;
		// Any other token has no matching alternative; the exception is handled by the catch
		// below.
		default:
			NoViableAltException nvae_d11s0 =
				new NoViableAltException("", 130, 0, input, 1);
			throw nvae_d11s0;
		}
		switch (alt11) {
		case 1 :
			// grammars/DateReferenceGrammar.g:556:2: one_digit_cardinal
			{
			// The follow set pushed here lets error recovery inside the subrule know what may come
			// next, so it must be popped right after.
			PushFollow(Follow._one_digit_cardinal_in_two_or_one_digit_cardinal3590);
			one_digit_cardinal98 = one_digit_cardinal();
			PopFollow();

			 val = one_digit_cardinal98; 
			}
			break;
		case 2 :
			// grammars/DateReferenceGrammar.g:557:4: two_digit_cardinal
			{
			PushFollow(Follow._two_digit_cardinal_in_two_or_one_digit_cardinal3601);
			two_digit_cardinal99 = two_digit_cardinal();
			PopFollow();

			 val = two_digit_cardinal99; 
			}
			break;

		}
	}
	catch (RecognitionException re) {
		// The error is reported and tokens are skipped, so parsing can continue; val keeps its
		// default of 0 if the failure came before assignment.
		ReportError(re);
		Recover(input,re);
	}
	finally {
	}
	return val;
}
// $ANTLR end "two_or_one_digit_cardinal"

}
}
