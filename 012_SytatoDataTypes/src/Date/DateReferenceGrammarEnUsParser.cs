namespace  Sytato.DataTypes.Date 
{
using System;
using Antlr.Runtime;
using IList 		= System.Collections.IList;
using ArrayList 	= System.Collections.ArrayList;

using IDictionary	= System.Collections.IDictionary;
using Hashtable 	= System.Collections.Hashtable;




using System.Diagnostics.CodeAnalysis;

[System.CodeDom.Compiler.GeneratedCode("ANTLR", "3.5.0.1")]
[global::System.CLSCompliant(false)]
internal partial class DateReferenceGrammarEnUsParser : DateReferenceGrammarParserBase
{
    public const int EOF=-1;
    public const int ABOUT=4;
    public const int AD=5;
    public const int AFTER=6;
    public const int AM=7;
    public const int AND=8;
    public const int APOSTROPHE=9;
    public const int APPROXIMATELY=10;
    public const int APR=11;
    public const int APRIL=12;
    public const int AROUND=13;
    public const int AT=14;
    public const int AUG=15;
    public const int AUGUST=16;
    public const int AUSTRAL=17;
    public const int AUTUMN=18;
    public const int BC=19;
    public const int BCE=20;
    public const int BEGINNING=21;
    public const int BETWEEN=22;
    public const int CA=23;
    public const int CATCH_ALL=24;
    public const int CE=25;
    public const int CENT=26;
    public const int CENTS=27;
    public const int CENTURIES=28;
    public const int CENTURY=29;
    public const int CIRCA=30;
    public const int CLOSE=31;
    public const int COLON=32;
    public const int COMMA=33;
    public const int DASH=34;
    public const int DEC=35;
    public const int DECADE=36;
    public const int DECEMBER=37;
    public const int DIGIT=38;
    public const int EARLY=39;
    public const int EIGHT=40;
    public const int EIGHTEEN=41;
    public const int EIGHTEENTH=42;
    public const int EIGHTH=43;
    public const int EIGHTIES=44;
    public const int EIGHTIETH=45;
    public const int EIGHTY=46;
    public const int ELEVEN=47;
    public const int ELEVENTH=48;
    public const int END=49;
    public const int FALL=50;
    public const int FEB=51;
    public const int FEBRUARY=52;
    public const int FIFTEEN=53;
    public const int FIFTEENTH=54;
    public const int FIFTH=55;
    public const int FIFTIES=56;
    public const int FIFTIETH=57;
    public const int FIFTY=58;
    public const int FIRST=59;
    public const int FIVE=60;
    public const int FORTIES=61;
    public const int FORTY=62;
    public const int FOUR=63;
    public const int FOURTEEN=64;
    public const int FOURTEENTH=65;
    public const int FOURTH=66;
    public const int FOURTIETH=67;
    public const int FRI=68;
    public const int FRIDAY=69;
    public const int FROM=70;
    public const int HALF=71;
    public const int HEMISPHERE=72;
    public const int HUNDRED=73;
    public const int HUNDREDS=74;
    public const int IN=75;
    public const int JAN=76;
    public const int JANUARY=77;
    public const int JUL=78;
    public const int JULY=79;
    public const int JUN=80;
    public const int JUNE=81;
    public const int LAST=82;
    public const int LATE=83;
    public const int LATER=84;
    public const int LATTER=85;
    public const int LEAST=86;
    public const int LEFT_PAREN=87;
    public const int LETTER_A=88;
    public const int LETTER_B=89;
    public const int LETTER_C=90;
    public const int LETTER_D=91;
    public const int LETTER_E=92;
    public const int LETTER_F=93;
    public const int LETTER_H=94;
    public const int LETTER_I=95;
    public const int LETTER_K=96;
    public const int LETTER_L=97;
    public const int LETTER_M=98;
    public const int LETTER_N=99;
    public const int LETTER_P=100;
    public const int LETTER_Q=101;
    public const int LETTER_S=102;
    public const int LONG_NUMBER=103;
    public const int LST=104;
    public const int MAR=105;
    public const int MARCH=106;
    public const int MAY=107;
    public const int MID=108;
    public const int MIDDLE=109;
    public const int MIDWINTER=110;
    public const int MIL=111;
    public const int MILL=112;
    public const int MILLENIA=113;
    public const int MILLENIUM=114;
    public const int MILLENNIA=115;
    public const int MILLENNIUM=116;
    public const int ML=117;
    public const int MON=118;
    public const int MONDAY=119;
    public const int ND=120;
    public const int NEAR=121;
    public const int NINE=122;
    public const int NINETEEN=123;
    public const int NINETEENTH=124;
    public const int NINETIES=125;
    public const int NINETIETH=126;
    public const int NINETY=127;
    public const int NINTEENTH=128;
    public const int NINTH=129;
    public const int NON_DATE_WORDS_AFTER_NUMBER_WITHOUT_WHITESPACE=130;
    public const int NON_DATE_WORDS_AFTER_NUMBER_WITH_WHITESPACE=131;
    public const int NOV=132;
    public const int NOVEMBER=133;
    public const int OCT=134;
    public const int OCTOBER=135;
    public const int OF=136;
    public const int ON=137;
    public const int ONE=138;
    public const int ONE_DIGIT_NUMBER=139;
    public const int OR=140;
    public const int PERIOD=141;
    public const int PM=142;
    public const int QUARTER=143;
    public const int RD=144;
    public const int RIGHT_PAREN=145;
    public const int SAT=146;
    public const int SATURDAY=147;
    public const int SECOND=148;
    public const int SEP=149;
    public const int SEPT=150;
    public const int SEPTEMBER=151;
    public const int SEVEN=152;
    public const int SEVENTEEN=153;
    public const int SEVENTEENTH=154;
    public const int SEVENTH=155;
    public const int SEVENTIES=156;
    public const int SEVENTIETH=157;
    public const int SEVENTY=158;
    public const int SIX=159;
    public const int SIXTEEN=160;
    public const int SIXTEENTH=161;
    public const int SIXTH=162;
    public const int SIXTIES=163;
    public const int SIXTIETH=164;
    public const int SIXTY=165;
    public const int SLASH=166;
    public const int SOUTHERN=167;
    public const int SPRING=168;
    public const int ST=169;
    public const int SUMMER=170;
    public const int SUN=171;
    public const int SUNDAY=172;
    public const int TEN=173;
    public const int TENS=174;
    public const int TENTH=175;
    public const int TH=176;
    public const int THE=177;
    public const int THIRD=178;
    public const int THIRTEEN=179;
    public const int THIRTEENTH=180;
    public const int THIRTIES=181;
    public const int THIRTIETH=182;
    public const int THIRTY=183;
    public const int THOUSAND=184;
    public const int THOUSANDS=185;
    public const int THREE=186;
    public const int THREE_DIGIT_NUMBER=187;
    public const int THU=188;
    public const int THURSDAY=189;
    public const int TILL=190;
    public const int TO=191;
    public const int TOWARD=192;
    public const int TOWARDS=193;
    public const int TUE=194;
    public const int TUESDAY=195;
    public const int TWELFTH=196;
    public const int TWELVE=197;
    public const int TWENTIES=198;
    public const int TWENTIETH=199;
    public const int TWENTY=200;
    public const int TWO=201;
    public const int TWO_DIGIT_NUMBER=202;
    public const int UNKNOWN_WORD=203;
    public const int UNTIL=204;
    public const int VERY=205;
    public const int WED=206;
    public const int WEDNESDAY=207;
    public const int WHITESPACE=208;
    public const int WINTER=209;
    public const int WS=210;
    public const int YEAR=211;
    public const int YEARS=212;

    private DFA1 dfa1;
    private DFA23 dfa23;
    private DFA57 dfa57;
    private DFA101 dfa101;
    private DFA111 dfa111;
    private DFA114 dfa114;
    private DFA118 dfa118;
    private DFA124 dfa124;
    private DFA126 dfa126;



        public DateReferenceGrammarEnUsParser( ITokenStream input )
    		: this(input, new RecognizerSharedState())
        {
        }


       protected readonly Antlr.Runtime.Misc.ListStack<date_scope> date_stack = new Antlr.Runtime.Misc.ListStack<date_scope>();


    public DateReferenceGrammarEnUsParser(ITokenStream input, RecognizerSharedState state)
		: base(input, state)
    {
         
        
    }
    

    public override string[] TokenNames {
		get { return DateReferenceGrammarEnUsParser.tokenNames; }
    }

    public override string GrammarFileName {
		get { return "DateReferenceGrammarEnUs.g"; }
    }


    // $ANTLR start "parseDate"
    // DateReferenceGrammarEnUs.g:56:1: public override DateReferenceParseResult ParseDate( DateReference context ) : date ;
    public override DateReferenceParseResult ParseDate( DateReference context )
    {
        DateReferenceParseResult returnValue = date( context );
        if (IsFailure) return null; else return returnValue;

    }
    // $ANTLR end "parseDate"

    // $ANTLR start "date"
    // DateReferenceGrammarEnUs.g:65:1: date returns [DateReferenceParseResult returnValue] : ( date_point | special_date_point | date_range | ordinal );
    [GrammarRule("date")]
    private DateReferenceParseResult date(DateReference contextParameter)
    {   
        date_stack.Push(new date_scope(this));
        DateReferenceParseResult returnValue = null;

        DatePeriodPointParseResult date_point1 = null;
        DatePeriodRange date_range2 = null;
        long ordinal3 = 0;

         this.date_stack.Peek().context = contextParameter; 
        try 
    	{
            int alt1 = 4;
            try 
            {
                alt1 = dfa1.Predict(input);
            }
            catch (NoViableAltException) 
            {
                throw;
            }
            switch (alt1) 
            {
                case 1 :
                    // DateReferenceGrammarEnUs.g:67:2: date_point
                    {
                    	this.PushFollow(Follow._date_point_in_date117);
                    	date_point1 = date_point();
                    	this.PopFollow();

                    	 
                          DatePeriodPointParseResult point = date_point1; 
                          returnValue = DateReferenceParserUtility.GetParseResultFromPoint(
                            point,
                            this.date_stack.Peek().context,
                            this.date_stack.Peek().score.HasValue ? this.date_stack.Peek().score.Value : 80,
                            this.date_stack.Peek().failDetect);
                        

                    }
                    break;
                case 2 :
                    // DateReferenceGrammarEnUs.g:73:2: special_date_point
                    {
                    	this.PushFollow(Follow._special_date_point_in_date130);
                    	date_point1 = special_date_point();
                    	this.PopFollow();

                    	 
                          DatePeriodPointParseResult point = date_point1; 
                          returnValue = DateReferenceParserUtility.GetParseResultFromPoint(
                            point,
                            this.date_stack.Peek().context,
                            this.date_stack.Peek().score.HasValue ? this.date_stack.Peek().score.Value : 80,
                            this.date_stack.Peek().failDetect);
                        

                    }
                    break;
                case 3 :
                    // DateReferenceGrammarEnUs.g:79:2: date_range
                    {
                    	this.PushFollow(Follow._date_range_in_date143);
                    	date_range2 = date_range();
                    	this.PopFollow();

                    	 
                           DatePeriodRange range = date_range2; 
                           returnValue = DateReferenceParserUtility.GetParseResultFromRange(
                            range,
                            this.date_stack.Peek().context,
                            this.date_stack.Peek().score.HasValue ? this.date_stack.Peek().score.Value : 80,
                            this.date_stack.Peek().failDetect);
                        

                    }
                    break;
                case 4 :
                    // DateReferenceGrammarEnUs.g:85:2: ordinal
                    {
                    	this.PushFollow(Follow._ordinal_in_date156);
                    	ordinal3 = ordinal();
                    	this.PopFollow();

                    	 
                           returnValue = DateReferenceParserUtility.GetParseResultForOrdinalWithContext(
                                    ordinal3,
                                    this.date_stack.Peek().context,
                                    60); 
                        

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
            // do for sure before leaving
            date_stack.Pop();
        }    
        return returnValue;
    }
	
}
}
