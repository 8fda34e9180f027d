/*
 * Turns number and ordinal tokens from date text into numeric values through four parser rules
 * that share the token stream `input` and a follow stack. `ordinal` reads one or two tokens ahead
 * to pick one of five forms: a digit token with a suffix, a one-word ordinal, a two-word ordinal,
 * or a decile joined to a one-digit ordinal by a space or a dash. `number` parses digit tokens
 * into a long, and `ordinal` calls it for the digit form. `four_or_less_digit_cardinal` and
 * `four_digit_cardinal` use prediction objects to choose their forms and combine smaller cardinals
 * with THOUSAND. Each rule catches RecognitionException, reports it, recovers, and returns
 * whatever value it had reached, which is 0 if the failure came first.
 */
#pragma warning disable 168, 219, 162
#pragma warning disable 162
namespace Sytato.DataTypes.Date {
  using System.Resources;
  using Antlr.Runtime;

  internal partial class DateReferenceGrammarEnUsParser : DateReferenceGrammarParserBase {

    // $ANTLR start "ordinal"
    [GrammarRule("ordinal")]
    private long ordinal()
    {
      // value is returned even when parsing fails, so it stays 0 unless the chosen alternative
      // reaches its assignment; unit holds the ones part in the decile forms.
      long value = 0;
      long n = 0;
      int unit = 0;
      try
      {
        // The default of 5 is never used as is, because every branch of the switch below either
        // sets alt122 or throws.
        int alt122 = 5;
        try
        {
          // The first token alone decides alternatives 1 to 3: any of the four digit token types
          // selects the numeric form, and two fixed sets of token types select the one-digit and
          // two-digit ordinal rules.
          switch (input.LA(1))
          {
          case LONG_NUMBER:
          case ONE_DIGIT_NUMBER:
          case THREE_DIGIT_NUMBER:
          case TWO_DIGIT_NUMBER:
            {
            alt122 = 1;
            }
            break;
          case 43:
          case 55:
          case 59:
          case 66:
          case 104:
          case 129:
          case 148:
          case 155:
          case 162:
          case 178:
            {
            alt122 = 2;
            }
            break;
          case 42:
          case 45:
          case 48:
          case 54:
          case 57:
          case 65:
          case 67:
          case 124:
          case 126:
          case 128:
          case 154:
          case 157:
          case 161:
          case 164:
          case 175:
          case 180:
          case 182:
          case 196:
          case 199:
            {
            alt122 = 3;
            }
            break;
          // This token and the token types in the cases down to the default can each start both
          // alternative 4 and alternative 5, so the second token decides: WS selects the spaced
          // form and DASH the hyphenated form. Anything else throws with lookahead depth 2 and the
          // decision state of its branch, numbered 4 to 11.
          case 200:
            {
            int LA122_4 = input.LA(2);

            if ((LA122_4 == WS))
            {
              alt122 = 4;
            }
            else if ((LA122_4 == DASH))
            {
              alt122 = 5;
            }
            else
            {
              NoViableAltException nvae_d122s4 =
                  new NoViableAltException("", 122, 4, input, 2);
              throw nvae_d122s4;
            }
            }
            break;
          case 183:
            {
            int LA122_5 = input.LA(2);

            if ((LA122_5 == WS))
            {
              alt122 = 4;
            }
            else if ((LA122_5 == DASH))
            {
              alt122 = 5;
            }
            else
            {
              NoViableAltException nvae_d122s5 =
                  new NoViableAltException("", 122, 5, input, 2);
              throw nvae_d122s5;
            }
            }
            break;
          case 62:
            {
            int LA122_6 = input.LA(2);

            if ((LA122_6 == WS))
            {
              alt122 = 4;
            }
            else if ((LA122_6 == DASH))
            {
              alt122 = 5;
            }
            else
            {
              NoViableAltException nvae_d122s6 =
                  new NoViableAltException("", 122, 6, input, 2);
              throw nvae_d122s6;
            }
            }
            break;
          case 58:
            {
            int LA122_7 = input.LA(2);

            if ((LA122_7 == WS))
            {
              alt122 = 4;
            }
            else if ((LA122_7 == DASH))
            {
              alt122 = 5;
            }
            else
            {
              NoViableAltException nvae_d122s7 =
                  new NoViableAltException("", 122, 7, input, 2);
              throw nvae_d122s7;
            }
            }
            break;
          case 165:
            {
            int LA122_8 = input.LA(2);

            if ((LA122_8 == WS))
            {
              alt122 = 4;
            }
            else if ((LA122_8 == DASH))
            {
              alt122 = 5;
            }
            else
            {
              NoViableAltException nvae_d122s8 =
                  new NoViableAltException("", 122, 8, input, 2);
              throw nvae_d122s8;
            }
            }
            break;
          case 158:
            {
            int LA122_9 = input.LA(2);

            if ((LA122_9 == WS))
            {
              alt122 = 4;
            }
            else if ((LA122_9 == DASH))
            {
              alt122 = 5;
            }
            else
            {
              NoViableAltException nvae_d122s9 =
                  new NoViableAltException("", 122, 9, input, 2);
              throw nvae_d122s9;
            }
            }
            break;
          case 46:
            {
            int LA122_10 = input.LA(2);

            if ((LA122_10 == WS))
            {
              alt122 = 4;
            }
            else if ((LA122_10 == DASH))
            {
              alt122 = 5;
            }
            else
            {
              NoViableAltException nvae_d122s10 =
                  new NoViableAltException("", 122, 10, input, 2);
              throw nvae_d122s10;
            }
            }
            break;
          case 127:
            {
            int LA122_11 = input.LA(2);

            if ((LA122_11 == WS))
            {
              alt122 = 4;
            }
            else if ((LA122_11 == DASH))
            {
              alt122 = 5;
            }
            else
            {
              NoViableAltException nvae_d122s11 =
                  new NoViableAltException("", 122, 11, input, 2);
              throw nvae_d122s11;
            }
            }
            break;

          // A first token outside every set fails at decision state 0 with lookahead depth 1, and
          // the outer catch handles it.
          default:
            NoViableAltException nvae_d122s0 =
                new NoViableAltException("", 122, 0, input, 1);
            throw nvae_d122s0;
          }
        }finally{}

        // Each alternative brackets its subrule calls with PushFollow and PopFollow, so the follow
        // stack used in error recovery stays balanced.
        switch (alt122)
        {
        case 1:
          {
          // Numeric form: a digit value, then an ordinal suffix and an optional period. The result
          // comes only from number; nothing that ordinal_suffix returns is used.
          this.PushFollow(Follow._number_in_ordinal3186);
          n = this.number();
          this.PopFollow();

          this.PushFollow(Follow._ordinal_suffix_in_ordinal3188);
          this.ordinal_suffix();
          this.PopFollow();

          // alt121 stays 2, which skips the period, unless the next token is PERIOD, so a missing
          // period is not an error.
          int alt121 = 2;
          try
          {
            int LA121_0 = input.LA(1);

            if ((LA121_0 == PERIOD))
            {
              alt121 = 1;
            }
          }finally{}

          switch (alt121)
          {
          case 1:
            {
            this.Match(input,PERIOD,Follow._PERIOD_in_ordinal3190);
            }
            break;
          }
          // This assignment runs only after the suffix and the optional period have been matched,
          // so if either of them throws, value is still 0 even though n was parsed.
          value = n;
          }
          break;
        case 2:
          {
          // The one-word and two-word ordinal forms return their subrule's value unchanged.
          this.PushFollow(Follow._one_digit_ordinal_in_ordinal3202);
          int oneDigit = this.one_digit_ordinal();
          this.PopFollow();

          value = oneDigit;
          }
          break;
        case 3:
          {
          this.PushFollow(Follow._two_digit_ordinal_in_ordinal3213);
          int twoDigit = this.two_digit_ordinal();
          this.PopFollow();

          value = twoDigit;
          }
          break;
        // Spaced form: a decile, whitespace, then a one-digit ordinal, added together. If
        // cardinal_decile returns 20 and one_digit_ordinal returns 1, value is 21.
        case 4:
          {
          this.PushFollow(Follow._cardinal_decile_in_ordinal3224);
          int decile = this.cardinal_decile();
          this.PopFollow();

          this.Match(input,WS,Follow._WS_in_ordinal3226);
          this.PushFollow(Follow._one_digit_ordinal_in_ordinal3232);
          unit = this.one_digit_ordinal();
          this.PopFollow();

          value = decile + unit;
          }
          break;
        // Same as alternative 4 with DASH as the separator, so both spellings give the same value.
        case 5:
          {
          this.PushFollow(Follow._cardinal_decile_in_ordinal3243);
          int decile = this.cardinal_decile();
          this.PopFollow();

          this.Match(input,DASH,Follow._DASH_in_ordinal3245);
          this.PushFollow(Follow._one_digit_ordinal_in_ordinal3251);
          unit = this.one_digit_ordinal();
          this.PopFollow();

          value = decile + unit;
          }
          break;
        }
      }
      catch (RecognitionException re)
      {
        // After recovery the method still returns value, so a caller can't tell a failed parse
        // from a real 0 by the result alone.
        this.ReportError(re);
        this.Recover(input,re);
      }
      finally
      {
      }
      return value;
    }
    // $ANTLR end "ordinal"

    // $ANTLR start "number"
    // Date\\DateReferenceGrammarEnUs.g:580:1: number returns [long value] : ( ONE_DIGIT_NUMBER |t= TWO_DIGIT_NUMBER |t= THREE_DIGIT_NUMBER |t= LONG_NUMBER );
    [GrammarRule("number")]
    private long number()
    {
      long value = 0;
      try
      {
        int alt123 = 4;
        try
        {
          // Each digit token type maps to its own alternative. The four alternatives differ only
          // in which token type they match.
          switch (input.LA(1))
          {
          case ONE_DIGIT_NUMBER:
            {
            alt123 = 1;
            }
            break;
          case TWO_DIGIT_NUMBER:
            {
            alt123 = 2;
            }
            break;
          case THREE_DIGIT_NUMBER:
            {
            alt123 = 3;
            }
            break;
          case LONG_NUMBER:
            {
            alt123 = 4;
            }
            break;

          default:
            NoViableAltException nvae_d123s0 =
                new NoViableAltException("", 123, 0, input, 1);
            throw nvae_d123s0;
          }
        }finally{}

        switch (alt123)
        {
        case 1:
          {
          // NumberStyles.None accepts only plain digits, with no sign, whitespace or group
          // separators. The Boolean result is ignored, so text that doesn't fit in a long leaves
          // value at 0, because TryParse sets its out argument to 0 when it fails.
          long.TryParse(((IToken)(Match(input,ONE_DIGIT_NUMBER,Follow._ONE_DIGIT_NUMBER_in_number3273))).Text,System.Globalization.NumberStyles.None,System.Globalization.CultureInfo.InvariantCulture,out value);
          }
          break;
        case 2:
          {
          long.TryParse(((IToken)(this.Match(input,TWO_DIGIT_NUMBER,Follow._TWO_DIGIT_NUMBER_in_number3286))).Text,System.Globalization.NumberStyles.None,System.Globalization.CultureInfo.InvariantCulture,out value);
          }
          break;
        case 3:
          {
          long.TryParse(((IToken)(this.Match(input,THREE_DIGIT_NUMBER,Follow._THREE_DIGIT_NUMBER_in_number3299))).Text,System.Globalization.NumberStyles.None,System.Globalization.CultureInfo.InvariantCulture,out value);
          }
          break;
        case 4:
          {
          long.TryParse(((IToken)(this.Match(input,LONG_NUMBER,Follow._LONG_NUMBER_in_number3312))).Text,System.Globalization.NumberStyles.None,System.Globalization.CultureInfo.InvariantCulture,out value);
          }
          break;
        }
      }
      catch (RecognitionException re)
      {
        this.ReportError(re);
        this.Recover(input,re);
      }
      finally
      {
      }
      return value;
    }
    // $ANTLR end "number"

    // $ANTLR start "four_or_less_digit_cardinal"
    // Date\\DateReferenceGrammarEnUs.g:589:1: four_or_less_digit_cardinal returns [int value] : (a= three_or_less_digit_cardinal |b= four_digit_cardinal );
    [GrammarRule("four_or_less_digit_cardinal")]
    private int four_or_less_digit_cardinal()
    {
      // Both alternatives can begin with a three-or-less cardinal, since four_digit_cardinal's
      // first two forms start with one. For that reason the prediction object dfa124 picks the
      // alternative instead of a fixed-depth switch.
      int value = 0;
      int a = 0;
      int b = 0;
      try
      {
        int alt124 = 2;
        try
        {
          alt124 = this.dfa124.Predict(input);
        }
        catch (NoViableAltException nvae)
        {
          // The exception is rethrown unchanged, so the outer RecognitionException handler reports
          // it and recovers.
          throw;
        }
        finally{}

        switch (alt124)
        {
        case 1:
          {
          this.PushFollow(Follow._three_or_less_digit_cardinal_in_four_or_less_digit_cardinal3335);
          a = this.three_or_less_digit_cardinal();
          this.PopFollow();

          value = a;
          }
          break;
        case 2:
          {
          this.PushFollow(Follow._four_digit_cardinal_in_four_or_less_digit_cardinal3346);
          b = this.four_digit_cardinal();
          this.PopFollow();

          value = b;
          }
          break;
        }
      }
      catch (RecognitionException re)
      {
        this.ReportError(re);
        this.Recover(input,re);
      }
      finally
      {
      }
      return value;
    }
    // $ANTLR end "four_or_less_digit_cardinal"

    // $ANTLR start "four_digit_cardinal"
    // Date\\DateReferenceGrammarEnUs.g:602:1: four_digit_cardinal returns [int value] : (a= three_or_less_digit_cardinal WS THOUSAND ( WS AND )? WS b= three_or_less_digit_cardinal |a= three_or_less_digit_cardinal WS THOUSAND |THOUSAND WS b= three_or_less_digit_cardinal |THOUSAND );
    [GrammarRule("four_digit_cardinal")]
    private int four_digit_cardinal()
    {
      // Four forms, each building its value from a and b: "a thousand (and) b" gives a*1000+b, "a
      // thousand" gives a*1000, "thousand b" gives 1000+b, and "thousand" alone gives 1000. The
      // prediction object has to separate forms with the same start, 1 from 2 and 3 from 4.
      int value = 0;
      int a = 0;
      int b = 0;
      try
      {
        int alt126 = 4;
        try
        {
          alt126 = this.dfa126.Predict(input);
        }
        catch (NoViableAltException nvae)
        {
          throw;
        }
        finally{}

        switch (alt126)
        {
        case 1:
          {
          this.PushFollow(Follow._three_or_less_digit_cardinal_in_four_digit_cardinal3367);
          a = this.three_or_less_digit_cardinal();
          this.PopFollow();

          this.Match(input,WS,Follow._WS_in_four_digit_cardinal3369);
          this.Match(input,THOUSAND,Follow._THOUSAND_in_four_digit_cardinal3371);
          // The optional "and" needs two tokens of lookahead: only WS followed by AND takes it. A
          // WS followed by anything else is left for the required WS matched after this block.
          int alt125 = 2;
          try
          {
            int LA125_0 = input.LA(1);

            if ((LA125_0 == WS))
            {
              int LA125_1 = input.LA(2);

              if ((LA125_1 == AND))
              {
                alt125 = 1;
              }
            }
          }finally{}

          switch (alt125)
          {
          case 1:
            {
            this.Match(input,WS,Follow._WS_in_four_digit_cardinal3374);
            this.Match(input,AND,Follow._AND_in_four_digit_cardinal3376);
            }
            break;
          }
          this.Match(input,WS,Follow._WS_in_four_digit_cardinal3380);
          this.PushFollow(Follow._three_or_less_digit_cardinal_in_four_digit_cardinal3386);
          b = this.three_or_less_digit_cardinal();
          this.PopFollow();

          // With a=2 and b=15 this gives 2015. value is assigned only at the end of the sequence,
          // so a failure anywhere before it returns 0.
          value = a * 1000 + b;
          }
          break;
        case 2:
          {
          this.PushFollow(Follow._three_or_less_digit_cardinal_in_four_digit_cardinal3399);
          a = this.three_or_less_digit_cardinal();
          this.PopFollow();

          this.Match(input,WS,Follow._WS_in_four_digit_cardinal3401);
          this.Match(input,THOUSAND,Follow._THOUSAND_in_four_digit_cardinal3403);
          // With a=3, value is 3000; nothing follows THOUSAND in this form.
          value = a * 1000;
          }
          break;
        case 3:
          {
          this.Match(input,THOUSAND,Follow._THOUSAND_in_four_digit_cardinal3412);
          this.Match(input,WS,Follow._WS_in_four_digit_cardinal3414);
          this.PushFollow(Follow._three_or_less_digit_cardinal_in_four_digit_cardinal3420);
          b = this.three_or_less_digit_cardinal();
          this.PopFollow();

          // A leading THOUSAND counts as one thousand, so b=5 gives 1005.
          value = 1000 + b;
          }
          break;
        case 4:
          {
          this.Match(input,THOUSAND,Follow._THOUSAND_in_four_digit_cardinal3429);
          value = 1000;
          }
          break;
        }
      }
      catch (RecognitionException re)
      {
        // As in the other rules, the error is reported and the parser recovers, and value keeps
        // what it had reached, here 0 unless the chosen form finished.
        this.ReportError(re);
        this.Recover(input,re);
      }
      finally
      {
      }
      return value;
    }
    // $ANTLR end "four_digit_cardinal"
     

  }
}
