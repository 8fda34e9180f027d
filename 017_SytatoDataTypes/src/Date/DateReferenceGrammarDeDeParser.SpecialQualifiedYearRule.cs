/*
 * Parses a year that may carry a trailing era qualifier, choosing among three forms before any
 * token is consumed. The three forms are: a year, whitespace and one of tokens 13, 60 or 74,
 * passed to ConvertToPresentQualifier with BC; a year, whitespace and one of tokens 20, 59, 61 or
 * 69, passed on with AD; or a bare year that ends the input. The choice peeks up to seven tokens
 * with input.LA, walking each token shape special_year may start with until the token after its
 * trailing whitespace, or end of input, decides. Only then does the chosen branch consume tokens
 * through special_year, Match and bc or ad, bracketing each sub-rule call with PushFollow and
 * PopFollow. Any RecognitionException, including a failed choice, is reported and recovered from,
 * and the method then returns null.
 */
namespace Sytato.DataTypes.Date
{
using Antlr.Runtime;
using IList 		= System.Collections.IList;
using ArrayList 	= System.Collections.ArrayList;

using IDictionary	= System.Collections.IDictionary;
using Hashtable 	= System.Collections.Hashtable;


  using System.Diagnostics;using Sytato.Utility.Diagnostics;
  using System.Collections.Generic;

internal partial class DateReferenceGrammarDeDeParser : DateReferenceGrammarParserBase
{
/// <summary>
/// Returns the year result, converted with BC or AD when a qualifier follows it and returned as is
/// when the year ends the input; returns null when recognition fails.
/// </summary>
[GrammarRule("special_qualified_year")]
private DatePeriodPointParseResult special_qualified_year() 
{
  // Stays null unless a branch below finishes, so any exception caught at the end leaves null as
  // the result.
  DatePeriodPointParseResult ret = null;
  // This try spans both the lookahead choice and the consuming branches, so a NoViableAltException
  // thrown while choosing is handled by the same catch as a mismatch while consuming.
  try
  {
	  // Every path of the lookahead below either assigns 1, 2 or 3 or throws, so this starting
	  // value is always overwritten before the switch that uses it.
	  int alt55 = 3;
	  try {
		  // LA(k) only peeks at the k-th token ahead without consuming it, so the whole choice
		  // leaves the input position unchanged. Only six first tokens are accepted here: 35, 17,
		  // WS, 102, 93 and 18.
		  int LA55_0 = input.LA(1);
		  switch (LA55_0)
		  {
		  // Token 35 on its own is the whole year, so the next token decides: WS means a qualifier
		  // must follow, and EOF means a bare year.
		  case 35:
			  {
				  // Any second token other than WS or EOF, for example another digit token, fails
				  // with state 1 at depth 2.
				  int LA55_1 = input.LA(2);
				  if ( (LA55_1 == WS) )
				  {
					  // The same name LA55_7 is reused in every branch because each path ends in
					  // one shared state: the token after the separating whitespace. Only the
					  // lookahead depth differs (3 here, up to 7 deeper down), and the exceptions
					  // record that depth.
					  int LA55_7 = input.LA(3);
					  // Example: tokens 35, WS, 60 give LA(3) = 60, which is in the first set, so
					  // alternative 1 (BC) is chosen. Tokens 35, WS, 59 choose alternative 2 (AD).
					  if ( (LA55_7 == 13 || LA55_7 == 60 || LA55_7 == 74) )
					  {
						  alt55 = 1;
					  }
					  else if ( (LA55_7 == 20 || LA55_7 == 59 || LA55_7 == 61 || LA55_7 == 69) )
					  {
						  alt55 = 2;
					  }
					  else 
					  {
						  // Whitespace after the year followed by a token in neither qualifier set
						  // is rejected here. This includes WS followed by EOF, so trailing
						  // whitespace with nothing after it never counts as a bare year.
						  NoViableAltException nvae = new NoViableAltException("", 55, 7, input, 3);
						  throw nvae;
					  }
				  }
				  else if ( (LA55_1 == EOF) )
				  {
					  // The bare-year alternative is only chosen when the year is the last thing
					  // in the input; text after the year that is not whitespace plus a qualifier
					  // fails.
					  alt55 = 3;
				  }
				  else 
				  {
					  // State 1 at depth 2 records that token 35 was followed by neither WS nor
					  // EOF.
					  NoViableAltException nvae = new NoViableAltException("", 55, 1, input, 2);
					  throw nvae;
				  }
			  }
			  break;
		  // Token 17 is handled exactly like token 35: a one-token year followed by WS plus a
		  // qualifier, or by EOF.
		  case 17:
			  {
				  int LA55_2 = input.LA(2);
				  if ( (LA55_2 == WS) )
				  {
					  int LA55_7 = input.LA(3);
					  if ( (LA55_7 == 13 || LA55_7 == 60 || LA55_7 == 74) )
					  {
						  alt55 = 1;
					  }
					  else if ( (LA55_7 == 20 || LA55_7 == 59 || LA55_7 == 61 || LA55_7 == 69) )
					  {
						  alt55 = 2;
					  }
					  else 
					  {
						  NoViableAltException nvae = new NoViableAltException("", 55, 7, input, 3);
						  throw nvae;
					  }
				  }
				  else if ( (LA55_2 == EOF) )
				  {
					  alt55 = 3;
				  }
				  else 
				  {
					  // State 2 at depth 2 is the token-17 counterpart of the failure for token
					  // 35.
					  NoViableAltException nvae = new NoViableAltException("", 55, 2, input, 2);
					  throw nvae;
				  }
			  }
			  break;
		  // A leading WS means the year itself starts with whitespace, so its real first token is
		  // at LA(2). Every check below is one position deeper than the matching case at the top
		  // level.
		  case WS:
			  {
				  int LA55_3 = input.LA(2);
				  switch (LA55_3)
				  {
				  // Whitespace then token 93 is a two-token year; its qualifier separator is
				  // looked for at LA(3).
				  case 93:
					  {
						  int LA55_5 = input.LA(3);
						  if ( (LA55_5 == WS) )
						  {
							  int LA55_7 = input.LA(4);
							  if ( (LA55_7 == 13 || LA55_7 == 60 || LA55_7 == 74) )
							  {
								  alt55 = 1;
							  }
							  else if ( (LA55_7 == 20 || LA55_7 == 59 || LA55_7 == 61 || LA55_7 == 69) )
							  {
								  alt55 = 2;
							  }
							  else 
							  {
								  // Depth 4 here, against depth 3 in the top-level case 93,
								  // reflects the extra leading whitespace token.
								  NoViableAltException nvae = new NoViableAltException("", 55, 7, input, 4);
								  throw nvae;
							  }
						  }
						  else if ( (LA55_5 == EOF) )
						  {
							  alt55 = 3;
						  }
						  else 
						  {
							  NoViableAltException nvae = new NoViableAltException("", 55, 5, input, 3);
							  throw nvae;
						  }
					  }
					  break;
				  // Whitespace then token 18 mirrors case 93: the qualifier separator or EOF is
				  // expected at LA(3).
				  case 18:
					  {
						  int LA55_6 = input.LA(3);
						  if ( (LA55_6 == WS) )
						  {
							  int LA55_7 = input.LA(4);
							  if ( (LA55_7 == 13 || LA55_7 == 60 || LA55_7 == 74) )
							  {
								  alt55 = 1;
							  }
							  else if ( (LA55_7 == 20 || LA55_7 == 59 || LA55_7 == 61 || LA55_7 == 69) )
							  {
								  alt55 = 2;
							  }
							  else 
							  {
								  NoViableAltException nvae = new NoViableAltException("", 55, 7, input, 4);
								  throw nvae;
							  }
						  }
						  else if ( (LA55_6 == EOF) )
						  {
							  alt55 = 3;
						  }
						  else 
						  {
							  NoViableAltException nvae = new NoViableAltException("", 55, 6, input, 3);
							  throw nvae;
						  }
					  }
					  break;
				  // After whitespace and token 102, the year may stop there or continue. This is
				  // why this path needs more lookahead than the others.
				  case 102:
					  {
						  int LA55_4 = input.LA(3);
						  if ( (LA55_4 == WS) )
						  {
							  // A WS after 102 is ambiguous: it may be the separator before a
							  // qualifier or the start of a longer year with token 122. The token
							  // at LA(4) settles which.
							  int LA55_9 = input.LA(4);
							  switch (LA55_9)
							  {
							  // Token 122 means the WS belonged to the year, which continues; the
							  // decision moves on to LA(5).
							  case 122:
								  {
									  int LA55_12 = input.LA(5);
									  // After 122 the year either ends at EOF, is followed by WS
									  // and a qualifier, or takes one more token (63, 73, 69, 72
									  // or one of 123 to 130) before that WS or EOF.
									  switch (LA55_12)
									  {
									  // Whitespace, 102, WS, 122 then EOF is a complete bare year.
									  case EOF:
										  {
											  alt55 = 3;
										  }
										  break;
									  case 63:
										  {
											  // Example: WS, 102, WS, 122, 63, WS, 74 passes 63 at
											  // LA(5) and WS at LA(6), then LA(7) = 74 picks
											  // alternative 1.
											  int LA55_20 = input.LA(6);
											  if ( (LA55_20 == WS) )
											  {
												  int LA55_7 = input.LA(7);
												  if ( (LA55_7 == 13 || LA55_7 == 60 || LA55_7 == 74) )
												  {
													  alt55 = 1;
												  }
												  else if ( (LA55_7 == 20 || LA55_7 == 59 || LA55_7 == 61 || LA55_7 == 69) )
												  {
													  alt55 = 2;
												  }
												  else 
												  {
													  NoViableAltException nvae = new NoViableAltException("", 55, 7, input, 7);
													  throw nvae;
												  }
											  }
											  else if ( (LA55_20 == EOF) )
											  {
												  alt55 = 3;
											  }
											  else 
											  {
												  NoViableAltException nvae = new NoViableAltException("", 55, 20, input, 6);
												  throw nvae;
											  }
										  }
										  break;
									  // Tokens 125, 127 and 129 share one state (13), while the
									  // other extension tokens each get their own state. Their
									  // checks are otherwise identical, so the state number only
									  // affects what a failure reports.
									  case 125:
									  case 127:
									  case 129:
										  {
											  int LA55_13 = input.LA(6);
											  if ( (LA55_13 == WS) )
											  {
												  int LA55_7 = input.LA(7);
												  if ( (LA55_7 == 13 || LA55_7 == 60 || LA55_7 == 74) )
												  {
													  alt55 = 1;
												  }
												  else if ( (LA55_7 == 20 || LA55_7 == 59 || LA55_7 == 61 || LA55_7 == 69) )
												  {
													  alt55 = 2;
												  }
												  else 
												  {
													  NoViableAltException nvae = new NoViableAltException("", 55, 7, input, 7);
													  throw nvae;
												  }
											  }
											  else if ( (LA55_13 == EOF) )
											  {
												  alt55 = 3;
											  }
											  else 
											  {
												  NoViableAltException nvae = new NoViableAltException("", 55, 13, input, 6);
												  throw nvae;
											  }
										  }
										  break;
									  case 128:
										  {
											  int LA55_14 = input.LA(6);
											  if ( (LA55_14 == WS) )
											  {
												  int LA55_7 = input.LA(7);
												  if ( (LA55_7 == 13 || LA55_7 == 60 || LA55_7 == 74) )
												  {
													  alt55 = 1;
												  }
												  else if ( (LA55_7 == 20 || LA55_7 == 59 || LA55_7 == 61 || LA55_7 == 69) )
												  {
													  alt55 = 2;
												  }
												  else 
												  {
													  NoViableAltException nvae = new NoViableAltException("", 55, 7, input, 7);
													  throw nvae;
												  }
											  }
											  else if ( (LA55_14 == EOF) )
											  {
												  alt55 = 3;
											  }
											  else 
											  {
												  NoViableAltException nvae = new NoViableAltException("", 55, 14, input, 6);
												  throw nvae;
											  }
										  }
										  break;
									  case 130:
										  {
											  int LA55_15 = input.LA(6);
											  if ( (LA55_15 == WS) )
											  {
												  int LA55_7 = input.LA(7);
												  if ( (LA55_7 == 13 || LA55_7 == 60 || LA55_7 == 74) )
												  {
													  alt55 = 1;
												  }
												  else if ( (LA55_7 == 20 || LA55_7 == 59 || LA55_7 == 61 || LA55_7 == 69) )
												  {
													  alt55 = 2;
												  }
												  else 
												  {
													  NoViableAltException nvae = new NoViableAltException("", 55, 7, input, 7);
													  throw nvae;
												  }
											  }
											  else if ( (LA55_15 == EOF) )
											  {
												  alt55 = 3;
											  }
											  else 
											  {
												  NoViableAltException nvae = new NoViableAltException("", 55, 15, input, 6);
												  throw nvae;
											  }
										  }
										  break;
									  case 123:
										  {
											  int LA55_16 = input.LA(6);
											  if ( (LA55_16 == WS) )
											  {
												  int LA55_7 = input.LA(7);
												  if ( (LA55_7 == 13 || LA55_7 == 60 || LA55_7 == 74) )
												  {
													  alt55 = 1;
												  }
												  else if ( (LA55_7 == 20 || LA55_7 == 59 || LA55_7 == 61 || LA55_7 == 69) )
												  {
													  alt55 = 2;
												  }
												  else 
												  {
													  NoViableAltException nvae = new NoViableAltException("", 55, 7, input, 7);
													  throw nvae;
												  }
											  }
											  else if ( (LA55_16 == EOF) )
											  {
												  alt55 = 3;
											  }
											  else 
											  {
												  NoViableAltException nvae = new NoViableAltException("", 55, 16, input, 6);
												  throw nvae;
											  }
										  }
										  break;
									  case 124:
										  {
											  int LA55_17 = input.LA(6);
											  if ( (LA55_17 == WS) )
											  {
												  int LA55_7 = input.LA(7);
												  if ( (LA55_7 == 13 || LA55_7 == 60 || LA55_7 == 74) )
												  {
													  alt55 = 1;
												  }
												  else if ( (LA55_7 == 20 || LA55_7 == 59 || LA55_7 == 61 || LA55_7 == 69) )
												  {
													  alt55 = 2;
												  }
												  else 
												  {
													  NoViableAltException nvae = new NoViableAltException("", 55, 7, input, 7);
													  throw nvae;
												  }
											  }
											  else if ( (LA55_17 == EOF) )
											  {
												  alt55 = 3;
											  }
											  else 
											  {
												  NoViableAltException nvae = new NoViableAltException("", 55, 17, input, 6);
												  throw nvae;
											  }
										  }
										  break;
									  case 126:
										  {
											  int LA55_18 = input.LA(6);
											  if ( (LA55_18 == WS) )
											  {
												  int LA55_7 = input.LA(7);
												  if ( (LA55_7 == 13 || LA55_7 == 60 || LA55_7 == 74) )
												  {
													  alt55 = 1;
												  }
												  else if ( (LA55_7 == 20 || LA55_7 == 59 || LA55_7 == 61 || LA55_7 == 69) )
												  {
													  alt55 = 2;
												  }
												  else 
												  {
													  NoViableAltException nvae = new NoViableAltException("", 55, 7, input, 7);
													  throw nvae;
												  }
											  }
											  else if ( (LA55_18 == EOF) )
											  {
												  alt55 = 3;
											  }
											  else 
											  {
												  NoViableAltException nvae = new NoViableAltException("", 55, 18, input, 6);
												  throw nvae;
											  }
										  }
										  break;
									  case 73:
										  {
											  int LA55_19 = input.LA(6);
											  if ( (LA55_19 == WS) )
											  {
												  int LA55_7 = input.LA(7);
												  if ( (LA55_7 == 13 || LA55_7 == 60 || LA55_7 == 74) )
												  {
													  alt55 = 1;
												  }
												  else if ( (LA55_7 == 20 || LA55_7 == 59 || LA55_7 == 61 || LA55_7 == 69) )
												  {
													  alt55 = 2;
												  }
												  else 
												  {
													  NoViableAltException nvae = new NoViableAltException("", 55, 7, input, 7);
													  throw nvae;
												  }
											  }
											  else if ( (LA55_19 == EOF) )
											  {
												  alt55 = 3;
											  }
											  else 
											  {
												  NoViableAltException nvae = new NoViableAltException("", 55, 19, input, 6);
												  throw nvae;
											  }
										  }
										  break;
									  // Token 69 here extends the year, while 69 after the
									  // separating whitespace selects AD. The token's position,
									  // not the token alone, decides its role.
									  case 69:
										  {
											  int LA55_21 = input.LA(6);
											  if ( (LA55_21 == WS) )
											  {
												  int LA55_7 = input.LA(7);
												  if ( (LA55_7 == 13 || LA55_7 == 60 || LA55_7 == 74) )
												  {
													  alt55 = 1;
												  }
												  else if ( (LA55_7 == 20 || LA55_7 == 59 || LA55_7 == 61 || LA55_7 == 69) )
												  {
													  alt55 = 2;
												  }
												  else 
												  {
													  NoViableAltException nvae = new NoViableAltException("", 55, 7, input, 7);
													  throw nvae;
												  }
											  }
											  else if ( (LA55_21 == EOF) )
											  {
												  alt55 = 3;
											  }
											  else 
											  {
												  NoViableAltException nvae = new NoViableAltException("", 55, 21, input, 6);
												  throw nvae;
											  }
										  }
										  break;
									  case 72:
										  {
											  int LA55_22 = input.LA(6);
											  if ( (LA55_22 == WS) )
											  {
												  int LA55_7 = input.LA(7);
												  if ( (LA55_7 == 13 || LA55_7 == 60 || LA55_7 == 74) )
												  {
													  alt55 = 1;
												  }
												  else if ( (LA55_7 == 20 || LA55_7 == 59 || LA55_7 == 61 || LA55_7 == 69) )
												  {
													  alt55 = 2;
												  }
												  else 
												  {
													  NoViableAltException nvae = new NoViableAltException("", 55, 7, input, 7);
													  throw nvae;
												  }
											  }
											  else if ( (LA55_22 == EOF) )
											  {
												  alt55 = 3;
											  }
											  else 
											  {
												  NoViableAltException nvae = new NoViableAltException("", 55, 22, input, 6);
												  throw nvae;
											  }
										  }
										  break;
									  // WS straight after 122 means the year was whitespace, 102,
									  // WS, 122, and this WS is the separator. No EOF branch
									  // exists here, so a trailing WS with nothing after it fails
									  // with state 7 at depth 6.
									  case WS:
										  {
											  int LA55_7 = input.LA(6);
											  if ( (LA55_7 == 13 || LA55_7 == 60 || LA55_7 == 74) )
											  {
												  alt55 = 1;
											  }
											  else if ( (LA55_7 == 20 || LA55_7 == 59 || LA55_7 == 61 || LA55_7 == 69) )
											  {
												  alt55 = 2;
											  }
											  else 
											  {
												  NoViableAltException nvae = new NoViableAltException("", 55, 7, input, 6);
												  throw nvae;
											  }
										  }
										  break;
									  // Any other token after 122 is rejected with state 12 at
									  // depth 5.
									  default:
										  {
											  NoViableAltException nvae = new NoViableAltException("", 55, 12, input, 5);
											  throw nvae;
										  }
									  }
								  }
								  break;
							  // A qualifier token right after 102 and WS means the year was only
							  // whitespace and 102, and that WS was the separator; these three
							  // tokens select BC.
							  case 13:
							  case 60:
							  case 74:
								  {
									  alt55 = 1;
								  }
								  break;
							  // These four tokens in the same position select AD.
							  case 20:
							  case 59:
							  case 61:
							  case 69:
								  {
									  alt55 = 2;
								  }
								  break;
							  // Anything else after 102 and WS fails with state 9 at depth 4.
							  default:
								  {
									  NoViableAltException nvae = new NoViableAltException("", 55, 9, input, 4);
									  throw nvae;
								  }
							  }
						  }
						  else if ( (LA55_4 == EOF) )
						  {
							  // Whitespace then 102 at the end of input is a complete bare year.
							  alt55 = 3;
						  }
						  else 
						  {
							  // Token 102 followed by neither WS nor EOF fails with state 4 at
							  // depth 3.
							  NoViableAltException nvae = new NoViableAltException("", 55, 4, input, 3);
							  throw nvae;
						  }
					  }
					  break;
				  default:
					  {
						  // After a leading WS only 93, 18 or 102 can continue a year; anything
						  // else fails with state 3 at depth 2.
						  NoViableAltException nvae = new NoViableAltException("", 55, 3, input, 2);
						  throw nvae;
					  }
				  }
			  }
			  break;
		  // Token 102 as the first token repeats the leading-whitespace case 102 one position
		  // earlier, so each lookahead index here is one lower.
		  case 102:
			  {
				  int LA55_4 = input.LA(2);
				  if ( (LA55_4 == WS) )
				  {
					  int LA55_9 = input.LA(3);
					  switch (LA55_9)
					  {
					  // Example: 102, WS, 122, WS, 60 reaches WS at LA(4) and 60 at LA(5) through
					  // the WS case below, choosing alternative 1 with the year 102, WS, 122.
					  case 122:
						  {
							  int LA55_12 = input.LA(4);
							  switch (LA55_12)
							  {
							  // 102, WS, 122 followed by end of input is a bare year.
							  case EOF:
								  {
									  alt55 = 3;
								  }
								  break;
							  // Tokens 63, 73, 69, 72 and 123 to 130 add one more token to the
							  // year, after which WS and a qualifier, or EOF, must follow at LA(5)
							  // and LA(6).
							  case 63:
								  {
									  int LA55_20 = input.LA(5);
									  if ( (LA55_20 == WS) )
									  {
										  int LA55_7 = input.LA(6);
										  if ( (LA55_7 == 13 || LA55_7 == 60 || LA55_7 == 74) )
										  {
											  alt55 = 1;
										  }
										  else if ( (LA55_7 == 20 || LA55_7 == 59 || LA55_7 == 61 || LA55_7 == 69) )
										  {
											  alt55 = 2;
										  }
										  else 
										  {
											  NoViableAltException nvae = new NoViableAltException("", 55, 7, input, 6);
											  throw nvae;
										  }
									  }
									  else if ( (LA55_20 == EOF) )
									  {
										  alt55 = 3;
									  }
									  else 
									  {
										  NoViableAltException nvae = new NoViableAltException("", 55, 20, input, 5);
										  throw nvae;
									  }
								  }
								  break;
							  case 125:
							  case 127:
							  case 129:
								  {
									  int LA55_13 = input.LA(5);
									  if ( (LA55_13 == WS) )
									  {
										  int LA55_7 = input.LA(6);
										  if ( (LA55_7 == 13 || LA55_7 == 60 || LA55_7 == 74) )
										  {
											  alt55 = 1;
										  }
										  else if ( (LA55_7 == 20 || LA55_7 == 59 || LA55_7 == 61 || LA55_7 == 69) )
										  {
											  alt55 = 2;
										  }
										  else 
										  {
											  NoViableAltException nvae = new NoViableAltException("", 55, 7, input, 6);
											  throw nvae;
										  }
									  }
									  else if ( (LA55_13 == EOF) )
									  {
										  alt55 = 3;
									  }
									  else 
									  {
										  NoViableAltException nvae = new NoViableAltException("", 55, 13, input, 5);
										  throw nvae;
									  }
								  }
								  break;
							  case 128:
								  {
									  int LA55_14 = input.LA(5);
									  if ( (LA55_14 == WS) )
									  {
										  int LA55_7 = input.LA(6);
										  if ( (LA55_7 == 13 || LA55_7 == 60 || LA55_7 == 74) )
										  {
											  alt55 = 1;
										  }
										  else if ( (LA55_7 == 20 || LA55_7 == 59 || LA55_7 == 61 || LA55_7 == 69) )
										  {
											  alt55 = 2;
										  }
										  else 
										  {
											  NoViableAltException nvae = new NoViableAltException("", 55, 7, input, 6);
											  throw nvae;
										  }
									  }
									  else if ( (LA55_14 == EOF) )
									  {
										  alt55 = 3;
									  }
									  else 
									  {
										  NoViableAltException nvae = new NoViableAltException("", 55, 14, input, 5);
										  throw nvae;
									  }
								  }
								  break;
							  case 130:
								  {
									  int LA55_15 = input.LA(5);
									  if ( (LA55_15 == WS) )
									  {
										  int LA55_7 = input.LA(6);
										  if ( (LA55_7 == 13 || LA55_7 == 60 || LA55_7 == 74) )
										  {
											  alt55 = 1;
										  }
										  else if ( (LA55_7 == 20 || LA55_7 == 59 || LA55_7 == 61 || LA55_7 == 69) )
										  {
											  alt55 = 2;
										  }
										  else 
										  {
											  NoViableAltException nvae = new NoViableAltException("", 55, 7, input, 6);
											  throw nvae;
										  }
									  }
									  else if ( (LA55_15 == EOF) )
									  {
										  alt55 = 3;
									  }
									  else 
									  {
										  NoViableAltException nvae = new NoViableAltException("", 55, 15, input, 5);
										  throw nvae;
									  }
								  }
								  break;
							  case 123:
								  {
									  int LA55_16 = input.LA(5);
									  if ( (LA55_16 == WS) )
									  {
										  int LA55_7 = input.LA(6);
										  if ( (LA55_7 == 13 || LA55_7 == 60 || LA55_7 == 74) )
										  {
											  alt55 = 1;
										  }
										  else if ( (LA55_7 == 20 || LA55_7 == 59 || LA55_7 == 61 || LA55_7 == 69) )
										  {
											  alt55 = 2;
										  }
										  else 
										  {
											  NoViableAltException nvae = new NoViableAltException("", 55, 7, input, 6);
											  throw nvae;
										  }
									  }
									  else if ( (LA55_16 == EOF) )
									  {
										  alt55 = 3;
									  }
									  else 
									  {
										  NoViableAltException nvae = new NoViableAltException("", 55, 16, input, 5);
										  throw nvae;
									  }
								  }
								  break;
							  case 124:
								  {
									  int LA55_17 = input.LA(5);
									  if ( (LA55_17 == WS) )
									  {
										  int LA55_7 = input.LA(6);
										  if ( (LA55_7 == 13 || LA55_7 == 60 || LA55_7 == 74) )
										  {
											  alt55 = 1;
										  }
										  else if ( (LA55_7 == 20 || LA55_7 == 59 || LA55_7 == 61 || LA55_7 == 69) )
										  {
											  alt55 = 2;
										  }
										  else 
										  {
											  NoViableAltException nvae = new NoViableAltException("", 55, 7, input, 6);
											  throw nvae;
										  }
									  }
									  else if ( (LA55_17 == EOF) )
									  {
										  alt55 = 3;
									  }
									  else 
									  {
										  NoViableAltException nvae = new NoViableAltException("", 55, 17, input, 5);
										  throw nvae;
									  }
								  }
								  break;
							  case 126:
								  {
									  int LA55_18 = input.LA(5);
									  if ( (LA55_18 == WS) )
									  {
										  int LA55_7 = input.LA(6);
										  if ( (LA55_7 == 13 || LA55_7 == 60 || LA55_7 == 74) )
										  {
											  alt55 = 1;
										  }
										  else if ( (LA55_7 == 20 || LA55_7 == 59 || LA55_7 == 61 || LA55_7 == 69) )
										  {
											  alt55 = 2;
										  }
										  else 
										  {
											  NoViableAltException nvae = new NoViableAltException("", 55, 7, input, 6);
											  throw nvae;
										  }
									  }
									  else if ( (LA55_18 == EOF) )
									  {
										  alt55 = 3;
									  }
									  else 
									  {
										  NoViableAltException nvae = new NoViableAltException("", 55, 18, input, 5);
										  throw nvae;
									  }
								  }
								  break;
							  case 73:
								  {
									  int LA55_19 = input.LA(5);
									  if ( (LA55_19 == WS) )
									  {
										  int LA55_7 = input.LA(6);
										  if ( (LA55_7 == 13 || LA55_7 == 60 || LA55_7 == 74) )
										  {
											  alt55 = 1;
										  }
										  else if ( (LA55_7 == 20 || LA55_7 == 59 || LA55_7 == 61 || LA55_7 == 69) )
										  {
											  alt55 = 2;
										  }
										  else 
										  {
											  NoViableAltException nvae = new NoViableAltException("", 55, 7, input, 6);
											  throw nvae;
										  }
									  }
									  else if ( (LA55_19 == EOF) )
									  {
										  alt55 = 3;
									  }
									  else 
									  {
										  NoViableAltException nvae = new NoViableAltException("", 55, 19, input, 5);
										  throw nvae;
									  }
								  }
								  break;
							  case 69:
								  {
									  int LA55_21 = input.LA(5);
									  if ( (LA55_21 == WS) )
									  {
										  int LA55_7 = input.LA(6);
										  if ( (LA55_7 == 13 || LA55_7 == 60 || LA55_7 == 74) )
										  {
											  alt55 = 1;
										  }
										  else if ( (LA55_7 == 20 || LA55_7 == 59 || LA55_7 == 61 || LA55_7 == 69) )
										  {
											  alt55 = 2;
										  }
										  else 
										  {
											  NoViableAltException nvae = new NoViableAltException("", 55, 7, input, 6);
											  throw nvae;
										  }
									  }
									  else if ( (LA55_21 == EOF) )
									  {
										  alt55 = 3;
									  }
									  else 
									  {
										  NoViableAltException nvae = new NoViableAltException("", 55, 21, input, 5);
										  throw nvae;
									  }
								  }
								  break;
							  case 72:
								  {
									  int LA55_22 = input.LA(5);
									  if ( (LA55_22 == WS) )
									  {
										  int LA55_7 = input.LA(6);
										  if ( (LA55_7 == 13 || LA55_7 == 60 || LA55_7 == 74) )
										  {
											  alt55 = 1;
										  }
										  else if ( (LA55_7 == 20 || LA55_7 == 59 || LA55_7 == 61 || LA55_7 == 69) )
										  {
											  alt55 = 2;
										  }
										  else 
										  {
											  NoViableAltException nvae = new NoViableAltException("", 55, 7, input, 6);
											  throw nvae;
										  }
									  }
									  else if ( (LA55_22 == EOF) )
									  {
										  alt55 = 3;
									  }
									  else 
									  {
										  NoViableAltException nvae = new NoViableAltException("", 55, 22, input, 5);
										  throw nvae;
									  }
								  }
								  break;
							  // As in the leading-whitespace case, WS directly after 122 is taken
							  // as the separator, and only a qualifier token at LA(5) is accepted.
							  case WS:
								  {
									  int LA55_7 = input.LA(5);
									  if ( (LA55_7 == 13 || LA55_7 == 60 || LA55_7 == 74) )
									  {
										  alt55 = 1;
									  }
									  else if ( (LA55_7 == 20 || LA55_7 == 59 || LA55_7 == 61 || LA55_7 == 69) )
									  {
										  alt55 = 2;
									  }
									  else 
									  {
										  NoViableAltException nvae = new NoViableAltException("", 55, 7, input, 5);
										  throw nvae;
									  }
								  }
								  break;
							  // Any other token after 122 fails with state 12, here at depth 4.
							  default:
								  {
									  NoViableAltException nvae = new NoViableAltException("", 55, 12, input, 4);
									  throw nvae;
								  }
							  }
						  }
						  break;
					  // 102, WS, then a BC token means the year is just 102.
					  case 13:
					  case 60:
					  case 74:
						  {
							  alt55 = 1;
						  }
						  break;
					  // 102, WS, then an AD token likewise means the year is just 102.
					  case 20:
					  case 59:
					  case 61:
					  case 69:
						  {
							  alt55 = 2;
						  }
						  break;
					  default:
						  {
							  NoViableAltException nvae = new NoViableAltException("", 55, 9, input, 3);
							  throw nvae;
						  }
					  }
				  }
				  else if ( (LA55_4 == EOF) )
				  {
					  alt55 = 3;
				  }
				  else 
				  {
					  NoViableAltException nvae = new NoViableAltException("", 55, 4, input, 2);
					  throw nvae;
				  }
			  }
			  break;
		  // Token 93 as the first token is a one-token year, checked the same way as tokens 35 and
		  // 17.
		  case 93:
			  {
				  int LA55_5 = input.LA(2);
				  if ( (LA55_5 == WS) )
				  {
					  int LA55_7 = input.LA(3);
					  if ( (LA55_7 == 13 || LA55_7 == 60 || LA55_7 == 74) )
					  {
						  alt55 = 1;
					  }
					  else if ( (LA55_7 == 20 || LA55_7 == 59 || LA55_7 == 61 || LA55_7 == 69) )
					  {
						  alt55 = 2;
					  }
					  else 
					  {
						  NoViableAltException nvae = new NoViableAltException("", 55, 7, input, 3);
						  throw nvae;
					  }
				  }
				  else if ( (LA55_5 == EOF) )
				  {
					  alt55 = 3;
				  }
				  else 
				  {
					  NoViableAltException nvae = new NoViableAltException("", 55, 5, input, 2);
					  throw nvae;
				  }
			  }
			  break;
		  // Token 18 as the first token is also a one-token year with the same WS or EOF check.
		  case 18:
			  {
				  int LA55_6 = input.LA(2);
				  if ( (LA55_6 == WS) )
				  {
					  int LA55_7 = input.LA(3);
					  if ( (LA55_7 == 13 || LA55_7 == 60 || LA55_7 == 74) )
					  {
						  alt55 = 1;
					  }
					  else if ( (LA55_7 == 20 || LA55_7 == 59 || LA55_7 == 61 || LA55_7 == 69) )
					  {
						  alt55 = 2;
					  }
					  else 
					  {
						  NoViableAltException nvae = new NoViableAltException("", 55, 7, input, 3);
						  throw nvae;
					  }
				  }
				  else if ( (LA55_6 == EOF) )
				  {
					  alt55 = 3;
				  }
				  else 
				  {
					  NoViableAltException nvae = new NoViableAltException("", 55, 6, input, 2);
					  throw nvae;
				  }
			  }
			  break;
		  // A first token outside the six listed above cannot start a year here, and fails with
		  // state 0 at depth 1.
		  default:
			  {
				  NoViableAltException nvae = new NoViableAltException("", 55, 0, input, 1);
				  throw nvae;
			  }
		  }
	  }
	  finally {
	  }
	  // Tokens are consumed only from here on. The chosen branch expects exactly the shape the
	  // lookahead already checked, so a mismatch below would point to the lookahead and sub-rules
	  // disagreeing.
	  switch (alt55)
	  {
	  // The BC form: year, separating whitespace, then the qualifier.
	  case 1 :
		  {
				// PushFollow and PopFollow wrap each sub-rule call so that, if it fails, recovery
				// can use the tokens allowed after that call in this rule.
				PushFollow(Follow._special_year_in_special_qualified_year1863);
				// special_year consumes the year tokens the lookahead only peeked at, for example
				// 102, WS, 122 in the trace above.
				DatePeriodPointParseResult special_year103 = special_year();
				PopFollow();
				// The lookahead guaranteed a WS at this position, so this Match consumes the
				// separator between the year and the qualifier.
				Match(input,WS,Follow._WS_in_special_qualified_year1865); 
				PushFollow(Follow._bc_in_special_qualified_year1867);
				// bc consumes the qualifier token, and its result is not used; the era is conveyed
				// only by the enum value passed below.
				bc();
				PopFollow();
				// The parsed year and the BC qualifier are combined into the result. If
				// special_year failed and recovered, its result may be null.
				ret = DateReferenceParserUtility.ConvertToPresentQualifier(special_year103, DateReferenceYearQualifier.BC); 
		  }

		  break;
	  case 2 :
		  {
				// The AD form follows the same sequence as BC, differing only in calling ad and
				// passing the AD qualifier.
				PushFollow(Follow._special_year_in_special_qualified_year1880);
				DatePeriodPointParseResult special_year104 = special_year();
				PopFollow();
				Match(input,WS,Follow._WS_in_special_qualified_year1882); 
				PushFollow(Follow._ad_in_special_qualified_year1884);
				ad();
				PopFollow();
				// The parsed year and the AD qualifier are combined, as in the BC branch.
				ret = DateReferenceParserUtility.ConvertToPresentQualifier(special_year104, DateReferenceYearQualifier.AD); 
		  }

		  break;
	  case 3 :
		  {
				// The bare form consumes only the year, since the lookahead saw EOF right after
				// it.
				PushFollow(Follow._special_year_in_special_qualified_year1897);
				DatePeriodPointParseResult special_year105 = special_year();
				PopFollow();
				// The year result is returned as is, without calling ConvertToPresentQualifier.
				ret = special_year105; 
		  }

		  break;
	  }
  }
 catch (RecognitionException re) 
  {
    // ReportError records the failure, whether it came from the lookahead or from a sub-rule
    // match.
    ReportError(re);
    // Recover skips input tokens to resynchronise, so the caller can continue after a failed year.
    // ret keeps whatever was assigned before the exception, which is null when no branch finished.
    Recover(input, re);
  }
  finally 
  {
  }

  // ret is the converted or bare year on success and null when recognition failed before a branch
  // completed.
  return ret;
}
// $ANTLR end "special_qualified_year"
}
}
