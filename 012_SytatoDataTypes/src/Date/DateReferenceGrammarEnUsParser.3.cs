namespace Sytato.DataTypes.Date
{
    /// <summary>
    /// Parser for Date Reference Grammar. This is an ANTLR grammar.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("ANTLR", "3.5.0.1")]
    [System.CLSCompliant(false)]
    internal partial class DateReferenceGrammarEnUsParser : DateReferenceGrammarParserBase
    {
        /// <summary>
        /// The token ID of the APR token.
        /// </summary>
        public const int APR = 11;

        /// <summary>
        /// The token ID of the APRIL token.
        /// </summary>
        public const int APRIL = 12;

        /// <summary>
        /// The token ID of the AUG token.
        /// </summary>
        public const int AUG = 15;

        /// <summary>
        /// The token ID of the AUGUST token.
        /// </summary>
        public const int AUGUST = 16;

        /// <summary>
        /// The token ID of the AUTUMN token.
        /// </summary>
        public const int AUTUMN = 18;

        /// <summary>
        /// The token ID of the BCE token.
        /// </summary>
        public const int BCE = 20;

        /// <summary>
        /// The token ID of the CA token.
        /// </summary>
        public const int CA = 23;

        /// <summary>
        /// The token ID of the EIGHTEENTH token.
        /// </summary>
        public const int EIGHTEENTH = 42;

        /// <summary>
        /// The token ID of the EIGHTH token.
        /// </summary>
        public const int EIGHTH = 43;

        /// <summary>
        /// The token ID of the EIGHTIETH token.
        /// </summary>
        public const int EIGHTIETH = 45;

        /// <summary>
        /// The token ID of the EIGHTY token.
        /// </summary>
        public const int EIGHTY = 46;

        /// <summary>
        /// The token ID of the ELEVENTH token.
        /// </summary>
        public const int ELEVENTH = 48;

        /// <summary>
        /// The token ID of the END token.
        /// </summary>
        public const int END = 49;

        /// <summary>
        /// The token ID of the FALL token.
        /// </summary>
        public const int FALL = 50;

        /// <summary>
        /// The token ID of the FEBRUARY token.
        /// </summary>
        public const int FEBRUARY = 52;

        /// <summary>
        /// The token ID of the FIFTEENTH token.
        /// </summary>
        public const int FIFTEENTH = 54;

        /// <summary>
        /// The token ID of the FIFTH token.
        /// </summary>
        public const int FIFTH = 55;

        /// <summary>
        /// The token ID of the FIFTIETH token.
        /// </summary>
        public const int FIFTIETH = 57;

        /// <summary>
        /// The token ID of the FIRST token.
        /// </summary>
        public const int FIRST = 59;

        /// <summary>
        /// The token ID of the FORTY token.
        /// </summary>
        public const int FORTY = 62;

        /// <summary>
        /// The token ID of the FOURTEENTH token.
        /// </summary>
        public const int FOURTEENTH = 65;

        /// <summary>
        /// The token ID of the FRIDAY token.
        /// </summary>
        public const int FRIDAY = 69;

        /// <summary>
        /// The token ID of the JAN token.
        /// </summary>
        public const int JAN = 76;

        /// <summary>
        /// The token ID of the LAST token.
        /// </summary>
        public const int LAST = 82;

        /// <summary>
        /// The token ID of the LATE token.
        /// </summary>
        public const int LATE = 83;

        /// <summary>
        /// The token ID of the LATER token.
        /// </summary>
        public const int LATER = 84;

        /// <summary>
        /// The token ID of the LATTER token.
        /// </summary>
        public const int LATTER = 85;

        /// <summary>
        /// The token ID of the LETTER_A token.
        /// </summary>
        public const int LETTER_A = 88;

        /// <summary>
        /// The token ID of the LETTER_C token.
        /// </summary>
        public const int LETTER_C = 90;

        /// <summary>
        /// The token ID of the LONG_NUMBER token.
        /// </summary>
        public const int LONG_NUMBER = 103;

        /// <summary>
        /// The token ID of the MAY token.
        /// </summary>
        public const int MAY = 107;

        /// <summary>
        /// The token ID of the MID token.
        /// </summary>
        public const int MID = 108;

        /// <summary>
        /// The token ID of the MIDDLE token.
        /// </summary>
        public const int MIDDLE = 109;

        /// <summary>
        /// The token ID of the MIDWINTER token.
        /// </summary>
        public const int MIDWINTER = 110;

        /// <summary>
        /// The token ID of the MON token.
        /// </summary>
        public const int MON = 118;

        /// <summary>
        /// The token ID of the MONDAY token.
        /// </summary>
        public const int MONDAY = 119;

        /// <summary>
        /// The token ID of the NINETEENTH token.
        /// </summary>
        public const int NINETEENTH = 124;

        /// <summary>
        /// The token ID of the NINETIETH token.
        /// </summary>
        public const int NINETIETH = 126;

        /// <summary>
        /// The token ID of the NINTH token.
        /// </summary>
        public const int NINTH = 129;

        /// <summary>
        /// The token ID of the NOV token.
        /// </summary>
        public const int NOV = 132;

        /// <summary>
        /// The token ID of the OCTOBER token.
        /// </summary>
        public const int OCTOBER = 135;

        /// <summary>
        /// The token ID of the ONE_DIGIT_NUMBER token.
        /// </summary>
        public const int ONE_DIGIT_NUMBER = 139;

        /// <summary>
        /// The token ID of the PERIOD token.
        /// </summary>
        public const int PERIOD = 141;

        /// <summary>
        /// The token ID of the SAT token.
        /// </summary>
        public const int SAT = 146;

        /// <summary>
        /// The token ID of the SEPTEMBER token.
        /// </summary>
        public const int SEPTEMBER = 151;

        /// <summary>
        /// The token ID of the SEVENTEENTH token.
        /// </summary>
        public const int SEVENTEENTH = 154;

        /// <summary>
        /// The token ID of the SEVENTH token.
        /// </summary>
        public const int SEVENTH = 155;

        /// <summary>
        /// The token ID of the SEVENTIETH token.
        /// </summary>
        public const int SEVENTIETH = 157;

        /// <summary>
        /// The token ID of the SEVENTY token.
        /// </summary>
        public const int SEVENTY = 158;

        /// <summary>
        /// The token ID of the SIXTEENTH token.
        /// </summary>
        public const int SIXTEENTH = 161;

        /// <summary>
        /// The token ID of the SIXTH token.
        /// </summary>
        public const int SIXTH = 162;

        /// <summary>
        /// The token ID of the SIXTIETH token.
        /// </summary>
        public const int SIXTIETH = 164;

        /// <summary>
        /// The token ID of the SIXTY token.
        /// </summary>
        public const int SIXTY = 165;

        /// <summary>
        /// The token ID of the SPRING token.
        /// </summary>
        public const int SPRING = 168;

        /// <summary>
        /// The token ID of the SUMMER token.
        /// </summary>
        public const int SUMMER = 170;

        /// <summary>
        /// The token ID of the SUNDAY token.
        /// </summary>
        public const int SUNDAY = 172;

        /// <summary>
        /// The token ID of the TENTH token.
        /// </summary>
        public const int TENTH = 175;

        /// <summary>
        /// The token ID of the THE token.
        /// </summary>
        public const int THE = 177;

        /// <summary>
        /// The token ID of the THIRD token.
        /// </summary>
        public const int THIRD = 178;

        /// <summary>
        /// The token ID of the THIRTEENTH token.
        /// </summary>
        public const int THIRTEENTH = 180;

        /// <summary>
        /// The token ID of the THIRTIETH token.
        /// </summary>
        public const int THIRTIETH = 182;

        /// <summary>
        /// The token ID of the THIRTY token.
        /// </summary>
        public const int THIRTY = 183;

        /// <summary>
        /// The token ID of the THREE_DIGIT_NUMBER token.
        /// </summary>
        public const int THREE_DIGIT_NUMBER = 187;

        /// <summary>
        /// The token ID of the THURSDAY token.
        /// </summary>
        public const int THURSDAY = 189;

        /// <summary>
        /// The token ID of the TUE token.
        /// </summary>
        public const int TUE = 194;

        /// <summary>
        /// The token ID of the TWELFTH token.
        /// </summary>
        public const int TWELFTH = 196;

        /// <summary>
        /// The token ID of the TWENTIETH token.
        /// </summary>
        public const int TWENTIETH = 199;

        /// <summary>
        /// The token ID of the TWENTY token.
        /// </summary>
        public const int TWENTY = 200;

        /// <summary>
        /// The token ID of the TWO_DIGIT_NUMBER token.
        /// </summary>
        public const int TWO_DIGIT_NUMBER = 202;

        /// <summary>
        /// The token ID of the WED token.
        /// </summary>
        public const int WED = 206;

        /// <summary>
        /// The token ID of the WEDNESDAY token.
        /// </summary>
        public const int WEDNESDAY = 207;

        /// <summary>
        /// The token ID of the WINTER token.
        /// </summary>
        public const int WINTER = 209;

        /// <summary>
        /// The token ID of the WS token.
        /// </summary>
        public const int WS = 210;

        /// <summary>
        /// The token ID of the YEAR token.
        /// </summary>
        public const int YEAR = 211;

        /// <summary>
        /// The token ID of the YEARS token.
        /// </summary>
        public const int YEARS = 212;

        #region Parser Rules

        /// <summary>
        /// This rule parses a date point, a moment in time. There are many date point types.
        /// </summary>
        [Antlr.Runtime.GrammarRuleAttribute("date_point")]
        private DatePeriodPointParseResult date_point()
        {
            var result = default(DatePeriodPointParseResult);
            var modifier = DateReferenceModifier.None;
            var basicParsed = default(DatePeriodPointParseResult);
            try
            {
                // DateReferenceGrammarEnUs.g:55:5: ( modifier_prefix )? basic_date_point
                int alt9 = 2;
                {
                    int LA9_0 = input.LA(1);
                    if ((LA9_0 == 4 || LA9_0 == 6 || LA9_0 == 10 || LA9_0 == 13 || LA9_0 == 14 || LA9_0 == 21 || LA9_0 == 23 || LA9_0 == 30 || LA9_0 == 31 || LA9_0 == 39 || LA9_0 == 49 || LA9_0 == 83 || LA9_0 == 84 || LA9_0 == 108 || LA9_0 == 109 || LA9_0 == 121 || LA9_0 == 192 || LA9_0 == 193 || LA9_0 == 205))
                    {
                        alt9 = 1;
                    }
                    else if ((LA9_0 == 177))
                    {
                        int LA9_2 = input.LA(2);
                        if ((LA9_2 == WS))
                        {
                            switch (input.LA(3))
                            {
                                case 21:
                                case 31:
                                case 39:
                                case 49:
                                case LATE:
                                case LATER:
                                case MID:
                                case MIDDLE:
                                    {
                                        alt9 = 1;
                                    }
                                    break;
                            }
                        }
                    }
                    else if ((LA9_0 == LETTER_C))
                    {
                        int LA9_17 = input.LA(2);
                        if ((LA9_17 == PERIOD))
                        {
                            int LA9_22 = input.LA(3);
                            if ((LA9_22 == WS))
                            {
                                int LA9_24 = input.LA(4);
                                if ((LA9_24 == 5 || (LA9_24 >= APR && LA9_24 <= APRIL) || (LA9_24 >= AUG && LA9_24 <= AUGUST) || (LA9_24 >= AUTUMN && LA9_24 <= BCE) || LA9_24 == 25 || LA9_24 == 35 || LA9_24 == 37 || (LA9_24 >= EIGHTEENTH && LA9_24 <= EIGHTH) || (LA9_24 >= EIGHTIETH && LA9_24 <= EIGHTY) || LA9_24 == ELEVENTH || (LA9_24 >= FALL && LA9_24 <= FEBRUARY) || (LA9_24 >= FIFTEENTH && LA9_24 <= FIFTH) || (LA9_24 >= FIFTIETH && LA9_24 <= FIRST) || LA9_24 == FORTY || (LA9_24 >= FOURTEENTH && LA9_24 <= FRIDAY) || (LA9_24 >= JAN && LA9_24 <= LAST) || LA9_24 == LATTER || (LA9_24 >= LETTER_A && LA9_24 <= LETTER_C) || (LA9_24 >= LONG_NUMBER && LA9_24 <= MAY) || LA9_24 == MIDWINTER || (LA9_24 >= MON && LA9_24 <= MONDAY) || LA9_24 == NINETEENTH || (LA9_24 >= NINETIETH && LA9_24 <= NINTH) || (LA9_24 >= NOV && LA9_24 <= OCTOBER) || LA9_24 == ONE_DIGIT_NUMBER || (LA9_24 >= SAT && LA9_24 <= SEPTEMBER) || (LA9_24 >= SEVENTEENTH && LA9_24 <= SEVENTH) || (LA9_24 >= SEVENTIETH && LA9_24 <= SEVENTY) || (LA9_24 >= SIXTEENTH && LA9_24 <= SIXTH) || (LA9_24 >= SIXTIETH && LA9_24 <= SIXTY) || LA9_24 == SPRING || (LA9_24 >= SUMMER && LA9_24 <= SUNDAY) || LA9_24 == TENTH || (LA9_24 >= THE && LA9_24 <= THIRD) || LA9_24 == THIRTEENTH || (LA9_24 >= THIRTIETH && LA9_24 <= THIRTY) || (LA9_24 >= THREE_DIGIT_NUMBER && LA9_24 <= THURSDAY) || (LA9_24 >= TUE && LA9_24 <= TWELFTH) || (LA9_24 >= TWENTIETH && LA9_24 <= TWENTY) || LA9_24 == TWO_DIGIT_NUMBER || (LA9_24 >= WED && LA9_24 <= WEDNESDAY) || LA9_24 == WINTER || (LA9_24 >= YEAR && LA9_24 <= YEARS)))
                                {
                                    alt9 = 1;
                                }
                            }
                        }
                        else if ((LA9_17 == WS))
                        {
                            alt9 = 1;
                        }
                    }
                }

                switch (alt9)
                {
                    case 1:
                        {
                            // DateReferenceGrammarEnUs.g:55:6: modifier_prefix
                            this.PushFollow(Follow._modifier_prefix_in_date_point755);
                            modifier = this.modifier_prefix();
                            this.PopFollow();
                        }
                        break;
                }

                this.PushFollow(Follow._basic_date_point_in_date_point762);
                basicParsed = this.basic_date_point();
                this.PopFollow();

                result = DateReferenceParserUtility.ConvertToModifier(basicParsed, modifier);
            }
            catch (Antlr.Runtime.RecognitionException e)
            {
                this.ReportError(e);
                this.Recover(input, e);
            }

            return result;
        }

        #endregion

    }
}
