using Antlr.Runtime;

namespace Sytato.DataTypes.Date
{
	internal partial class DateReferenceGrammarEnUsParser
	{
		/// <summary>
		/// A cardinal of up to three digits in words: "five", "forty-two" (as two_or_one_digit_cardinal reads it),
		/// "two hundred", "two hundred five", "two hundred and five", and the year form "nineteen forty" (19 * 100 + 40).
		/// The rule's generated body was lost; this follows the forms of its Follow sets (three_digit_cardinal's
		/// WS HUNDRED, AND and trailing two_or_one_digit_cardinal or two_digit_cardinal).
		/// </summary>
		[GrammarRule("three_or_less_digit_cardinal")]
		private int three_or_less_digit_cardinal()
		{
			int val = 0;
			try
			{
				PushFollow(Follow._two_or_one_digit_cardinal_in_three_or_less_digit_cardinal3452);
				val = two_or_one_digit_cardinal();
				PopFollow();

				if (input.LA(1) == WS && input.LA(2) == HUNDRED)
				{
					Match(input, WS, Follow._WS_in_three_digit_cardinal3486);
					Match(input, HUNDRED, Follow._HUNDRED_in_three_digit_cardinal3488);
					val *= 100;
					if (input.LA(1) == WS && input.LA(2) == AND && input.LA(3) == WS && IsCardinalWord(input.LA(4)))
					{
						Match(input, WS, Follow._WS_in_three_digit_cardinal3491);
						Match(input, AND, Follow._AND_in_three_digit_cardinal3493);
					}
					if (input.LA(1) == WS && IsCardinalWord(input.LA(2)))
					{
						Match(input, WS, Follow._WS_in_three_digit_cardinal3497);
						PushFollow(Follow._two_or_one_digit_cardinal_in_three_digit_cardinal3503);
						val += two_or_one_digit_cardinal();
						PopFollow();
					}
				}
				else if (val >= 10 && input.LA(1) == WS && IsCardinalWord(input.LA(2)) && !IsOneDigitCardinalWord(input.LA(2)))
				{
					Match(input, WS, Follow._WS_in_three_digit_cardinal3535);
					PushFollow(Follow._two_digit_cardinal_in_three_digit_cardinal3541);
					val = val * 100 + two_digit_cardinal();
					PopFollow();
				}
			}
			catch (RecognitionException re)
			{
				ReportError(re);
				Recover(input, re);
			}
			return val;
		}

		private static bool IsOneDigitCardinalWord(int tokenType)
		{
			switch (tokenType)
			{
			case ONE: case TWO: case THREE: case FOUR: case FIVE: case SIX: case SEVEN: case EIGHT: case NINE:
				return true;
			default:
				return false;
			}
		}

		private static bool IsCardinalWord(int tokenType)
		{
			switch (tokenType)
			{
			case TEN: case ELEVEN: case TWELVE: case THIRTEEN: case FOURTEEN: case FIFTEEN: case SIXTEEN: case SEVENTEEN:
			case EIGHTEEN: case NINETEEN: case TWENTY: case THIRTY: case FORTY: case FIFTY: case SIXTY: case SEVENTY:
			case EIGHTY: case NINETY:
				return true;
			default:
				return IsOneDigitCardinalWord(tokenType);
			}
		}
	}
}
