#pragma warning disable 168, 219
#pragma warning disable 162

using System;

using Antlr.Runtime;
using Antlr.Runtime.Misc;
using IList 		= System.Collections.IList;
using ArrayList 	= System.Collections.ArrayList;

using IDictionary	= System.Collections.IDictionary;
using Hashtable 	= System.Collections.Hashtable;

namespace Sytato.DataTypes.Date
{
/** Implement a parser for English date reference strings.
 */
[System.CodeDom.Compiler.GeneratedCodeAttribute("ANTLR", "3.5.0.1")]
[System.CLSCompliant(false)]
 internal partial class DateReferenceGrammarEnUsParser : DateReferenceGrammarParserBase {
    private DFA1 dfa1;
	private DFA23 dfa23;
	private DFA57 dfa57;
	private DFA101 dfa101;
	private DFA111 dfa111;
	private DFA114 dfa114;
	private DFA118 dfa118;
	private DFA124 dfa124;
	private DFA126 dfa126;
	
	
	internal static readonly string[] tokenNames;
	 
	
    public DateReferenceGrammarEnUsParser(ITokenStream input)
    	: this(input, new RecognizerSharedState()) {
    }

    public DateReferenceGrammarEnUsParser(ITokenStream input, RecognizerSharedState state)
    	: base(input, state) {
    }
    
		
	public override string[] TokenNames {
		get { return DateReferenceGrammarEnUsParser.tokenNames; }
	}
	
    protected readonly ListStack<date_scope> date_stack = new ListStack<date_scope>();
    

    public override DateReferenceParseResult ParseDate(DateReference context)
    {
        DateReferenceParseResult result = date(context);
        if (IsFailure) 
        {
            return null;    
        }
        return result;
    }

    // date[DateReference contextParameter] returns [DateReferenceParseResult result] : ( date_point | special_date_point | date_range | ordinal );
    [GrammarRule("date")]
    private DateReferenceParseResult date(DateReference contextParameter)
    {
		date_stack.Push(new date_scope(this));

        DateReferenceParseResult result = null;    

        date_stack.Peek().context = contextParameter; 
        
        try 
    	{
            int alt1 = 4;
            
            try 
            {
                alt1 = dfa1.Predict(input);
            }
            catch (NoViableAltException nvae) 
            {
            
            	throw;
            
            }
            finally 
            {
            }

            switch (alt1) 
            {
                case 1 :
                    // date_point
                    {
                    	PushFollow(Follow._date_point_in_date117);
                    	DatePeriodPointParseResult date_point1 = date_point();
                    	PopFollow();

                    	{
                    		result = DateReferenceParserUtility.GetParseResultFromPoint(date_point1, date_stack.Peek().context, date_stack.Peek().score ?? 80, date_stack.Peek().failDetect);
                    	}


                    }
                    break;
                case 2 :
                    // special_date_point
                    {
                    	PushFollow(Follow._special_date_point_in_date130);
                    	DatePeriodPointParseResult special_date_point2 = special_date_point();
                    	PopFollow();

                    	{
                    		result = DateReferenceParserUtility.GetParseResultFromPoint(special_date_point2, date_stack.Peek().context, date_stack.Peek().score ?? 80, date_stack.Peek().failDetect);
                    	}


                    }
                    break;
                case 3 :
                    // date_range
                    {
                    	PushFollow(Follow._date_range_in_date143);
                    	DatePeriodRange date_range3 = date_range();
                    	PopFollow();

                    	{
                    		result = DateReferenceParserUtility.GetParseResultFromRange(date_range3, date_stack.Peek().context, date_stack.Peek().score ?? 80, date_stack.Peek().failDetect);
                    	}


                    }
                    break;
                case 4 :
                    // ordinal
                    {
                    	PushFollow(Follow._ordinal_in_date156);
                    	long ordinal4 = ordinal();
                    	PopFollow();

                    	{
                    		result = DateReferenceParserUtility.GetParseResultForOrdinalWithContext(ordinal4, date_stack.Peek().context, 60);
                    	}


                    }
                    break;

            }
        
        }
        
        catch (RecognitionException re) 
        {
            ReportError(re);
            Recover(input,re);
        }
        
        finally 
        {
            date_stack.Pop();
        }
        return result;
    }
}
}
