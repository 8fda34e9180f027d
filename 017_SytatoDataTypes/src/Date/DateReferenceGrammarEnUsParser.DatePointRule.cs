#pragma warning disable 168, 219
#pragma warning disable 162

namespace  Sytato.DataTypes.Date 
{
	using System;
	using System.Collections.Generic;

using Antlr.Runtime;using IList 		= System.Collections.IList;
using ArrayList 	= System.Collections.ArrayList;
using Stack 		= Antlr.Runtime.Collections.StackList;

using IDictionary	= System.Collections.IDictionary;
using Hashtable 	= System.Collections.Hashtable;


[System.CodeDom.Compiler.GeneratedCode("ANTLR", "3.5.0.1")]
[System.CLSCompliant(false)]
internal partial class DateReferenceGrammarEnUsParser : DateReferenceGrammarParserBase
{
    #region Grammar Rules

    // $ANTLR start "date_point"
    // Date\\DateReferenceGrammarEnUs.g:90:1: date_point returns [DatePeriodPointParseResult dateInfo] : ( ( modifier_prefix )=>modifier= modifier_prefix )? basic_date_point ;
    [GrammarRule("date_point")]
    private DatePeriodPointParseResult date_point()
    {
        DatePeriodPointParseResult dateInfo = null;

        DateReferenceModifier modifier = DateReferenceModifier.None;
    
        try 
    	{
            // Date\\DateReferenceGrammarEnUs.g:92:5: ( ( ( modifier_prefix )=>modifier= modifier_prefix )? basic_date_point )
            // Date\\DateReferenceGrammarEnUs.g:92:9: ( ( modifier_prefix )=>modifier= modifier_prefix )? basic_date_point
            {
            	// Date\\DateReferenceGrammarEnUs.g:92:9: ( ( modifier_prefix )=>modifier= modifier_prefix )?
            	int alt2 = 2;
            	try { DebugEnterSubRule(2);
            	try { DebugEnterDecision(2, decisionCanBacktrack[2]);
            	int LA2_0 = input.LA(1);

            	switch (LA2_0)
            	{
            	    case 177:
            	        {
            	        if (input.LA(2) == 210)
            	        {
            	            int LA2_3 = input.LA(3);

            	            if ( (LA2_3 == 21 || LA2_3 == 31 || LA2_3 == 39 || LA2_3 == 49 || (LA2_3 >= 83 && LA2_3 <= 84) || (LA2_3 >= 108 && LA2_3 <= 109)) )
            	            {
            	                alt2 = 1;
            	            }
            	        }
            	        }
            	        break;
            	    case 4:
            	    case 6:
            	    case 10:
            	    case 13:
            	    case 14:
            	    case 21:
            	    case 23:
            	    case 30:
            	    case 31:
            	    case 39:
            	    case 49:
            	    case 83:
            	    case 84:
            	    case 108:
            	    case 109:
            	    case 121:
            	    case 192:
            	    case 193:
            	    case 205:
            	        {
            	        alt2 = 1;
            	        }
            	        break;
            	    case 90:
            	        {
            	        int LA2_2 = input.LA(2);

            	        if (LA2_2 == 141)
            	        {
            	            if (input.LA(3) == 210)
            	            {
            	                int LA2_4 = input.LA(4);

            	                if ( (LA2_4 == 5 || (LA2_4 >= 11 && LA2_4 <= 12) || (LA2_4 >= 15 && LA2_4 <= 16) || (LA2_4 >= 18 && LA2_4 <= 20) || LA2_4 == 25 || LA2_4 == 35 || LA2_4 == 37 || (LA2_4 >= 42 && LA2_4 <= 43) || (LA2_4 >= 45 && LA2_4 <= 46) || LA2_4 == 48 || (LA2_4 >= 50 && LA2_4 <= 52) || (LA2_4 >= 54 && LA2_4 <= 55) || (LA2_4 >= 57 && LA2_4 <= 59) || LA2_4 == 62 || (LA2_4 >= 65 && LA2_4 <= 69) || (LA2_4 >= 76 && LA2_4 <= 82) || LA2_4 == 85 || (LA2_4 >= 88 && LA2_4 <= 90) || (LA2_4 >= 103 && LA2_4 <= 107) || LA2_4 == 110 || (LA2_4 >= 118 && LA2_4 <= 119) || LA2_4 == 124 || (LA2_4 >= 126 && LA2_4 <= 129) || (LA2_4 >= 132 && LA2_4 <= 135) || LA2_4 == 139 || (LA2_4 >= 146 && LA2_4 <= 151) || (LA2_4 >= 154 && LA2_4 <= 155) || (LA2_4 >= 157 && LA2_4 <= 158) || (LA2_4 >= 161 && LA2_4 <= 162) || (LA2_4 >= 164 && LA2_4 <= 165) || LA2_4 == 168 || (LA2_4 >= 170 && LA2_4 <= 172) || LA2_4 == 175 || (LA2_4 >= 177 && LA2_4 <= 178) || LA2_4 == 180 || (LA2_4 >= 182 && LA2_4 <= 183) || (LA2_4 >= 187 && LA2_4 <= 189) || (LA2_4 >= 194 && LA2_4 <= 196) || (LA2_4 >= 199 && LA2_4 <= 200) || LA2_4 == 202 || (LA2_4 >= 206 && LA2_4 <= 207) || LA2_4 == 209 || (LA2_4 >= 211 && LA2_4 <= 212)) )
            	                {
            	                    alt2 = 1;
            	                }
            	            }
            	        }
            	        else if (LA2_2 == 210)
            	        {
            	            alt2 = 1;
            	        }
            	        }
            	        break;
            	}

            	} finally { DebugExitDecision(2); }
            	switch (alt2) 
            	{
            	    case 1 :
            	        DebugEnterAlt(1);
            	        // Date\\DateReferenceGrammarEnUs.g:92:40: ( modifier_prefix )=>modifier= modifier_prefix
            	        {
            	        	DebugLocation(92, 67);
            	        	PushFollow(DateReferenceGrammarEnUsParser.Follow._modifier_prefix_in_date_point755);
            	        	modifier = modifier_prefix();
            	        	PopFollow();

            	        }
            	        break;

            	}
            	} finally { DebugExitSubRule(2); }


            	DebugLocation(94, 9);
            	PushFollow(DateReferenceGrammarEnUsParser.Follow._basic_date_point_in_date_point762);
            	DatePeriodPointParseResult basicDateInfo = basic_date_point();
            	PopFollow();


            	dateInfo = DateReferenceParserUtility.ConvertToModifier(basicDateInfo, modifier);

            }

        }
        
        catch (RecognitionException re)
    	{
    		ReportError(re);
    		Recover(input,re);
    	}

        finally 
    	{
        }
        return dateInfo;
    }

    #endregion Grammar Rules
}
}
