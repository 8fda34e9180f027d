/*
 * Parses a year expression in the German date grammar, which can be a year followed by a BC or AD
 * marker (bare or in parentheses), a separated number or a plain number with an adjacent marker.
 * The parser chooses one of ten alternatives by lookahead and returns a
 * DatePeriodPointParseResult. The caller's forceCardinalYear flag reaches only the year-based
 * alternatives. On a recognition error the method reports it, resynchronises the token stream and
 * returns null.
 */
#pragma warning disable 168, 219
#pragma warning disable 162

#pragma warning disable 219
#pragma warning disable 168

#pragma warning restore 168, 219
#pragma warning restore 162

namespace Sytato.DataTypes.Date
{
using Antlr.Runtime;


using System.Collections.Generic;
using Antlr.Runtime.Tree;
using Stack = System.Collections.Generic.Stack<object>;
using List = System.Collections.IList;
using ArrayList = System.Collections.Generic.List<object>;



internal partial class DateReferenceGrammarDeDeParser : DateReferenceGrammarParserBase
{
    // $ANTLR start "qualified_year"
    // DateReferenceGrammarDeDe.g:942:1: qualified_year returns [DatePeriodPointParseResult result] : ( year WS bc | year WS ad | year | year WS LEFT_PAREN bc RIGHT_PAREN | year WS LEFT_PAREN ad RIGHT_PAREN | separated_number WS bc | separated_number WS ad | separated_number | number bc | number ad );
    [GrammarRule("qualified_year")]
    private DatePeriodPointParseResult qualified_year(bool forceCardinalYear)
    {
        // Stays null until the chosen alternative finishes, so any recognition error raised before
        // that point makes the method return null.
        DatePeriodPointParseResult result = null;

        // The y, s and n locals each belong to exactly one alternative; in a given call only one
        // of them receives a value.
        DatePeriodPointParseResult y1 = default(DatePeriodPointParseResult);
        DatePeriodPointParseResult y2 = default(DatePeriodPointParseResult);
        DatePeriodPointParseResult y3 = default(DatePeriodPointParseResult);
        DatePeriodPointParseResult y4 = default(DatePeriodPointParseResult);
        DatePeriodPointParseResult y5 = default(DatePeriodPointParseResult);
        long s1 = default(long);
        long s2 = default(long);
        long s3 = default(long);
        long n1 = default(long);
        long n2 = default(long);

        // Any RecognitionException from prediction, Match or a subrule call is handled by the
        // outer catch. Such an exception skips the assignment to result.
        try
        {
        // DateReferenceGrammarDeDe.g:943:2: ( year WS bc | year WS ad | year | year WS LEFT_PAREN bc RIGHT_PAREN | year WS LEFT_PAREN ad RIGHT_PAREN | separated_number WS bc | separated_number WS ad | separated_number | number bc | number ad )
        int alt41 = 10;
        try
        {
            // dfa41 looks ahead to choose an alternative before any token is consumed.
            // Alternatives 1 to 5 all begin with year, and only this lookahead tells apart a bare
            // year from one followed by WS and a marker.
            alt41 = dfa41.Predict(input);
        }
        catch (NoViableAltException)
        {
            // NoViableAltException derives from RecognitionException, so rethrowing it passes it
            // to the outer catch, where it is reported and recovered like any other mismatch.
            throw;
        }

        // Alternatives 1 to 5 build on a year result. Alternatives 6 to 8 take a separated_number,
        // and 9 and 10 take a number without whitespace before the marker.
        switch (alt41) 
        {
        	case 1 :
        	    // DateReferenceGrammarDeDe.g:946:2: y1= year WS bc
        	    {
        	    	// Each PushFollow is paired with a PopFollow after the subrule returns. The
        	    	// stack of follow sets stays balanced, and Recover depends on it when a later
        	    	// token fails to match.
        	    	PushFollow(Follow._year_in_qualified_year1448);
        	    	y1 = year(forceCardinalYear);
        	    	PopFollow();
        	    	Match(input,WS,Follow._WS_in_qualified_year1451);
        	    	PushFollow(Follow._bc_in_qualified_year1453);
        	    	bc();
        	    	PopFollow();
        	    	// The marker itself carries no value. Only the alternative that was taken
        	    	// decides whether BC or AD is passed along with the parsed year.
        	    	result = DateReferenceParserUtility.ConvertToPresentQualifier(y1, DateReferenceYearQualifier.BC);
        	    }
        	    break;
        	case 2 :
        	    // DateReferenceGrammarDeDe.g:949:4: y2= year WS ad
        	    {
        	    	PushFollow(Follow._year_in_qualified_year1466);
        	    	y2 = year(forceCardinalYear);
        	    	PopFollow();
        	    	Match(input,WS,Follow._WS_in_qualified_year1469);
        	    	PushFollow(Follow._ad_in_qualified_year1471);
        	    	ad();
        	    	PopFollow();
        	    	result = DateReferenceParserUtility.ConvertToPresentQualifier(y2, DateReferenceYearQualifier.AD);
        	    }
        	    break;
        	case 3 :
        	    // DateReferenceGrammarDeDe.g:952:4: y3= year
        	    {
        	    	PushFollow(Follow._year_in_qualified_year1484);
        	    	y3 = year(forceCardinalYear);
        	    	PopFollow();
        	    	// A bare year is returned as parsed, without any qualifier conversion.
        	    	result = y3;
        	    }
        	    break;
        	case 4 :
        	    // DateReferenceGrammarDeDe.g:954:5: y4= year WS LEFT_PAREN bc RIGHT_PAREN
        	    {
        	    	PushFollow(Follow._year_in_qualified_year1498);
        	    	y4 = year(forceCardinalYear);
        	    	PopFollow();
        	    	Match(input,WS,Follow._WS_in_qualified_year1501);
        	    	// In the parenthesised forms WS must come before LEFT_PAREN, while inside the
        	    	// parentheses the marker is matched with no whitespace around it.
        	    	Match(input,LEFT_PAREN,Follow._LEFT_PAREN_in_qualified_year1503);
        	    	PushFollow(Follow._bc_in_qualified_year1505);
        	    	bc();
        	    	PopFollow();
        	    	Match(input,RIGHT_PAREN,Follow._RIGHT_PAREN_in_qualified_year1507);
        	    	result = DateReferenceParserUtility.ConvertToPresentQualifier(y4, DateReferenceYearQualifier.BC);
        	    }
        	    break;
        	case 5 :
        	    // DateReferenceGrammarDeDe.g:959:5: y5= year WS LEFT_PAREN ad RIGHT_PAREN
        	    {
        	    	PushFollow(Follow._year_in_qualified_year1520);
        	    	y5 = year(forceCardinalYear);
        	    	PopFollow();
        	    	Match(input,WS,Follow._WS_in_qualified_year1523);
        	    	Match(input,LEFT_PAREN,Follow._LEFT_PAREN_in_qualified_year1525);
        	    	PushFollow(Follow._ad_in_qualified_year1527);
        	    	ad();
        	    	PopFollow();
        	    	Match(input,RIGHT_PAREN,Follow._RIGHT_PAREN_in_qualified_year1529);
        	    	result = DateReferenceParserUtility.ConvertToPresentQualifier(y5, DateReferenceYearQualifier.AD);
        	    }
        	    break;
        	case 6 :
        	    // DateReferenceGrammarDeDe.g:964:5: s1= separated_number WS bc
        	    {
        	    	PushFollow(Follow._separated_number_in_qualified_year1544);
        	    	// separated_number is called without forceCardinalYear, so the flag has no
        	    	// effect on alternatives 6 to 10.
        	    	s1 = separated_number();
        	    	PopFollow();
        	    	Match(input,WS,Follow._WS_in_qualified_year1546);
        	    	PushFollow(Follow._bc_in_qualified_year1548);
        	    	bc();
        	    	PopFollow();
        	    	// Both numeric paths convert a long into a single-year period through
        	    	// TryCreateSingleYearPeriod, with the marker's qualifier.
        	    	result = DateReferenceParserUtility.TryCreateSingleYearPeriod(s1, DateReferenceYearQualifier.BC);
        	    }
        	    break;
        	case 7 :
        	    // DateReferenceGrammarDeDe.g:968:7: s2= separated_number WS ad
        	    {
        	    	PushFollow(Follow._separated_number_in_qualified_year1561);
        	    	s2 = separated_number();
        	    	PopFollow();
        	    	Match(input,WS,Follow._WS_in_qualified_year1563);
        	    	PushFollow(Follow._ad_in_qualified_year1565);
        	    	ad();
        	    	PopFollow();
        	    	result = DateReferenceParserUtility.TryCreateSingleYearPeriod(s2, DateReferenceYearQualifier.AD);
        	    }
        	    break;
        	case 8 :
        	    // DateReferenceGrammarDeDe.g:973:5: s3= separated_number
        	    {
        	    	PushFollow(Follow._separated_number_in_qualified_year1578);
        	    	s3 = separated_number();
        	    	PopFollow();
        	    	// With no marker present, the overload without a qualifier argument is used.
        	    	result = DateReferenceParserUtility.TryCreateSingleYearPeriod(s3);
        	    }
        	    break;
        	case 9 :
        	    // DateReferenceGrammarDeDe.g:976:5: n1= number bc
        	    {
        	    	PushFollow(Follow._number_in_qualified_year1591);
        	    	// No WS is matched between number and bc, so the marker must be the very next
        	    	// token after the number.
        	    	n1 = number();
        	    	PopFollow();
        	    	PushFollow(Follow._bc_in_qualified_year1593);
        	    	bc();
        	    	PopFollow();
        	    	result = DateReferenceParserUtility.TryCreateSingleYearPeriod(n1, DateReferenceYearQualifier.BC);
        	    }
        	    break;
        	case 10 :
        	    // DateReferenceGrammarDeDe.g:980:5: n2= number ad
        	    {
        	    	PushFollow(Follow._number_in_qualified_year1606);
        	    	n2 = number();
        	    	PopFollow();
        	    	PushFollow(Follow._ad_in_qualified_year1608);
        	    	ad();
        	    	PopFollow();
        	    	result = DateReferenceParserUtility.TryCreateSingleYearPeriod(n2, DateReferenceYearQualifier.AD);
        	    }
        	    break;

        }
        }
        catch (RecognitionException re)
        {
            // ReportError records the problem, and Recover then consumes input so that parsing can
            // continue after this rule.
            ReportError(re);
            Recover(input, re);
        }
        finally
        {
        }
        // Returns the converted period point, or null if a recognition error interrupted the
        // chosen alternative.
        return result;
    }
    // $ANTLR end "qualified_year"
}
}
