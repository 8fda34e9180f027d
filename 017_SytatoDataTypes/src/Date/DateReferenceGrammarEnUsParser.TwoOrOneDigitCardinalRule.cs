/*
 * Parses a one- or two-digit cardinal number into an int by looking at the next token's type and
 * calling one of two sub-rules, whose value it returns. Syntax errors are reported and recovered
 * from here instead of reaching the caller.
 */
#pragma warning disable
using System.CodeDom.Compiler;
using System.Xml.Serialization;

using Antlr.Runtime;
namespace Sytato.DataTypes.Date
{
	internal partial class DateReferenceGrammarEnUsParser : DateReferenceGrammarParserBase
	{
		// $ANTLR start two_or_one_digit_cardinal
		[GrammarRule("two_or_one_digit_cardinal")]
		private int two_or_one_digit_cardinal()
		{
			// Stays 0 when the first token fits neither alternative, because that exception is
			// caught below.
			int result = 0;


			try
			{
				{
					int alt130 = 2;
					try
					{
						// One token of lookahead is enough, since each listed token type leads to
						// exactly one alternative.
						int LA130_0 = input.LA(1);
						
						switch ( LA130_0 )
						{
						case 40:
						case 60:
						case 63:
						case 122:
						case 138:
						case 152:
						case 159:
						case 186:
						case 201:
							{
							alt130 = 1;
							}
							break;
						case 41:
						case 46:
						case 47:
						case 53:
						case 58:
						case 62:
						case 64:
						case 123:
						case 127:
						case 153:
						case 158:
						case 160:
						case 165:
						case 173:
						case 179:
						case 183:
						case 197:
						case 200:
							{
							alt130 = 2;
							}
							break;
							default:
							      NoViableAltException nvae_d130s0 =
							          new NoViableAltException("", 130, 0, input, 1);

							      throw nvae_d130s0;
						}
					
					}
					finally 
					{
					}
					switch (alt130) 
					{
					    case 1 :
					        {
					        	// The follow set is pushed for the sub-rule's error recovery and
					        	// popped once it returns.
					        	PushFollow(Follow._one_digit_cardinal_in_two_or_one_digit_cardinal3590);
					        	int one_digit_cardinal361 = one_digit_cardinal();
					        	PopFollow();

					        	result = one_digit_cardinal361;
					        }
					        break;
					    case 2 :
					        {
					        	PushFollow(Follow._two_digit_cardinal_in_two_or_one_digit_cardinal3601);
					        	int two_digit_cardinal362 = two_digit_cardinal();
					        	PopFollow();

					        	result = two_digit_cardinal362;
					        }
					        break;
					}
				}
			}
			  catch (RecognitionException re)
			  {
						ReportError(re);
						// Recovery skips tokens so parsing can resume, and the method still
						// returns the current result.
						Recover(input,re);
				}

			finally
			{
			}
			return result;
		}
		// $ANTLR end two_or_one_digit_cardinal
	}

}
