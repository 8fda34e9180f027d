/*
 * Keyword-level rules of the date-reference parser, each recognizing one word token or a short
 * abbreviation with an optional trailing period, plus the token name table, the date scope record
 * and DFA setup. Each rule peeks at the next token with input.LA(1), picks an alternative,
 * consumes it with Match or a direct Consume, and on a RecognitionException reports and recovers
 * rather than throwing, so its caller goes on parsing. century, millennium and year_word hand 80
 * to AdjustScore for the score in the date scope on top of date_stack when a spelled-out word
 * matched, so a date scope has to be on that stack when they run.
 */
using Antlr.Runtime;
using Sytato.DataTypes.Bible;
using Sytato.DataTypes.Core;
namespace Sytato.DataTypes.Date {
  internal partial class DateReferenceGrammarEnUsParser : DateReferenceGrammarParserBase {
    /// <summary>
    /// Per-invocation state for a date rule, reached through date_stack.Peek(); of its fields the
    /// rules here only touch score. The constructor keeps nothing from the parser it receives, so
    /// every field starts at its default: score null, both flags false, context null.
    /// </summary>
    protected sealed class date_scope {
      /// <summary>
      /// Nullable, so a scope can exist before any score is set; it is passed to AdjustScore by
      /// ref, so the call works on the value stored in the scope on the stack, not on a local copy.
      /// </summary>
      public int? score;
      public bool isYearQualified;
      public bool failDetect;
      public DateReference context;
      public date_scope(DateReferenceGrammarEnUsParser grammar) {}
    }
    /// <summary>
    /// Maps a token type to its display name: the array index is the token type, and the first four
    /// entries are the runtime's reserved types. The range checks in the rules below depend on this
    /// order; for example LATE..LATER covers LATE and LATER but not LATTER, which comes right after
    /// them.
    /// </summary>
    internal static readonly string[] tokenNames = new string[] {
      "<invalid>",
      "<EOR>",
      "<DOWN>",
      "<UP>",
      "ABOUT",
      "AD",
      "AFTER",
      "AM",
      "AND",
      "APOSTROPHE",
      "APPROXIMATELY",
      "APR",
      "APRIL",
      "AROUND",
      "AT",
      "AUG",
      "AUGUST",
      "AUSTRAL",
      "AUTUMN",
      "BC",
      "BCE",
      "BEGINNING",
      "BETWEEN",
      "CA",
      "CATCH_ALL",
      "CE",
      "CENT",
      "CENTS",
      "CENTURIES",
      "CENTURY",
      "CIRCA",
      "CLOSE",
      "COLON",
      "COMMA",
      "DASH",
      "DEC",
      "DECADE",
      "DECEMBER",
      "DIGIT",
      "EARLY",
      "EIGHT",
      "EIGHTEEN",
      "EIGHTEENTH",
      "EIGHTH",
      "EIGHTIES",
      "EIGHTIETH",
      "EIGHTY",
      "ELEVEN",
      "ELEVENTH",
      "END",
      "FALL",
      "FEB",
      "FEBRUARY",
      "FIFTEEN",
      "FIFTEENTH",
      "FIFTH",
      "FIFTIES",
      "FIFTIETH",
      "FIFTY",
      "FIRST",
      "FIVE",
      "FORTIES",
      "FORTY",
      "FOUR",
      "FOURTEEN",
      "FOURTEENTH",
      "FOURTH",
      "FOURTIETH",
      "FRI",
      "FRIDAY",
      "FROM",
      "HALF",
      "HEMISPHERE",
      "HUNDRED",
      "HUNDREDS",
      "IN",
      "JAN",
      "JANUARY",
      "JUL",
      "JULY",
      "JUN",
      "JUNE",
      "LAST",
      "LATE",
      "LATER",
      "LATTER",
      "LEAST",
      "LEFT_PAREN",
      "LETTER_A",
      "LETTER_B",
      "LETTER_C",
      "LETTER_D",
      "LETTER_E",
      "LETTER_F",
      "LETTER_H",
      "LETTER_I",
      "LETTER_K",
      "LETTER_L",
      "LETTER_M",
      "LETTER_N",
      "LETTER_P",
      "LETTER_Q",
      "LETTER_S",
      "LONG_NUMBER",
      "LST",
      "MAR",
      "MARCH",
      "MAY",
      "MID",
      "MIDDLE",
      "MIDWINTER",
      "MIL",
      "MILL",
      "MILLENIA",
      "MILLENIUM",
      "MILLENNIA",
      "MILLENNIUM",
      "ML",
      "MON",
      "MONDAY",
      "ND",
      "NEAR",
      "NINE",
      "NINETEEN",
      "NINETEENTH",
      "NINETIES",
      "NINETIETH",
      "NINETY",
      "NINTEENTH",
      "NINTH",
      "NON_DATE_WORDS_AFTER_NUMBER_WITHOUT_WHITESPACE",
      "NON_DATE_WORDS_AFTER_NUMBER_WITH_WHITESPACE",
      "NOV",
      "NOVEMBER",
      "OCT",
      "OCTOBER",
      "OF",
      "ON",
      "ONE",
      "ONE_DIGIT_NUMBER",
      "OR",
      "PERIOD",
      "PM",
      "QUARTER",
      "RD",
      "RIGHT_PAREN",
      "SAT",
      "SATURDAY",
      "SECOND",
      "SEP",
      "SEPT",
      "SEPTEMBER",
      "SEVEN",
      "SEVENTEEN",
      "SEVENTEENTH",
      "SEVENTH",
      "SEVENTIES",
      "SEVENTIETH",
      "SEVENTY",
      "SIX",
      "SIXTEEN",
      "SIXTEENTH",
      "SIXTH",
      "SIXTIES",
      "SIXTIETH",
      "SIXTY",
      "SLASH",
      "SOUTHERN",
      "SPRING",
      "ST",
      "SUMMER",
      "SUN",
      "SUNDAY",
      "TEN",
      "TENS",
      "TENTH",
      "TH",
      "THE",
      "THIRD",
      "THIRTEEN",
      "THIRTEENTH",
      "THIRTIES",
      "THIRTIETH",
      "THIRTY",
      "THOUSAND",
      "THOUSANDS",
      "THREE",
      "THREE_DIGIT_NUMBER",
      "THU",
      "THURSDAY",
      "TILL",
      "TO",
      "TOWARD",
      "TOWARDS",
      "TUE",
      "TUESDAY",
      "TWELFTH",
      "TWELVE",
      "TWENTIES",
      "TWENTIETH",
      "TWENTY",
      "TWO",
      "TWO_DIGIT_NUMBER",
      "UNKNOWN_WORD",
      "UNTIL",
      "VERY",
      "WED",
      "WEDNESDAY",
      "WHITESPACE",
      "WINTER",
      "WS",
      "YEAR",
      "YEARS"
    };
    private partial class DFA1 : Antlr.Runtime.DFA {
      /// <summary>
      /// Static tables read by the Antlr.Runtime DFA base class when predicting an alternative;
      /// being static readonly, they are shared by every DFA1 instance and not rebuilt per parser.
      /// </summary>
      private static readonly string[] DFA1_transitionS;
      private static readonly short[] DFA1_eot;
      private static readonly short[] DFA1_eof;
      private static readonly char[] DFA1_min;
      private static readonly char[] DFA1_max;
      private static readonly short[] DFA1_accept;
      private static readonly short[] DFA1_special;
      private static readonly short[][] DFA1_transition;
    }
    /// <summary>
    /// Lets the base class initialize first, then builds this parser's nine prediction DFAs, each
    /// constructed with this parser instance; they have to exist before any rule decision that goes
    /// through them.
    /// </summary>
    protected override void InitDFAs() {
      base.InitDFAs();
      dfa1 = new DateReferenceGrammarEnUsParser.DFA1(this);
      dfa23 = new DateReferenceGrammarEnUsParser.DFA23(this);
      dfa57 = new DateReferenceGrammarEnUsParser.DFA57(this);
      dfa101 = new DateReferenceGrammarEnUsParser.DFA101(this);
      dfa111 = new DateReferenceGrammarEnUsParser.DFA111(this);
      dfa114 = new DateReferenceGrammarEnUsParser.DFA114(this);
      dfa118 = new DateReferenceGrammarEnUsParser.DFA118(this);
      dfa124 = new DateReferenceGrammarEnUsParser.DFA124(this);
      dfa126 = new DateReferenceGrammarEnUsParser.DFA126(this);
    }

    // $ANTLR start "century" 
    [GrammarRule("century")]
    private void century() {
      // Any RecognitionException from a failed decision or Match lands in the catch at the end, so
      // century returns normally even on bad input and the caller keeps parsing.
      try {
        {
          // First decision: the four spelled-out forms go to alternative 1 and a bare LETTER_C to
          // alternative 2; any other token throws NoViableAltException straight into the catch
          // below, with nothing consumed by this rule.
          int alt170 = 2;
          try {
            int LA170_0 = input.LA(1);

            if (LA170_0 == CENTURY || LA170_0 == CENT || LA170_0 == CENTS || LA170_0 == CENTURIES) {
              alt170 = 1;
            } else if (LA170_0 == LETTER_C) {
              alt170 = 2;
            } else {
              NoViableAltException nvae = new NoViableAltException("", 169, 0, input);

              throw nvae;
            }
          } finally {
          }
          switch (alt170) {
          case 1:
            {
              // Second decision picks which of the four words to match; only CENT and CENTS may
              // take a trailing PERIOD, so "cent." and "cents." are accepted while a period after
              // "century" is left for the caller.
              int alt168 = 4;
              try {
                switch (input.LA(1)) {
                case CENTURY:
                  {
                    alt168 = 1;
                    }
                  break;
                case CENTURIES:
                  {
                    alt168 = 2;
                    }
                  break;
                case CENT:
                  {
                    alt168 = 3;
                    }
                  break;
                case CENTS:
                  {
                    alt168 = 4;
                    }
                  break;
                default:
                  {
                    NoViableAltException nvae = new NoViableAltException("", 167, 0, input);

                    throw nvae;
                  }
                }
              } finally {
              }
              switch (alt168) {
              case 1:
                {
                  // Match consumes the expected token or raises a RecognitionException handled by
                  // the catch; the Follow set passed along describes what may come next, for use
                  // during recovery.
                  Match(input, CENTURY, DateReferenceGrammarEnUsParser.Follow._CENTURY_in_century4643);
                }
                break;
              case 2:
                {
                  Match(input, CENTURIES, DateReferenceGrammarEnUsParser.Follow._CENTURIES_in_century4647);
                }
                break;
              case 3:
                {
                  Match(input, CENT, DateReferenceGrammarEnUsParser.Follow._CENT_in_century4651);
                  // Optional period: alternative 2 is the default and matches nothing, so a token
                  // other than PERIOD stays in the stream for the caller.
                  int alt165 = 2;
                  try {
                    int LA165_0 = input.LA(1);

                    if (LA165_0 == PERIOD) {
                      alt165 = 1;
                    }
                  } finally {
                  }
                  switch (alt165) {
                  case 1:
                    {
                      Match(input, PERIOD, DateReferenceGrammarEnUsParser.Follow._PERIOD_in_century4653);
                    }
                    break;
                  }
                }
                break;
              case 4:
                {
                  Match(input, CENTS, DateReferenceGrammarEnUsParser.Follow._CENTS_in_century4658);
                  int alt167 = 2;
                  try {
                    int LA167_0 = input.LA(1);

                    if (LA167_0 == PERIOD) {
                      alt167 = 1;
                    }
                  } finally {
                  }
                  switch (alt167) {
                  case 1:
                    {
                      Match(input, PERIOD, DateReferenceGrammarEnUsParser.Follow._PERIOD_in_century4660);
                    }
                    break;
                  }
                }
                break;
              }
              // Runs after whichever of the four words matched, including any period, passing 80
              // and the current date scope's score by reference to AdjustScore; the "c" and "c."
              // forms in alternative 2 never reach this call and leave the score untouched.
              DateReferenceGrammarParserBase.AdjustScore(80, ref date_stack.Peek().score);
            }
            break;
          case 2:
            {
              // LETTER_C is also one of the tokens that about sends to circa, so whether a "c" is
              // read as century or circa depends on which rule the caller has entered.
              Match(input, LETTER_C, DateReferenceGrammarEnUsParser.Follow._LETTER_C_in_century4669);
              int alt169 = 2;
              try {
                int LA169_0 = input.LA(1);

                if (LA169_0 == PERIOD) {
                  alt169 = 1;
                }
              } finally {
              }
              switch (alt169) {
              case 1:
                {
                  Match(input, PERIOD, DateReferenceGrammarEnUsParser.Follow._PERIOD_in_century4671);
                }
                break;
              }
            }
            break;
          }
        }
      }
      catch (RecognitionException e) {
        // Reports the error first, then Recover resynchronizes the input; no result reaches the
        // caller from here, the rule simply returns.
        ReportError(e);
        Recover(input, e);
      }
      finally {
      }
      return ;
    }
    // $ANTLR end "century" 

    // $ANTLR start "millennium" 
    [GrammarRule("millennium")]
    private void millennium() {
      try {
        {
          // Full spellings form the contiguous token range MILLENIA..MILLENNIUM, which in
          // tokenNames order is MILLENIA, MILLENIUM, MILLENNIA and MILLENNIUM; the abbreviations
          // are MIL..MILL (MIL and MILL) plus ML, tested separately because it is not adjacent.
          int alt179 = 2;
          try {
            int LA179_0 = input.LA(1);

            if (LA179_0 >= MILLENIA && LA179_0 <= MILLENNIUM) {
              alt179 = 1;
            } else if ((LA179_0 >= MIL && LA179_0 <= MILL) || LA179_0 == ML) {
              alt179 = 2;
            } else {
              NoViableAltException nvae = new NoViableAltException("", 173, 0, input);

              throw nvae;
            }
          } finally {
          }
          switch (alt179) {
          case 1:
            {
              // Set match: repeats the range check and consumes directly instead of calling Match;
              // clearing state.errorRecovery after a successful consume leaves recovery mode so
              // later errors are reported again.
              if ((input.LA(1) >= MILLENIA && input.LA(1) <= MILLENNIUM)) {
                input.Consume();
                state.errorRecovery = false;
              } else {
                MismatchedSetException mse = new MismatchedSetException(null, input);

                throw mse;
              }
              // Only the spelled-out forms pass 80 to AdjustScore; ML, MIL and MILL in alternative
              // 2 leave the score as it was.
              DateReferenceGrammarParserBase.AdjustScore(80, ref date_stack.Peek().score);
            }
            break;
          case 2:
            {
              // ML takes no period, while MIL and MILL each accept one optional PERIOD; for
              // example "mil." consumes two tokens, MIL then PERIOD.
              int alt178 = 3;
              try {
                switch (input.LA(1)) {
                case ML:
                  {
                    alt178 = 1;
                    }
                  break;
                case MIL:
                  {
                    alt178 = 2;
                    }
                  break;
                case MILL:
                  {
                    alt178 = 3;
                    }
                  break;
                default:
                  {
                    NoViableAltException nvae = new NoViableAltException("", 172, 0, input);

                    throw nvae;
                  }
                }
              } finally {
              }
              switch (alt178) {
              case 1:
                {
                  Match(input, ML, DateReferenceGrammarEnUsParser.Follow._ML_in_millennium4704);
                }
                break;
              case 2:
                {
                  Match(input, MIL, DateReferenceGrammarEnUsParser.Follow._MIL_in_millennium4708);
                  int alt176 = 2;
                  try {
                    int LA176_0 = input.LA(1);

                    if (LA176_0 == PERIOD) {
                      alt176 = 1;
                    }
                  } finally {
                  }
                  switch (alt176) {
                  case 1:
                    {
                      Match(input, PERIOD, DateReferenceGrammarEnUsParser.Follow._PERIOD_in_millennium4710);
                    }
                    break;
                  }
                }
                break;
              case 3:
                {
                  Match(input, MILL, DateReferenceGrammarEnUsParser.Follow._MILL_in_millennium4715);
                  int alt177 = 2;
                  try {
                    int LA177_0 = input.LA(1);

                    if (LA177_0 == PERIOD) {
                      alt177 = 1;
                    }
                  } finally {
                  }
                  switch (alt177) {
                  case 1:
                    {
                      Match(input, PERIOD, DateReferenceGrammarEnUsParser.Follow._PERIOD_in_millennium4717);
                    }
                    break;
                  }
                }
                break;
              }
            }
            break;
          }
        }
      }
      catch (RecognitionException e) {
        ReportError(e);
        Recover(input, e);
      }
      finally {
      }
      return ;
    }
    // $ANTLR end "millennium" 

    // $ANTLR start "decade" 
    [GrammarRule("decade")]
    private void decade() {
      try {
        {
          // DEC may be followed by an optional PERIOD and DECADE may not; unlike century and
          // millennium this rule never changes the date score.
          int alt182 = 2;
          try {
            int LA182_0 = input.LA(1);

            if (LA182_0 == DEC) {
              alt182 = 1;
            } else if (LA182_0 == DECADE) {
              alt182 = 2;
            } else {
              NoViableAltException nvae = new NoViableAltException("", 175, 0, input);

              throw nvae;
            }
          } finally {
          }
          switch (alt182) {
          case 1:
            {
              Match(input, DEC, DateReferenceGrammarEnUsParser.Follow._DEC_in_decade4730);
              int alt181 = 2;
              try {
                int LA181_0 = input.LA(1);

                if (LA181_0 == PERIOD) {
                  alt181 = 1;
                }
              } finally {
              }
              switch (alt181) {
              case 1:
                {
                  Match(input, PERIOD, DateReferenceGrammarEnUsParser.Follow._PERIOD_in_decade4732);
                }
                break;
              }
            }
            break;
          case 2:
            {
              Match(input, DECADE, DateReferenceGrammarEnUsParser.Follow._DECADE_in_decade4737);
            }
            break;
          }
        }
      }
      catch (RecognitionException e) {
        ReportError(e);
        Recover(input, e);
      }
      finally {
      }
      return ;
    }
    // $ANTLR end "decade" 

    // $ANTLR start "year_word" 
    [GrammarRule("year_word")]
    private void year_word() {
      try {
        {
          // YEAR..YEARS is the two-token range YEAR, YEARS; any other token throws
          // MismatchedSetException into the catch.
          if ((input.LA(1) >= YEAR && input.LA(1) <= YEARS)) {
            input.Consume();
            state.errorRecovery = false;
          } else {
            MismatchedSetException mse = new MismatchedSetException(null, input);

            throw mse;
          }
          // Reached only after a successful consume; a mismatch throws before this line, so a
          // failed year_word leaves the date score as it was.
          DateReferenceGrammarParserBase.AdjustScore(80, ref date_stack.Peek().score);
        }
      }
      catch (RecognitionException e) {
        ReportError(e);
        Recover(input, e);
      }
      finally {
      }
      return ;
    }
    // $ANTLR end "year_word" 

    // $ANTLR start "late" 
    [GrammarRule("late")]
    private void late() {
      try {
        {
          // The range holds LATE and LATER only; LATTER is the next token type and is not accepted
          // here, and this rule does not touch the score.
          if ((input.LA(1) >= LATE && input.LA(1) <= LATER)) {
            input.Consume();
            state.errorRecovery = false;
          } else {
            MismatchedSetException mse = new MismatchedSetException(null, input);

            throw mse;
          }
        }
      }
      catch (RecognitionException e) {
        ReportError(e);
        Recover(input, e);
      }
      finally {
      }
      return ;
    }
    // $ANTLR end "late" 

    // $ANTLR start "about" 
    [GrammarRule("about")]
    private void about() {
      try {
        {
          // Eight alternatives chosen by the next token alone; CIRCA, CA and LETTER_C all go to
          // the circa subrule, every other word is a single Match. AFTER, NEAR, TOWARD and TOWARDS
          // are accepted by this rule on the same footing as ABOUT.
          int alt183 = 8;
          try {
            switch (input.LA(1)) {
            case AROUND:
              {
                alt183 = 1;
                }
              break;
            case ABOUT:
              {
                alt183 = 2;
                }
              break;
            case AFTER:
              {
                alt183 = 3;
                }
              break;
            case APPROXIMATELY:
              {
                alt183 = 4;
                }
              break;
            case CIRCA:
            case CA:
            case LETTER_C:
              {
                alt183 = 5;
                }
              break;
            case NEAR:
              {
                alt183 = 6;
                }
              break;
            case TOWARD:
              {
                alt183 = 7;
                }
              break;
            case TOWARDS:
              {
                alt183 = 8;
                }
              break;
            default:
              {
                NoViableAltException nvae = new NoViableAltException("", 176, 0, input);

                throw nvae;
              }
            }
          } finally {
          }
          switch (alt183) {
          case 1:
            {
              Match(input, AROUND, DateReferenceGrammarEnUsParser.Follow._AROUND_in_about4776);
            }
            break;
          case 2:
            {
              Match(input, ABOUT, DateReferenceGrammarEnUsParser.Follow._ABOUT_in_about4780);
            }
            break;
          case 3:
            {
              Match(input, AFTER, DateReferenceGrammarEnUsParser.Follow._AFTER_in_about4784);
            }
            break;
          case 4:
            {
              Match(input, APPROXIMATELY, DateReferenceGrammarEnUsParser.Follow._APPROXIMATELY_in_about4788);
            }
            break;
          case 5:
            {
              // PushFollow records what may follow circa inside about, for error recovery; the
              // _fsp decrement after the call pops that entry and must stay paired with the push,
              // or the follow stack drifts for every later rule.
              PushFollow(DateReferenceGrammarEnUsParser.Follow._circa_in_about4792);
              circa();

              state._fsp--;
            }
            break;
          case 6:
            {
              Match(input, NEAR, DateReferenceGrammarEnUsParser.Follow._NEAR_in_about4796);
            }
            break;
          case 7:
            {
              Match(input, TOWARD, DateReferenceGrammarEnUsParser.Follow._TOWARD_in_about4800);
            }
            break;
          case 8:
            {
              Match(input, TOWARDS, DateReferenceGrammarEnUsParser.Follow._TOWARDS_in_about4804);
            }
            break;
          }
        }
      }
      catch (RecognitionException e) {
        ReportError(e);
        Recover(input, e);
      }
      finally {
      }
      return ;
    }
    // $ANTLR end "about" 

    // $ANTLR start "end" 
    [GrammarRule("end")]
    private void end() {
      try {
        {
          // CLOSE and END are accepted as the same word; they are not adjacent in token order, so
          // two equality tests are used instead of a range.
          if (input.LA(1) == CLOSE || input.LA(1) == END) {
            input.Consume();
            state.errorRecovery = false;
          } else {
            MismatchedSetException mse = new MismatchedSetException(null, input);

            throw mse;
          }
        }
      }
      catch (RecognitionException e) {
        ReportError(e);
        Recover(input, e);
      }
      finally {
      }
      return ;
    }
    // $ANTLR end "end" 

    // $ANTLR start "to" 
    [GrammarRule("to")]
    private void to() {
      try {
        {
          // TILL..TO covers TILL and TO; UNTIL sits elsewhere in the token order and is tested on
          // its own.
          if ((input.LA(1) >= TILL && input.LA(1) <= TO) || input.LA(1) == UNTIL) {
            input.Consume();
            state.errorRecovery = false;
          } else {
            MismatchedSetException mse = new MismatchedSetException(null, input);

            throw mse;
          }
        }
      }
      catch (RecognitionException e) {
        ReportError(e);
        Recover(input, e);
      }
      finally {
      }
      return ;
    }
    // $ANTLR end "to" 

    // $ANTLR start "non_date_after_number_without_whitespace" 
    [GrammarRule("non_date_after_number_without_whitespace")]
    private void non_date_after_number_without_whitespace() {
      try {
        {
          // The accepted set is COLON, LETTER_A, LETTER_B, LETTER_D through LETTER_F, LETTER_I,
          // LETTER_L through LETTER_N, LETTER_Q and
          // NON_DATE_WORDS_AFTER_NUMBER_WITHOUT_WHITESPACE; LETTER_C, LETTER_H, LETTER_K, LETTER_P
          // and LETTER_S are not in it.
          if (input.LA(1) == COLON || (input.LA(1) >= LETTER_A && input.LA(1) <= LETTER_B) || (input.LA(1) >= LETTER_D && input.LA(1) <= LETTER_F) || input.LA(1) == LETTER_I || (input.LA(1) >= LETTER_L && input.LA(1) <= LETTER_N) || input.LA(1) == LETTER_Q || input.LA(1) == NON_DATE_WORDS_AFTER_NUMBER_WITHOUT_WHITESPACE) {
            input.Consume();
            state.errorRecovery = false;
          } else {
            MismatchedSetException mse = new MismatchedSetException(null, input);

            throw mse;
          }
        }
      }
      catch (RecognitionException e) {
        ReportError(e);
        Recover(input, e);
      }
      finally {
      }
      return ;
    }
    // $ANTLR end "non_date_after_number_without_whitespace" 

    // $ANTLR start "non_date_after_number_with_whitespace" 
    [GrammarRule("non_date_after_number_with_whitespace")]
    private void non_date_after_number_with_whitespace() {
      try {
        {
          // A smaller set than the whitespace-free rule: LETTER_F, LETTER_K, LETTER_M, LETTER_P
          // and NON_DATE_WORDS_AFTER_NUMBER_WITH_WHITESPACE; F and M are accepted by both rules, K
          // and P only here.
          if (input.LA(1) == LETTER_F || input.LA(1) == LETTER_K || input.LA(1) == LETTER_M || input.LA(1) == LETTER_P || input.LA(1) == NON_DATE_WORDS_AFTER_NUMBER_WITH_WHITESPACE) {
            input.Consume();
            state.errorRecovery = false;
          } else {
            MismatchedSetException mse = new MismatchedSetException(null, input);

            throw mse;
          }
        }
      }
      catch (RecognitionException e) {
        ReportError(e);
        Recover(input, e);
      }
      finally {
      }
      return ;
    }
    // $ANTLR end "non_date_after_number_with_whitespace" 
  }
}
