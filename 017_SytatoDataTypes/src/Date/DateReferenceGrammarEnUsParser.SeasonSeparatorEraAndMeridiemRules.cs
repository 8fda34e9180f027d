/*
 * Recognizes the small word-level pieces of an English (US) date reference: season names with an
 * optional southern-hemisphere qualifier, ordinal suffixes, range and uncertainty separators,
 * circa markers, era markers and AM/PM markers. Each rule peeks at upcoming token types with
 * input.LA to choose an alternative before consuming anything, then consumes tokens with Match or
 * Consume. Rules that carry meaning either return a value (season data or a season enum) or write
 * into the top entry of date_stack, so they assume a date scope has already been pushed. Every
 * rule catches RecognitionException, reports it and resynchronizes the input, so a failed parse
 * shows up as a default return value rather than as an exception to the caller.
 */
using Antlr.Runtime;
using IList = System.Collections.IList;
using ArrayList = System.Collections.ArrayList;

using IDictionary = System.Collections.IDictionary;
using Hashtable = System.Collections.Hashtable;


using System.Collections.Generic;
using Antlr.Runtime.Misc;

namespace Sytato.DataTypes.Date 
{
internal partial class DateReferenceGrammarEnUsParser : DateReferenceGrammarParserBase {









    // $ANTLR start "season"
    [GrammarRule("season")]
    private DatePeriodPointSeasonData season()
    {
        // data is assigned only after the last Match of either alternative, so it stays null when
        // the input is not a season phrase; the catch below absorbs the exception and null is
        // returned.
        DatePeriodPointSeasonData data = null;

        // ds always receives basic_season's result before data is built; the initial Winter is
        // never read on a successful path.
        DateReferenceSeason ds = DateReferenceSeason.Winter;

        try 
    	{
    	    // Decision 140 chooses between a bare season (1) and a season with a parenthesized
    	    // hemisphere qualifier (2) by looking up to three tokens ahead without consuming any
    	    // of them.
    	    int alt140 = 2;
    	    switch ( input.LA(1) ) 
    	    {
    	    case WINTER:
    			{
    	        // Both forms need whitespace right after the season word, so a season word at the
    	        // end of the input, or followed directly by another token, fails here with
    	        // NoViableAltException.
    	        if ( (input.LA(2) == WS) )
    	        {
    	            int LA140_5 = input.LA(3);

    	            // A third token in this set selects the bare form; the set includes the era
    	            // tokens AD, BC through BCE and CE and LETTER_A through LETTER_C along with
    	            // other token types. Example: WINTER WS AD selects alternative 1, and only
    	            // WINTER is consumed later.
    	            if ( (LA140_5 == AD || (LA140_5 >= BC && LA140_5 <= BCE) || LA140_5 == CE || (LA140_5 >= 42 && LA140_5 <= 43) || (LA140_5 >= 45 && LA140_5 <= 46) || LA140_5 == 48 || (LA140_5 >= 54 && LA140_5 <= 55) || (LA140_5 >= 57 && LA140_5 <= 59) || LA140_5 == 62 || (LA140_5 >= 65 && LA140_5 <= 67) || (LA140_5 >= LETTER_A && LA140_5 <= LETTER_C) || (LA140_5 >= 103 && LA140_5 <= 104) || LA140_5 == 124 || (LA140_5 >= 126 && LA140_5 <= 129) || LA140_5 == 136 || LA140_5 == 139 || LA140_5 == 148 || (LA140_5 >= 154 && LA140_5 <= 155) || (LA140_5 >= 157 && LA140_5 <= 158) || (LA140_5 >= 161 && LA140_5 <= 162) || (LA140_5 >= 164 && LA140_5 <= 165) || LA140_5 == 175 || (LA140_5 >= 177 && LA140_5 <= 178) || LA140_5 == 180 || (LA140_5 >= 182 && LA140_5 <= 183) || LA140_5 == 187 || LA140_5 == 196 || (LA140_5 >= 199 && LA140_5 <= 200) || LA140_5 == 202) )
    	            {
    	                alt140 = 1;
    	            }
    	            else if ( (LA140_5 == LEFT_PAREN) )
    	            {
    	                // A left parenthesis after the whitespace commits to the hemisphere
    	                // qualifier form.
    	                alt140 = 2;
    	            }
    	            else 
    	            {
    	                // Any other third token fails the whole rule before anything is consumed.
    	                NoViableAltException nvae_d140s5 =
    	                    new NoViableAltException("", 140, 5, input, 3);

    	                throw nvae_d140s5;
    	            }
    	        }
    	        else 
    	        {
    	            // A season word not followed by WS is rejected at lookahead depth 2.
    	            NoViableAltException nvae_d140s1 =
    	                new NoViableAltException("", 140, 1, input, 2);

    	            throw nvae_d140s1;
    	        }
    	    	}
    	        break;
    	    case SPRING:
    	    	{
    	        // Same three-token test as the WINTER branch; the four season branches differ only
    	        // in their first token.
    	        if ( (input.LA(2) == WS) )
    	        {
    	            int LA140_6 = input.LA(3);

    	            if ( (LA140_6 == AD || (LA140_6 >= BC && LA140_6 <= BCE) || LA140_6 == CE || (LA140_6 >= 42 && LA140_6 <= 43) || (LA140_6 >= 45 && LA140_6 <= 46) || LA140_6 == 48 || (LA140_6 >= 54 && LA140_6 <= 55) || (LA140_6 >= 57 && LA140_6 <= 59) || LA140_6 == 62 || (LA140_6 >= 65 && LA140_6 <= 67) || (LA140_6 >= LETTER_A && LA140_6 <= LETTER_C) || (LA140_6 >= 103 && LA140_6 <= 104) || LA140_6 == 124 || (LA140_6 >= 126 && LA140_6 <= 129) || LA140_6 == 136 || LA140_6 == 139 || LA140_6 == 148 || (LA140_6 >= 154 && LA140_6 <= 155) || (LA140_6 >= 157 && LA140_6 <= 158) || (LA140_6 >= 161 && LA140_6 <= 162) || (LA140_6 >= 164 && LA140_6 <= 165) || LA140_6 == 175 || (LA140_6 >= 177 && LA140_6 <= 178) || LA140_6 == 180 || (LA140_6 >= 182 && LA140_6 <= 183) || LA140_6 == 187 || LA140_6 == 196 || (LA140_6 >= 199 && LA140_6 <= 200) || LA140_6 == 202) )
    	            {
    	                alt140 = 1;
    	            }
    	            else if ( (LA140_6 == LEFT_PAREN) )
    	            {
    	                alt140 = 2;
    	            }
    	            else 
    	            {
    	                NoViableAltException nvae_d140s6 =
    	                    new NoViableAltException("", 140, 5, input, 3);

    	                throw nvae_d140s6;
    	            }
    	        }
    	        else 
    	        {
    	            NoViableAltException nvae_d140s2 =
    	                new NoViableAltException("", 140, 2, input, 2);

    	            throw nvae_d140s2;
    	        }
    	    	}
    	        break;
    	    case SUMMER:
    	    	{
    	        if ( (input.LA(2) == WS) )
    	        {
    	            int LA140_7 = input.LA(3);

    	            if ( (LA140_7 == AD || (LA140_7 >= BC && LA140_7 <= BCE) || LA140_7 == CE || (LA140_7 >= 42 && LA140_7 <= 43) || (LA140_7 >= 45 && LA140_7 <= 46) || LA140_7 == 48 || (LA140_7 >= 54 && LA140_7 <= 55) || (LA140_7 >= 57 && LA140_7 <= 59) || LA140_7 == 62 || (LA140_7 >= 65 && LA140_7 <= 67) || (LA140_7 >= LETTER_A && LA140_7 <= LETTER_C) || (LA140_7 >= 103 && LA140_7 <= 104) || LA140_7 == 124 || (LA140_7 >= 126 && LA140_7 <= 129) || LA140_7 == 136 || LA140_7 == 139 || LA140_7 == 148 || (LA140_7 >= 154 && LA140_7 <= 155) || (LA140_7 >= 157 && LA140_7 <= 158) || (LA140_7 >= 161 && LA140_7 <= 162) || (LA140_7 >= 164 && LA140_7 <= 165) || LA140_7 == 175 || (LA140_7 >= 177 && LA140_7 <= 178) || LA140_7 == 180 || (LA140_7 >= 182 && LA140_7 <= 183) || LA140_7 == 187 || LA140_7 == 196 || (LA140_7 >= 199 && LA140_7 <= 200) || LA140_7 == 202) )
    	            {
    	                alt140 = 1;
    	            }
    	            else if ( (LA140_7 == LEFT_PAREN) )
    	            {
    	                alt140 = 2;
    	            }
    	            else 
    	            {
    	                NoViableAltException nvae_d140s7 =
    	                    new NoViableAltException("", 140, 5, input, 3);

    	                throw nvae_d140s7;
    	            }
    	        }
    	        else 
    	        {
    	            NoViableAltException nvae_d140s3 =
    	                new NoViableAltException("", 140, 3, input, 2);

    	            throw nvae_d140s3;
    	        }
    	    	}
    	        break;
    	    // AUTUMN and FALL share one branch here and are both mapped to Fall by basic_season.
    	    case AUTUMN:
    	    case FALL:
    	    	{
    	        if ( (input.LA(2) == WS) )
    	        {
    	            int LA140_8 = input.LA(3);

    	            if ( (LA140_8 == AD || (LA140_8 >= BC && LA140_8 <= BCE) || LA140_8 == CE || (LA140_8 >= 42 && LA140_8 <= 43) || (LA140_8 >= 45 && LA140_8 <= 46) || LA140_8 == 48 || (LA140_8 >= 54 && LA140_8 <= 55) || (LA140_8 >= 57 && LA140_8 <= 59) || LA140_8 == 62 || (LA140_8 >= 65 && LA140_8 <= 67) || (LA140_8 >= LETTER_A && LA140_8 <= LETTER_C) || (LA140_8 >= 103 && LA140_8 <= 104) || LA140_8 == 124 || (LA140_8 >= 126 && LA140_8 <= 129) || LA140_8 == 136 || LA140_8 == 139 || LA140_8 == 148 || (LA140_8 >= 154 && LA140_8 <= 155) || (LA140_8 >= 157 && LA140_8 <= 158) || (LA140_8 >= 161 && LA140_8 <= 162) || (LA140_8 >= 164 && LA140_8 <= 165) || LA140_8 == 175 || (LA140_8 >= 177 && LA140_8 <= 178) || LA140_8 == 180 || (LA140_8 >= 182 && LA140_8 <= 183) || LA140_8 == 187 || LA140_8 == 196 || (LA140_8 >= 199 && LA140_8 <= 200) || LA140_8 == 202) )
    	            {
    	                alt140 = 1;
    	            }
    	            else if ( (LA140_8 == LEFT_PAREN) )
    	            {
    	                alt140 = 2;
    	            }
    	            else 
    	            {
    	                NoViableAltException nvae_d140s8 =
    	                    new NoViableAltException("", 140, 5, input, 3);

    	                throw nvae_d140s8;
    	            }
    	        }
    	        else 
    	        {
    	            NoViableAltException nvae_d140s4 =
    	                new NoViableAltException("", 140, 4, input, 2);

    	            throw nvae_d140s4;
    	        }
    	    	}
    	        break;
    		default:
    	        // A first token that is not a season word fails with nothing consumed.
    	        NoViableAltException nvae_d140s0 =
    	            new NoViableAltException("", 140, 0, input, 1);

    	        throw nvae_d140s0;
    	    }

    	    switch (alt140) 
    	    {
    	        case 1 :
    	            {
    	            	// PushFollow records what may follow basic_season so the recognizer can
    	            	// resynchronize inside it; each PushFollow must be paired with the
    	            	// PopFollow after the call.
    	            	PushFollow(Follow._basic_season_in_season4317);
    	            	// Only the season word is consumed in the bare form; the whitespace and
    	            	// the token after it stay in the stream for the calling rule.
    	            	ds=basic_season();
    	            	PopFollow();

    	            	// The bare form is tagged with the plain Season hint.
    	            	data = new DatePeriodPointSeasonData(ds, DateReferenceHint.Season);
    	            	// Passes 80 and a reference to the score field of the top date_stack
    	            	// entry, so AdjustScore can update that entry's score in place.
    	            	AdjustScore(80, ref date_stack.Peek().score);

    	            }
    	            break;
    	        case 2 :
    	            {
    	            	PushFollow(Follow._basic_season_in_season4330);
    	            	ds=basic_season();
    	            	PopFollow();

    	            	// The whitespace and left parenthesis that decision 140 only looked at are
    	            	// consumed here.
    	            	Match(input,WS,Follow._WS_in_season4332); 

    	            	Match(input,LEFT_PAREN,Follow._LEFT_PAREN_in_season4334); 

    	            	// Decision 139 picks the qualifier wording from the token right after the
    	            	// parenthesis.
    	            	int alt139 = 2;
    	            	int LA139_0 = input.LA(1);

    	            	if ( (LA139_0 == SOUTHERN) )
    	            	{
    	            	    alt139 = 1;
    	            	}
    	            	else if ( (LA139_0 == AUSTRAL) )
    	            	{
    	            	    alt139 = 2;
    	            	}
    	            	else 
    	            	{
    	            	    NoViableAltException nvae_d139s0 =
    	            	        new NoViableAltException("", 139, 0, input, 1);

    	            	    throw nvae_d139s0;
    	            	}
    	            	switch (alt139) 
    	            	{
    	            	    case 1 :
    	            	        {
    	            	        	// Example: SUMMER WS LEFT_PAREN SOUTHERN WS HEMISPHERE
    	            	        	// RIGHT_PAREN yields Summer with the SouthernSeason hint.
    	            	        	Match(input,SOUTHERN,Follow._SOUTHERN_in_season4337); 
    	            	        	Match(input,WS,Follow._WS_in_season4339); 
    	            	        	Match(input,HEMISPHERE,Follow._HEMISPHERE_in_season4341); 

    	            	        }
    	            	        break;
    	            	    case 2 :
    	            	        {
    	            	        	// AUSTRAL on its own is accepted in place of the two-word
    	            	        	// phrase.
    	            	        	Match(input,AUSTRAL,Follow._AUSTRAL_in_season4345); 

    	            	        }
    	            	        break;

    	            	}


    	            	// Both wordings must end with a closing parenthesis and produce the same
    	            	// SouthernSeason hint.
    	            	Match(input,RIGHT_PAREN,Follow._RIGHT_PAREN_in_season4348); 
    	            	data = new DatePeriodPointSeasonData(ds, DateReferenceHint.SouthernSeason);
    	            	AdjustScore(80, ref date_stack.Peek().score);

    	            }
    	            break;

    	    }
    	}
    	catch (RecognitionException re) 
    	{
    		// ReportError and Recover come from the recognizer base; together they report the
    		// problem and move the input forward so the caller can continue.
    		ReportError(re);
    		Recover(input,re);
    	}
    	finally 
    	{
        }
        return data;
    }
    // $ANTLR end "season"


    // $ANTLR start "basic_season"
    [GrammarRule("basic_season")]
    private DateReferenceSeason basic_season()
    {
        // Winter is returned unchanged when no season word is found, so a failed parse cannot be
        // told apart from a real winter by the return value alone.
        DateReferenceSeason season = DateReferenceSeason.Winter;

        try 
    	{
    	    // Decision 141 maps the first token to one of four alternatives using a single token
    	    // of lookahead.
    	    int alt141 = 4;
    	    switch ( input.LA(1) ) 
    	    {
    	    case WINTER:
    	    	{
    	        alt141 = 1;
    	        }
    	        break;
    	    case SPRING:
    			{
    	        alt141 = 2;
    	        }
    	        break;
    	    case SUMMER:
    	    	{
    	        alt141 = 3;
    	        }
    	        break;
    	    case AUTUMN:
    	    case FALL:
    			{
    	        alt141 = 4;
    	        }
    	        break;
    		default:
    	        NoViableAltException nvae_d141s0 =
    	            new NoViableAltException("", 141, 0, input, 1);

    	        throw nvae_d141s0;
    	    }

    	    switch (alt141) 
    	    {
    	        case 1 :
    	            {
    	            	// Match consumes the WINTER token; the follow set passed with it is used
    	            	// only for error recovery.
    	            	Match(input,WINTER,Follow._WINTER_in_basic_season4367); 
    	            	season = DateReferenceSeason.Winter;

    	            }
    	            break;
    	        case 2 :
    	            {
    	            	Match(input,SPRING,Follow._SPRING_in_basic_season4374); 
    	            	season = DateReferenceSeason.Spring;

    	            }
    	            break;
    	        case 3 :
    	            {
    	            	Match(input,SUMMER,Follow._SUMMER_in_basic_season4381); 
    	            	season = DateReferenceSeason.Summer;

    	            }
    	            break;
    	        case 4 :
    	            {
    	            	// AUTUMN and FALL are matched as a token set, so the token is checked
    	            	// again and consumed directly instead of through Match.
    	            	if ( input.LA(1) == AUTUMN || input.LA(1) == FALL ) 
    	            	{
    	            	    input.Consume();
    	            	    // Clearing errorRecovery after a good token lets the recognizer report
    	            	    // later errors again.
    	            	    state.errorRecovery = false;
    	            	}
    	            	else 
    	            	{
    	            	    MismatchedSetException mse = new MismatchedSetException(null,input);
    	            	    throw mse;
    	            	}

    	            	// Example: the tokens AUTUMN and FALL both yield Fall.
    	            	season = DateReferenceSeason.Fall;

    	            }
    	            break;

    	    }
    	}
    	catch (RecognitionException re) 
    	{
    		// After reporting and recovery, the Winter fallback is what the caller receives.
    		ReportError(re);
    		Recover(input,re);
    	}
    	finally 
    	{
        }
        return season;
    }
    // $ANTLR end "basic_season"


    // $ANTLR start "ordinal_suffix"
    [GrammarRule("ordinal_suffix")]
    private void ordinal_suffix()
    {
        try 
    	{
    	    {
    	    	// Accepts exactly one of ND, RD, ST or TH and returns nothing; no check here ties
    	    	// the suffix to the number it follows.
    	    	if ( input.LA(1) == ND || input.LA(1) == RD || input.LA(1) == ST || input.LA(1) == TH ) 
    	    	{
    	    	    input.Consume();
    	    	    state.errorRecovery = false;
    	    	}
    	    	else 
    	    	{
    	    	    // Any other token raises MismatchedSetException, which the catch below reports
    	    	    // before recovering.
    	    	    MismatchedSetException mse = new MismatchedSetException(null,input);
    	    	    throw mse;
    	    	}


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
        return;
    }
    // $ANTLR end "ordinal_suffix"


    // $ANTLR start "range_separator"
    [GrammarRule("range_separator")]
    private void range_separator()
    {
        try 
    	{
    	    // Decision 144 separates a dash form (1) from a worded form (2); a leading WS alone
    	    // cannot decide, so the second token is examined too.
    	    int alt144 = 2;
    	    int LA144_0 = input.LA(1);

    	    if ( (LA144_0 == WS) )
    	    {
    	        int LA144_1 = input.LA(2);

    	        // WS DASH selects the dash form with a space before the dash.
    	        if ( (LA144_1 == DASH) )
    	        {
    	            alt144 = 1;
    	        }
    	        else if ( ((LA144_1 >= 190 && LA144_1 <= 191) || LA144_1 == 204) )
    	        {
    	            alt144 = 2;
    	        }
    	        else 
    	        {
    	            NoViableAltException nvae_d144s1 =
    	                new NoViableAltException("", 144, 1, input, 2);

    	            throw nvae_d144s1;
    	        }
    	    }
    	    else if ( (LA144_0 == DASH) )
    	    {
    	        // A dash with no space before it also selects the dash form.
    	        alt144 = 1;
    	    }
    	    else 
    	    {
    	        NoViableAltException nvae_d144s0 =
    	            new NoViableAltException("", 144, 0, input, 1);

    	        throw nvae_d144s0;
    	    }
    	    switch (alt144) 
    	    {
    	        case 1 :
    	            {
    	            	// Whitespace on each side of the dash is optional, at most one WS token
    	            	// per side: DASH, WS DASH, DASH WS and WS DASH WS all match.
    	            	int alt142 = 2;
    	            	int LA142_0 = input.LA(1);

    	            	if ( (LA142_0 == WS) )
    	            	{
    	            	    alt142 = 1;
    	            	}
    	            	switch (alt142) 
    	            	{
    	            	    case 1 :
    	            	        {
    	            	        	Match(input,WS,Follow._WS_in_range_separator4428); 

    	            	        }
    	            	        break;

    	            	}


    	            	Match(input,DASH,Follow._DASH_in_range_separator4431); 
    	            	int alt143 = 2;
    	            	int LA143_0 = input.LA(1);

    	            	if ( (LA143_0 == WS) )
    	            	{
    	            	    alt143 = 1;
    	            	}
    	            	switch (alt143) 
    	            	{
    	            	    case 1 :
    	            	        {
    	            	        	Match(input,WS,Follow._WS_in_range_separator4433); 

    	            	        }
    	            	        break;

    	            	}


    	            }
    	            break;
    	        case 2 :
    	            {
    	            	// The worded form needs whitespace on both sides: WS, then whatever to()
    	            	// consumes, then WS; missing trailing whitespace fails at the second
    	            	// Match.
    	            	Match(input,WS,Follow._WS_in_range_separator4439); 
    	            	PushFollow(Follow._to_in_range_separator4441);
    	            	to();
    	            	PopFollow();

    	            	Match(input,WS,Follow._WS_in_range_separator4443); 

    	            }
    	            break;

    	    }
    	}
    	catch (RecognitionException re) 
    	{
    		// Recovery leaves the stream past the bad tokens; this rule has no value to return, so
    		// callers see no sign of the failure.
    		ReportError(re);
    		Recover(input,re);
    	}
    	finally 
    	{
        }
        return;
    }
    // $ANTLR end "range_separator"


    // $ANTLR start "uncertainty_separator"
    [GrammarRule("uncertainty_separator")]
    private void uncertainty_separator()
    {
        try 
    	{
    	    // Decision 147 mirrors range_separator, with SLASH taking the place of DASH and OR
    	    // taking the place of to().
    	    int alt147 = 2;
    	    int LA147_0 = input.LA(1);

    	    if ( (LA147_0 == WS) )
    	    {
    	        int LA147_1 = input.LA(2);

    	        // WS SLASH selects the slash form with a space before the slash.
    	        if ( (LA147_1 == SLASH) )
    	        {
    	            alt147 = 1;
    	        }
    	        else if ( (LA147_1 == OR) )
    	        {
    	            // WS OR selects the worded form.
    	            alt147 = 2;
    	        }
    	        else 
    	        {
    	            NoViableAltException nvae_d147s1 =
    	                new NoViableAltException("", 147, 1, input, 2);

    	            throw nvae_d147s1;
    	        }
    	    }
    	    else if ( (LA147_0 == SLASH) )
    	    {
    	        alt147 = 1;
    	    }
    	    else 
    	    {
    	        NoViableAltException nvae_d147s0 =
    	            new NoViableAltException("", 147, 0, input, 1);

    	        throw nvae_d147s0;
    	    }
    	    switch (alt147) 
    	    {
    	        case 1 :
    	            {
    	            	// Whitespace around the slash is optional, one WS per side, so SLASH, WS
    	            	// SLASH, SLASH WS and WS SLASH WS all match.
    	            	int alt145 = 2;
    	            	int LA145_0 = input.LA(1);

    	            	if ( (LA145_0 == WS) )
    	            	{
    	            	    alt145 = 1;
    	            	}
    	            	switch (alt145) 
    	            	{
    	            	    case 1 :
    	            	        {
    	            	        	Match(input,WS,Follow._WS_in_uncertainty_separator4454); 

    	            	        }
    	            	        break;

    	            	}


    	            	Match(input,SLASH,Follow._SLASH_in_uncertainty_separator4457); 
    	            	int alt146 = 2;
    	            	int LA146_0 = input.LA(1);

    	            	if ( (LA146_0 == WS) )
    	            	{
    	            	    alt146 = 1;
    	            	}
    	            	switch (alt146) 
    	            	{
    	            	    case 1 :
    	            	        {
    	            	        	Match(input,WS,Follow._WS_in_uncertainty_separator4459); 

    	            	        }
    	            	        break;

    	            	}


    	            }
    	            break;
    	        case 2 :
    	            {
    	            	// OR needs whitespace on both sides; WS OR followed directly by another
    	            	// token fails at the third Match.
    	            	Match(input,WS,Follow._WS_in_uncertainty_separator4465); 
    	            	Match(input,OR,Follow._OR_in_uncertainty_separator4467); 
    	            	Match(input,WS,Follow._WS_in_uncertainty_separator4469); 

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
        }
        return;
    }
    // $ANTLR end "uncertainty_separator"


    // $ANTLR start "circa"
    [GrammarRule("circa")]
    private void circa()
    {
        try 
    	{
    	    // Three spellings are chosen by the first token alone: the CIRCA word, CA, or
    	    // LETTER_C.
    	    int alt150 = 3;
    	    switch ( input.LA(1) ) 
    	    {
    	    case CIRCA:
    	    	{
    	        alt150 = 1;
    	        }
    	        break;
    	    case CA:
    	    	{
    	        alt150 = 2;
    	        }
    	        break;
    	    case LETTER_C:
    	    	{
    	        alt150 = 3;
    	        }
    	        break;
    		default:
    	        NoViableAltException nvae_d150s0 =
    	            new NoViableAltException("", 150, 0, input, 1);

    	        throw nvae_d150s0;
    	    }

    	    switch (alt150) 
    	    {
    	        case 1 :
    	            {
    	            	Match(input,CIRCA,Follow._CIRCA_in_circa4480); 
    	            	// The full word passes 80 to AdjustScore for the top date_stack entry.
    	            	AdjustScore(80, ref date_stack.Peek().score);

    	            }
    	            break;
    	        case 2 :
    	            {
    	            	Match(input,CA,Follow._CA_in_circa4487); 
    	            	int alt148 = 2;
    	            	int LA148_0 = input.LA(1);

    	            	// The period after CA is optional, so CA and CA PERIOD both match.
    	            	if ( (LA148_0 == PERIOD) )
    	            	{
    	            	    alt148 = 1;
    	            	}
    	            	switch (alt148) 
    	            	{
    	            	    case 1 :
    	            	        {
    	            	        	Match(input,PERIOD,Follow._PERIOD_in_circa4489); 

    	            	        }
    	            	        break;

    	            	}

    	            	// CA passes the same 80 as CIRCA, with or without the period.
    	            	AdjustScore(80, ref date_stack.Peek().score);

    	            }
    	            break;
    	        case 3 :
    	            {
    	            	Match(input,LETTER_C,Follow._LETTER_C_in_circa4497); 
    	            	int alt149 = 2;
    	            	int LA149_0 = input.LA(1);

    	            	// As with CA, the period after the single letter is optional.
    	            	if ( (LA149_0 == PERIOD) )
    	            	{
    	            	    alt149 = 1;
    	            	}
    	            	switch (alt149) 
    	            	{
    	            	    case 1 :
    	            	        {
    	            	        	Match(input,PERIOD,Follow._PERIOD_in_circa4499); 

    	            	        }
    	            	        break;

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
        }
        return;
    }
    // $ANTLR end "circa"


    // $ANTLR start "ad"
    [GrammarRule("ad")]
    private void ad()
    {
        try 
    	{
    	    // Decision 155 picks among four spellings by the first token: AD, LETTER_A, CE or
    	    // LETTER_C.
    	    int alt155 = 4;
    	    switch ( input.LA(1) ) 
    	    {
    	    case AD:
    	    	{
    	        alt155 = 1;
    	        }
    	        break;
    	    case LETTER_A:
    	    	{
    	        alt155 = 2;
    	        }
    	        break;
    	    case CE:
    	    	{
    	        alt155 = 3;
    	        }
    	        break;
    	    case LETTER_C:
    	    	{
    	        alt155 = 4;
    	        }
    	        break;
    		default:
    	        NoViableAltException nvae_d155s0 =
    	            new NoViableAltException("", 155, 0, input, 1);

    	        throw nvae_d155s0;
    	    }

    	    switch (alt155) 
    	    {
    	        case 1 :
    	            {
    	            	Match(input,AD,Follow._AD_in_ad4509); 
    	            	// AD may be followed by at most one period.
    	            	int alt151 = 2;
    	            	int LA151_0 = input.LA(1);

    	            	if ( (LA151_0 == PERIOD) )
    	            	{
    	            	    alt151 = 1;
    	            	}
    	            	switch (alt151) 
    	            	{
    	            	    case 1 :
    	            	        {
    	            	        	Match(input,PERIOD,Follow._PERIOD_in_ad4511); 

    	            	        }
    	            	        break;

    	            	}


    	            }
    	            break;
    	        case 2 :
    	            {
    	            	// The dotted form needs a period after each letter, with at most one WS
    	            	// between the halves: LETTER_A PERIOD LETTER_D PERIOD and LETTER_A PERIOD
    	            	// WS LETTER_D PERIOD both match, while a missing final period fails.
    	            	Match(input,LETTER_A,Follow._LETTER_A_in_ad4516); 
    	            	Match(input,PERIOD,Follow._PERIOD_in_ad4518); 
    	            	int alt152 = 2;
    	            	int LA152_0 = input.LA(1);

    	            	if ( (LA152_0 == WS) )
    	            	{
    	            	    alt152 = 1;
    	            	}
    	            	switch (alt152) 
    	            	{
    	            	    case 1 :
    	            	        {
    	            	        	Match(input,WS,Follow._WS_in_ad4520); 

    	            	        }
    	            	        break;

    	            	}


    	            	Match(input,LETTER_D,Follow._LETTER_D_in_ad4523); 
    	            	Match(input,PERIOD,Follow._PERIOD_in_ad4525); 

    	            }
    	            break;
    	        case 3 :
    	            {
    	            	Match(input,CE,Follow._CE_in_ad4529); 
    	            	// CE, like AD, takes at most one optional period.
    	            	int alt153 = 2;
    	            	int LA153_0 = input.LA(1);

    	            	if ( (LA153_0 == PERIOD) )
    	            	{
    	            	    alt153 = 1;
    	            	}
    	            	switch (alt153) 
    	            	{
    	            	    case 1 :
    	            	        {
    	            	        	Match(input,PERIOD,Follow._PERIOD_in_ad4531); 

    	            	        }
    	            	        break;

    	            	}


    	            }
    	            break;
    	        case 4 :
    	            {
    	            	// The dotted C. E. form is matched letter by letter in the same way as A.
    	            	// D.
    	            	Match(input,LETTER_C,Follow._LETTER_C_in_ad4536); 
    	            	Match(input,PERIOD,Follow._PERIOD_in_ad4538); 
    	            	int alt154 = 2;
    	            	int LA154_0 = input.LA(1);

    	            	if ( (LA154_0 == WS) )
    	            	{
    	            	    alt154 = 1;
    	            	}
    	            	switch (alt154) 
    	            	{
    	            	    case 1 :
    	            	        {
    	            	        	Match(input,WS,Follow._WS_in_ad4540); 

    	            	        }
    	            	        break;

    	            	}


    	            	Match(input,LETTER_E,Follow._LETTER_E_in_ad4543); 
    	            	Match(input,PERIOD,Follow._PERIOD_in_ad4545); 

    	            }
    	            break;

    	    }

    	    // These two lines run only when an alternative finishes without a
    	    // RecognitionException. They mark the year in the top date_stack entry as
    	    // era-qualified and pass 100 to AdjustScore, more than the 80 used for seasons and
    	    // circa.
    	    date_stack.Peek().isYearQualified = true;
    	    AdjustScore(100, ref date_stack.Peek().score);
    	}
    	catch (RecognitionException re) 
    	{
    		// A failure partway through skips both lines above, so a broken dotted form leaves
    		// isYearQualified and the score untouched.
    		ReportError(re);
    		Recover(input,re);
    	}
    	finally 
    	{
        }
        return;
    }
    // $ANTLR end "ad"


    // $ANTLR start "bc"
    [GrammarRule("bc")]
    private void bc()
    {
        try 
    	{
    	    // Decision 160 picks among BC, LETTER_B and BCE using only the first token.
    	    int alt160 = 3;
    	    switch ( input.LA(1) ) 
    	    {
    	    case BC:
    	    	{
    	        alt160 = 1;
    	        }
    	        break;
    	    case LETTER_B:
    	    	{
    	        alt160 = 2;
    	        }
    	        break;
    	    case BCE:
    	    	{
    	        alt160 = 3;
    	        }
    	        break;
    		default:
    	        NoViableAltException nvae_d160s0 =
    	            new NoViableAltException("", 160, 0, input, 1);

    	        throw nvae_d160s0;
    	    }

    	    switch (alt160) 
    	    {
    	        case 1 :
    	            {
    	            	Match(input,BC,Follow._BC_in_bc4557); 
    	            	// BC may be followed by at most one period.
    	            	int alt156 = 2;
    	            	int LA156_0 = input.LA(1);

    	            	if ( (LA156_0 == PERIOD) )
    	            	{
    	            	    alt156 = 1;
    	            	}
    	            	switch (alt156) 
    	            	{
    	            	    case 1 :
    	            	        {
    	            	        	Match(input,PERIOD,Follow._PERIOD_in_bc4559); 

    	            	        }
    	            	        break;

    	            	}


    	            }
    	            break;
    	        case 2 :
    	            {
    	            	// The dotted form is B., then an optional WS, then C., with an optional
    	            	// trailing E. that makes it B. C. E.
    	            	Match(input,LETTER_B,Follow._LETTER_B_in_bc4564); 
    	            	Match(input,PERIOD,Follow._PERIOD_in_bc4566); 
    	            	int alt157 = 2;
    	            	int LA157_0 = input.LA(1);

    	            	if ( (LA157_0 == WS) )
    	            	{
    	            	    alt157 = 1;
    	            	}
    	            	switch (alt157) 
    	            	{
    	            	    case 1 :
    	            	        {
    	            	        	Match(input,WS,Follow._WS_in_bc4568); 

    	            	        }
    	            	        break;

    	            	}


    	            	Match(input,LETTER_C,Follow._LETTER_C_in_bc4571); 
    	            	Match(input,PERIOD,Follow._PERIOD_in_bc4573); 
    	            	int alt158 = 2;
    	            	int LA158_0 = input.LA(1);

    	            	// E is taken only when LETTER_E comes directly after the second period; a
    	            	// WS before it ends the rule after B. C. and leaves the WS and the E for
    	            	// the caller.
    	            	if ( (LA158_0 == LETTER_E) )
    	            	{
    	            	    alt158 = 1;
    	            	}
    	            	switch (alt158) 
    	            	{
    	            	    case 1 :
    	            	        {
    	            	        	Match(input,LETTER_E,Follow._LETTER_E_in_bc4576); 
    	            	        	Match(input,PERIOD,Follow._PERIOD_in_bc4578); 

    	            	        }
    	            	        break;

    	            	}


    	            }
    	            break;
    	        case 3 :
    	            {
    	            	// BCE, like BC, takes at most one optional period.
    	            	Match(input,BCE,Follow._BCE_in_bc4584); 
    	            	int alt159 = 2;
    	            	int LA159_0 = input.LA(1);

    	            	if ( (LA159_0 == PERIOD) )
    	            	{
    	            	    alt159 = 1;
    	            	}
    	            	switch (alt159) 
    	            	{
    	            	    case 1 :
    	            	        {
    	            	        	Match(input,PERIOD,Follow._PERIOD_in_bc4586); 

    	            	        }
    	            	        break;

    	            	}


    	            }
    	            break;

    	    }

    	    // This step is the same as in ad: only the fact that the year carries an era is
    	    // recorded here, not which era, and 100 is passed to AdjustScore.
    	    date_stack.Peek().isYearQualified = true;
    	    AdjustScore(100, ref date_stack.Peek().score);
    	}
    	catch (RecognitionException re) 
    	{
    		ReportError(re);
    		Recover(input,re);
    	}
    	finally 
    	{
        }
        return;
    }
    // $ANTLR end "bc"


    // $ANTLR start "am"
    [GrammarRule("am")]
    private void am()
    {
        try 
    	{
    	    // The AM token or the dotted A. M. form is accepted; unlike the era rules, nothing is
    	    // written to date_stack and no score is changed.
    	    int alt162 = 2;
    	    int LA162_0 = input.LA(1);

    	    if ( (LA162_0 == AM) )
    	    {
    	        alt162 = 1;
    	    }
    	    else if ( (LA162_0 == LETTER_A) )
    	    {
    	        alt162 = 2;
    	    }
    	    else 
    	    {
    	        NoViableAltException nvae_d162s0 =
    	            new NoViableAltException("", 162, 0, input, 1);

    	        throw nvae_d162s0;
    	    }
    	    switch (alt162) 
    	    {
    	        case 1 :
    	            {
    	            	Match(input,AM,Follow._AM_in_am4599); 

    	            }
    	            break;
    	        case 2 :
    	            {
    	            	// Dotted form: LETTER_A PERIOD, then an optional WS, then LETTER_M PERIOD;
    	            	// both periods are required.
    	            	Match(input,LETTER_A,Follow._LETTER_A_in_am4603); 
    	            	Match(input,PERIOD,Follow._PERIOD_in_am4605); 
    	            	int alt161 = 2;
    	            	int LA161_0 = input.LA(1);

    	            	if ( (LA161_0 == WS) )
    	            	{
    	            	    alt161 = 1;
    	            	}
    	            	switch (alt161) 
    	            	{
    	            	    case 1 :
    	            	        {
    	            	        	Match(input,WS,Follow._WS_in_am4607); 

    	            	        }
    	            	        break;

    	            	}


    	            	Match(input,LETTER_M,Follow._LETTER_M_in_am4610); 
    	            	Match(input,PERIOD,Follow._PERIOD_in_am4612); 

    	            }
    	            break;

    	    }
    	}
    	catch (RecognitionException re) 
    	{
    		// On failure the caller gets no signal apart from the reported error, since the rule
    		// returns nothing.
    		ReportError(re);
    		Recover(input,re);
    	}
    	finally 
    	{
        }
        return;
    }
    // $ANTLR end "am"


    // $ANTLR start "pm"
    [GrammarRule("pm")]
    private void pm()
    {
        try 
    	{
    	    // Same shape as am, using PM and LETTER_P; a caller learns which meridiem matched only
    	    // from which of the two rules it called.
    	    int alt164 = 2;
    	    int LA164_0 = input.LA(1);

    	    if ( (LA164_0 == PM) )
    	    {
    	        alt164 = 1;
    	    }
    	    else if ( (LA164_0 == LETTER_P) )
    	    {
    	        alt164 = 2;
    	    }
    	    else 
    	    {
    	        NoViableAltException nvae_d164s0 =
    	            new NoViableAltException("", 164, 0, input, 1);

    	        throw nvae_d164s0;
    	    }
    	    switch (alt164) 
    	    {
    	        case 1 :
    	            {
    	            	Match(input,PM,Follow._PM_in_pm4619); 

    	            }
    	            break;
    	        case 2 :
    	            {
    	            	// Dotted form: LETTER_P PERIOD, then an optional WS, then LETTER_M PERIOD;
    	            	// both periods are required.
    	            	Match(input,LETTER_P,Follow._LETTER_P_in_pm4623); 
    	            	Match(input,PERIOD,Follow._PERIOD_in_pm4625); 
    	            	int alt163 = 2;
    	            	int LA163_0 = input.LA(1);

    	            	if ( (LA163_0 == WS) )
    	            	{
    	            	    alt163 = 1;
    	            	}
    	            	switch (alt163) 
    	            	{
    	            	    case 1 :
    	            	        {
    	            	        	Match(input,WS,Follow._WS_in_pm4627); 

    	            	        }
    	            	        break;

    	            	}


    	            	Match(input,LETTER_M,Follow._LETTER_M_in_pm4630); 
    	            	Match(input,PERIOD,Follow._PERIOD_in_pm4632); 

    	            }
    	            break;

    	    }
    	}
    	catch (RecognitionException re) 
    	{
    		// As in am, the error is reported and the input resynchronized without any value or
    		// flag being set.
    		ReportError(re);
    		Recover(input,re);
    	}
    	finally 
    	{
        }
        return;
    }
    // $ANTLR end "pm"

}
}
