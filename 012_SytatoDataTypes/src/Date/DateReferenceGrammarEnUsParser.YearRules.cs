namespace Sytato.DataTypes.Date {
    using Antlr.Runtime;
    using IList = System.Collections.IList;
    using ArrayList = System.Collections.ArrayList;
    using Antlr.Runtime.Misc;
    
    
    internal partial class DateReferenceGrammarEnUsParser : DateReferenceGrammarParserBase {

        #region Rules

        /// <summary>
        /// Reads a year phrase in one of six forms: a bare number; a number with an optional
        /// apostrophe and LETTER_S followed by a decade or century word; that same "'s" form with
        /// nothing after it; an ordinal with a century word; or an ordinal with a millennium word.
        /// Wherever THE is optional it must be followed by WS, because both tokens are matched
        /// together. Returns null when matching fails or when the utility method declines the
        /// value.
        /// </summary>
        [GrammarRule("year")]
        private DatePeriodPointParseResult year() {
            DatePeriodPointParseResult result = null;
        
            // Holds the value from number() or, in the ordinal alternatives, from ordinal(); it
            // keeps the name cardinal_year in both cases and stays 0 until one of them runs.
            long cardinal_year = 0;
    
    
            try {
                // DateReferenceGrammarEnUs.g:228:2: ( number | 'the '? number '\\'s' WS decade | 'the '? number '\\'s' WS century | 'the '? number '\\'s' | 'the '? ordinal ( DASH | WS | DASH WS ) century | 'the '? ordinal WS millennium )
                int alt111 = 6;
                try {
                    // dfa111 looks ahead as far as needed to tell the six alternatives apart,
                    // since several of them share the same prefix up to the "'s" tokens. A
                    // NoViableAltException is a RecognitionException, so once rethrown it is
                    // caught by the outer handler, and year then returns null.
                    alt111 = dfa111.Predict(input);
                }
                catch (NoViableAltException nvae) {
                    throw;
                }
                switch (alt111) {
                    case 1 :
                        // DateReferenceGrammarEnUs.g:231:3: number
                        {
                        PushFollow(Follow._number_in_year2697);
                        cardinal_year = number();
                        PopFollow();

                        // A plain number becomes a single-year period.
                        result = DateReferenceParserUtility.TryCreateSingleYearPeriod(cardinal_year);
                        // The score is raised by 60 only when a period was actually created. The
                        // top date_stack entry is changed in place through ref, so the enclosing
                        // rule sees the new score.
                        if (result != null) { AdjustScore(60, ref date_stack.Peek().score); }
                        }
                        break;
                    case 2 :
                        // DateReferenceGrammarEnUs.g:238:3: 'the '? number '\\'s' WS decade
                        {
                        int alt106 = 2;
                        int LA106_0 = input.LA(1);

                        // THE is optional, so one token of lookahead decides whether THE and the
                        // WS after it are consumed.
                        if ( (LA106_0 == THE) ) {
                            alt106 = 1;
                        }
                        switch (alt106) {
                            case 1 :
                                // DateReferenceGrammarEnUs.g:238:4: 'the '
                                {
                                Match(input, THE, Follow._THE_in_year2707); 
                                Match(input, WS, Follow._WS_in_year2709); 
                                }
                                break;

                        }

                        // PushFollow and PopFollow bracket every sub-rule call so that the follow
                        // set used during error recovery matches the current nesting.
                        PushFollow(Follow._number_in_year2717);
                        cardinal_year = number();
                        PopFollow();

                        int alt107 = 2;
                        int LA107_0 = input.LA(1);

                        // The apostrophe is optional, so both number APOSTROPHE LETTER_S and
                        // number LETTER_S are accepted before the decade word.
                        if ( (LA107_0 == APOSTROPHE) ) {
                            alt107 = 1;
                        }
                        switch (alt107) {
                            case 1 :
                                // DateReferenceGrammarEnUs.g:238:24: '\\''
                                {
                                Match(input,APOSTROPHE,Follow._APOSTROPHE_in_year2719); 

                                }
                                break;

                        }

                        Match(input, LETTER_S, Follow._LETTER_S_in_year2722); 
                        Match(input, WS, Follow._WS_in_year2724); 
                        PushFollow(Follow._decade_in_year2726);
                        decade();
                        PopFollow();

                        // Reached only after the decade word has matched. The number read earlier
                        // is passed with 10L, which marks a decade-sized period.
                        result = DateReferenceParserUtility.TryCreateCardinalYearPeriod(cardinal_year, 10L);
                        }
                        break;
                    case 3 :
                        // DateReferenceGrammarEnUs.g:245:3: 'the '? number '\\'s' WS century
                        {
                        int alt108 = 2;
                        int LA108_0 = input.LA(1);

                        if ( (LA108_0 == THE) ) {
                            alt108 = 1;
                        }
                        switch (alt108) {
                            case 1 :
                                // DateReferenceGrammarEnUs.g:245:4: 'the '
                                {
                                Match(input, THE, Follow._THE_in_year2736); 
                                Match(input, WS, Follow._WS_in_year2738); 
                                }
                                break;

                        }

                        PushFollow(Follow._number_in_year2746);
                        cardinal_year = number();
                        PopFollow();

                        int alt109 = 2;
                        int LA109_0 = input.LA(1);

                        if ( (LA109_0 == APOSTROPHE) ) {
                            alt109 = 1;
                        }
                        switch (alt109) {
                            case 1 :
                                // DateReferenceGrammarEnUs.g:245:24: '\\''
                                {
                                Match(input,APOSTROPHE,Follow._APOSTROPHE_in_year2748); 

                                }
                                break;

                        }

                        Match(input, LETTER_S, Follow._LETTER_S_in_year2751); 
                        Match(input, WS, Follow._WS_in_year2753); 
                        PushFollow(Follow._century_in_year2755);
                        century();
                        PopFollow();

                        // Same as the decade form but with 100L, because a century word followed
                        // the "'s".
                        result = DateReferenceParserUtility.TryCreateCardinalYearPeriod(cardinal_year, 100L);
                        }
                        break;
                    case 4 :
                        // DateReferenceGrammarEnUs.g:252:3: 'the '? number '\\'s'
                        {
                        int alt110 = 2;
                        int LA110_0 = input.LA(1);

                        if ( (LA110_0 == THE) ) {
                            alt110 = 1;
                        }
                        switch (alt110) {
                            case 1 :
                                // DateReferenceGrammarEnUs.g:252:4: 'the '
                                {
                                Match(input, THE, Follow._THE_in_year2765); 
                                Match(input, WS, Follow._WS_in_year2767); 
                                }
                                break;

                        }

                        PushFollow(Follow._number_in_year2775);
                        cardinal_year = number();
                        PopFollow();

                        int alt111_0 = 2;
                        int LA111_0 = input.LA(1);

                        if ( (LA111_0 == APOSTROPHE) ) {
                            alt111_0 = 1;
                        }
                        switch (alt111_0) {
                            case 1 :
                                // DateReferenceGrammarEnUs.g:252:24: '\\''
                                {
                                Match(input,APOSTROPHE,Follow._APOSTROPHE_in_year2777); 

                                }
                                break;

                        }

                        Match(input, LETTER_S, Follow._LETTER_S_in_year2780); 
                        // With no decade or century word after "'s", the zero-based variant is
                        // used. Unlike the bare-number form, this path leaves the score unchanged.
                        result = DateReferenceParserUtility.TryCreateCardinalYearPeriodFromZeroBasedYear(cardinal_year);
                        }
                        break;
                    case 5 :
                        // DateReferenceGrammarEnUs.g:258:3: 'the '? ordinal ( DASH | WS | DASH WS ) century
                        {
                        int alt112 = 2;
                        int LA112_0 = input.LA(1);

                        if ( (LA112_0 == THE) ) {
                            alt112 = 1;
                        }
                        switch (alt112) {
                            case 1 :
                                // DateReferenceGrammarEnUs.g:258:4: 'the '
                                {
                                Match(input, THE, Follow._THE_in_year2790); 
                                Match(input, WS, Follow._WS_in_year2792); 
                                }
                                break;

                        }

                        PushFollow(Follow._ordinal_in_year2800);
                        // An ordinal value is stored in cardinal_year, which lets the same
                        // variable feed TryCreateOrdinalYearPeriod below.
                        cardinal_year = ordinal();
                        PopFollow();

                        // The separator before the century word can be DASH, WS or DASH WS. A lone
                        // DASH is told apart from DASH WS by a second token. DASH followed by WS
                        // chooses DASH WS; DASH followed by a token in the CENT..CENTURY range or
                        // LETTER_C chooses DASH alone; any other token after DASH throws.
                        int alt113 = 3;
                        int LA113_0 = input.LA(1);

                        if ( (LA113_0 == DASH) ) {
                            int LA113_1 = input.LA(2);

                            if ( (LA113_1 == WS) ) {
                                alt113 = 3;
                            }
                            else if ( ((LA113_1 >= CENT && LA113_1 <= CENTURY) || LA113_1 == LETTER_C) ) {
                                alt113 = 1;
                            }
                            else {
                                NoViableAltException nvae_d113s1 =
                                    new NoViableAltException("", 109, 1, input, 2);

                                throw nvae_d113s1;
                            }
                        }
                        else if ( (LA113_0 == WS) ) {
                            alt113 = 2;
                        }
                        else {
                            NoViableAltException nvae_d113s0 =
                                new NoViableAltException("", 109, 0, input, 1);

                            throw nvae_d113s0;
                        }
                        switch (alt113) {
                            case 1 :
                                // DateReferenceGrammarEnUs.g:258:24: DASH
                                {
                                Match(input,DASH,Follow._DASH_in_year2803); 

                                }
                                break;
                            case 2 :
                                // DateReferenceGrammarEnUs.g:258:30: WS
                                {
                                Match(input,WS,Follow._WS_in_year2807); 

                                }
                                break;
                            case 3 :
                                // DateReferenceGrammarEnUs.g:258:35: DASH WS
                                {
                                Match(input,DASH,Follow._DASH_in_year2811); 
                                Match(input, WS, Follow._WS_in_year2813); 

                                }
                                break;

                        }

                        PushFollow(Follow._century_in_year2816);
                        century();
                        PopFollow();

                        // Ordinal forms use TryCreateOrdinalYearPeriod, whereas the "'s" forms use
                        // TryCreateCardinalYearPeriod, so the same number can produce a different
                        // period depending on whether it was read as an ordinal. 100L marks a
                        // century.
                        result = DateReferenceParserUtility.TryCreateOrdinalYearPeriod(cardinal_year, 100L);
                        }
                        break;
                    case 6 :
                        // DateReferenceGrammarEnUs.g:265:3: 'the '? ordinal WS millennium
                        {
                        int alt114 = 2;
                        int LA114_0 = input.LA(1);

                        if ( (LA114_0 == THE) ) {
                            alt114 = 1;
                        }
                        switch (alt114) {
                            case 1 :
                                // DateReferenceGrammarEnUs.g:265:4: 'the '
                                {
                                Match(input, THE, Follow._THE_in_year2826); 
                                Match(input, WS, Follow._WS_in_year2828); 
                                }
                                break;

                        }

                        PushFollow(Follow._ordinal_in_year2836);
                        cardinal_year = ordinal();
                        PopFollow();

                        // Only a single WS may come between the ordinal and the millennium word;
                        // the DASH forms allowed before a century are not accepted here.
                        Match(input, WS, Follow._WS_in_year2838); 
                        PushFollow(Follow._millennium_in_year2840);
                        millennium();
                        PopFollow();

                        // Uses the ordinal variant with 1000L for a millennium.
                        result = DateReferenceParserUtility.TryCreateOrdinalYearPeriod(cardinal_year, 1000L);
                        }
                        break;

                }
                
        
            }
            catch (RecognitionException re) {
                // ReportError records the problem and Recover skips tokens to resynchronise, so
                // parsing can go on. The method then returns whatever result holds, which is null
                // for any alternative that had not finished.
                ReportError(re);
                Recover(input, re);
            }
            finally {
            }
            return result;
        }

        /// <summary>
        /// Parses a date point from its first token. Word tokens that can begin a modifier or a
        /// year phrase lead to an optional modifier_prefix followed by special_qualified_year. The
        /// four digit-number token types lead to specific_time. Any other first token throws
        /// NoViableAltException, which the catch reports, so the method returns null.
        /// </summary>
        [GrammarRule("special_date_point")]
        private DatePeriodPointParseResult special_date_point() {
            DatePeriodPointParseResult result = null;
        
            // Defaults to None so that ConvertToModifier still gets a defined modifier when no
            // prefix is present.
            DateReferenceModifier modifier = DateReferenceModifier.None;
            DatePeriodPointParseResult special_qualified_year1 = null;

            DatePeriodPointTimeData specific_time2 = null;

    
            try {
                // DateReferenceGrammarEnUs.g:269:3: ( modifier_prefix? special_qualified_year | specific_time )
                int alt115 = 2;
                int LA115_0 = input.LA(1);

                // The first set combines every token that may start a modifier prefix with every
                // word token that may start a special year. Digit-number tokens are not in it, so
                // a numeral here always goes down the specific_time path.
                if ( ((LA115_0 >= ABOUT && LA115_0 <= AFTER) || LA115_0 == APPROXIMATELY || (LA115_0 >= AROUND && LA115_0 <= AT) || LA115_0 == BEGINNING || LA115_0 == CA || LA115_0 == CE || (LA115_0 >= CIRCA && LA115_0 <= CLOSE) || (LA115_0 >= EARLY && LA115_0 <= EIGHTEEN) || LA115_0 == EIGHTIES || (LA115_0 >= EIGHTY && LA115_0 <= ELEVEN) || LA115_0 == END || LA115_0 == FIFTEEN || LA115_0 == FIFTIES || LA115_0 == FIFTY || (LA115_0 >= FIVE && LA115_0 <= FOURTEEN) || LA115_0 == HUNDRED || (LA115_0 >= LATE && LA115_0 <= LATER) || LA115_0 == LETTER_A || LA115_0 == LETTER_C || (LA115_0 >= MID && LA115_0 <= MIDDLE) || (LA115_0 >= NEAR && LA115_0 <= NINETEEN) || LA115_0 == NINETIES || LA115_0 == NINETY || LA115_0 == ONE || (LA115_0 >= SEVEN && LA115_0 <= SEVENTEEN) || LA115_0 == SEVENTIES || (LA115_0 >= SEVENTY && LA115_0 <= SIXTEEN) || LA115_0 == SIXTIES || LA115_0 == SIXTY || (LA115_0 >= TEN && LA115_0 <= TENS) || LA115_0 == THE || LA115_0 == THIRTEEN || LA115_0 == THIRTIES || (LA115_0 >= THIRTY && LA115_0 <= THOUSAND) || LA115_0 == THREE || (LA115_0 >= TOWARD && LA115_0 <= TOWARDS) || (LA115_0 >= TWELVE && LA115_0 <= TWENTIES) || (LA115_0 >= TWENTY && LA115_0 <= TWO) || LA115_0 == VERY) ) {
                    alt115 = 1;
                }
                else if ( (LA115_0 == LONG_NUMBER || LA115_0 == ONE_DIGIT_NUMBER || LA115_0 == THREE_DIGIT_NUMBER || LA115_0 == TWO_DIGIT_NUMBER) ) {
                    alt115 = 2;
                }
                else {
                    NoViableAltException nvae_d115s0 =
                        new NoViableAltException("", 113, 0, input, 1);

                    throw nvae_d115s0;
                }
                switch (alt115) {
                    case 1 :
                        // DateReferenceGrammarEnUs.g:272:3: ( modifier_prefix )? special_qualified_year
                        {
                        // DateReferenceGrammarEnUs.g:272:4: ( modifier_prefix )?
                        int alt114_1 = 2;
                        int LA114_1 = input.LA(1);

                        // Any modifier word seen first is taken directly as the start of a prefix.
                        if ( (LA114_1 == ABOUT || LA114_1 == AFTER || LA114_1 == APPROXIMATELY || (LA114_1 >= AROUND && LA114_1 <= AT) || LA114_1 == BEGINNING || LA114_1 == CA || (LA114_1 >= CIRCA && LA114_1 <= CLOSE) || LA114_1 == EARLY || LA114_1 == END || (LA114_1 >= LATE && LA114_1 <= LATER) || (LA114_1 >= MID && LA114_1 <= MIDDLE) || LA114_1 == NEAR || (LA114_1 >= TOWARD && LA114_1 <= TOWARDS) || LA114_1 == VERY) ) {
                            alt114_1 = 1;
                        }
                        else if ( (LA114_1 == THE) ) {
                            // THE is ambiguous because it can also start a year phrase. It counts
                            // as a prefix only when it is followed by WS and then BEGINNING,
                            // CLOSE, EARLY, END, a token in LATE..LATER or one in MID..MIDDLE.
                            // Otherwise THE is left for special_qualified_year, for instance when
                            // a decade word follows.
                            int LA114_2 = input.LA(2);

                            if ( (LA114_2 == WS) ) {
                                int LA114_5 = input.LA(3);

                                if ( (LA114_5 == BEGINNING || LA114_5 == CLOSE || LA114_5 == EARLY || LA114_5 == END || (LA114_5 >= LATE && LA114_5 <= LATER) || (LA114_5 >= MID && LA114_5 <= MIDDLE)) ) {
                                    alt114_1 = 1;
                                }
                            }
                        }
                        else if ( (LA114_1 == LETTER_C) ) {
                            // LETTER_C is treated as a prefix when WS follows it directly. It is
                            // also a prefix when it is followed by PERIOD, WS and a token that can
                            // start a year phrase, such as AD, CE, THE, LETTER_A, LETTER_C or a
                            // number word. In every other case it stays in the input for
                            // special_qualified_year.
                            int LA114_3 = input.LA(2);

                            if ( (LA114_3 == PERIOD) ) {
                                int LA114_6 = input.LA(3);

                                if ( (LA114_6 == WS) ) {
                                    int LA114_8 = input.LA(4);

                                    if ( (LA114_8 == AD || LA114_8 == CE || (LA114_8 >= EIGHT && LA114_8 <= EIGHTEEN) || LA114_8 == EIGHTIES || (LA114_8 >= EIGHTY && LA114_8 <= ELEVEN) || LA114_8 == FIFTEEN || LA114_8 == FIFTIES || LA114_8 == FIFTY || (LA114_8 >= FIVE && LA114_8 <= FOURTEEN) || LA114_8 == HUNDRED || LA114_8 == LETTER_A || LA114_8 == LETTER_C || (LA114_8 >= NINE && LA114_8 <= NINETEEN) || LA114_8 == NINETIES || LA114_8 == NINETY || LA114_8 == ONE || (LA114_8 >= SEVEN && LA114_8 <= SEVENTEEN) || LA114_8 == SEVENTIES || (LA114_8 >= SEVENTY && LA114_8 <= SIXTEEN) || LA114_8 == SIXTIES || LA114_8 == SIXTY || (LA114_8 >= TEN && LA114_8 <= TENS) || LA114_8 == THE || LA114_8 == THIRTEEN || LA114_8 == THIRTIES || (LA114_8 >= THIRTY && LA114_8 <= THOUSAND) || LA114_8 == THREE || (LA114_8 >= TWELVE && LA114_8 <= TWENTIES) || (LA114_8 >= TWENTY && LA114_8 <= TWO)) ) {
                                        alt114_1 = 1;
                                    }
                                }
                            }
                            else if ( (LA114_3 == WS) ) {
                                alt114_1 = 1;
                            }
                        }
                        // alt114_1 is still 2 when none of the checks above matched, so the switch
                        // skips the prefix and modifier keeps None.
                        switch (alt114_1) {
                            case 1 :
                                // DateReferenceGrammarEnUs.g:272:5: modifier_prefix
                                {
                                PushFollow(Follow._modifier_prefix_in_special_date_point2863);
                                modifier = modifier_prefix();
                                PopFollow();


                                }
                                break;

                        }

                        PushFollow(Follow._special_qualified_year_in_special_date_point2870);
                        special_qualified_year1 = special_qualified_year();
                        PopFollow();

                        // The modifier is applied to the qualified year result, which may be null
                        // if that sub-rule failed.
                        result = DateReferenceParserUtility.ConvertToModifier(special_qualified_year1, modifier);
                        }
                        break;
                    case 2 :
                        // DateReferenceGrammarEnUs.g:278:3: specific_time
                        {
                        PushFollow(Follow._specific_time_in_special_date_point2883);
                        specific_time2 = specific_time();
                        PopFollow();

                        // A specific time becomes a period using the context stored on the top
                        // date_stack entry. As with single years, the shared score is raised by 60
                        // only when a period came back.
                        result = DateReferenceParserUtility.TryCreateTimePeriodWithContext(specific_time2, date_stack.Peek().context);
                        if (result != null) { AdjustScore(60, ref date_stack.Peek().score); }
                        }
                        break;

                }
                
        
            }
            catch (RecognitionException re) {
                ReportError(re);
                Recover(input, re);
            }
            finally {
            }
            return result;
        }

        /// <summary>
        /// Adds an era qualifier to a special year. BC is accepted only after the year, while AD is
        /// accepted both before and after it. dfa114 makes the choice because the year phrase has
        /// to be scanned before a trailing BC or AD can be seen.
        /// </summary>
        [GrammarRule("special_qualified_year")]
        private DatePeriodPointParseResult special_qualified_year() {
            DatePeriodPointParseResult result = null;

            DatePeriodPointParseResult special_year3 = null;

    
            try {
                // DateReferenceGrammarEnUs.g:283:2: ( special_year WS bc | ad WS special_year | special_year WS ad | special_year )
                int alt116 = 4;
                try {
                    alt116 = dfa114.Predict(input);
                }
                catch (NoViableAltException nvae) {
                    throw;
                }
                switch (alt116) {
                    case 1 :
                        // DateReferenceGrammarEnUs.g:287:3: special_year WS bc
                        {
                        PushFollow(Follow._special_year_in_special_qualified_year2904);
                        special_year3 = special_year();
                        PopFollow();

                        Match(input, WS, Follow._WS_in_special_qualified_year2906); 
                        PushFollow(Follow._bc_in_special_qualified_year2908);
                        bc();
                        PopFollow();

                        // Runs only after WS and bc have both matched, so the qualifier is never
                        // applied to a partly parsed phrase.
                        result = DateReferenceParserUtility.ConvertToPresentQualifier(special_year3, DateReferenceYearQualifier.BC);
                        }
                        break;
                    case 2 :
                        // DateReferenceGrammarEnUs.g:291:3: ad WS special_year
                        {
                        PushFollow(Follow._ad_in_special_qualified_year2917);
                        ad();
                        PopFollow();

                        Match(input, WS, Follow._WS_in_special_qualified_year2919); 
                        PushFollow(Follow._special_year_in_special_qualified_year2925);
                        special_year3 = special_year();
                        PopFollow();

                        // The prefixed and postfixed AD forms both end in the same conversion, so
                        // word order does not change the result.
                        result = DateReferenceParserUtility.ConvertToPresentQualifier(special_year3, DateReferenceYearQualifier.AD);
                        }
                        break;
                    case 3 :
                        // DateReferenceGrammarEnUs.g:296:3: special_year WS ad
                        {
                        PushFollow(Follow._special_year_in_special_qualified_year2938);
                        special_year3 = special_year();
                        PopFollow();

                        Match(input, WS, Follow._WS_in_special_qualified_year2940); 
                        PushFollow(Follow._ad_in_special_qualified_year2942);
                        ad();
                        PopFollow();

                        result = DateReferenceParserUtility.ConvertToPresentQualifier(special_year3, DateReferenceYearQualifier.AD);
                        }
                        break;
                    case 4 :
                        // DateReferenceGrammarEnUs.g:301:4: special_year
                        {
                        PushFollow(Follow._special_year_in_special_qualified_year2955);
                        special_year3 = special_year();
                        PopFollow();

                        // With no qualifier, the special_year result is returned unchanged, null
                        // included.
                        result = special_year3;
                        }
                        break;

                }
                
        
            }
            catch (RecognitionException re) {
                ReportError(re);
                Recover(input, re);
            }
            finally {
            }
            return result;
        }

        /// <summary>
        /// Reads a year either as a cardinal of up to four digits or as a decade, century or
        /// millennium phrase in words, each word form allowing an optional leading THE. dfa118
        /// picks the form. The int local four_or_less_digit_cardinal4 is reused to hold the value
        /// in all four alternatives.
        /// </summary>
        [GrammarRule("special_year")]
        private DatePeriodPointParseResult special_year() {
            DatePeriodPointParseResult result = null;
        
            int four_or_less_digit_cardinal4 = 0;

    
            try {
                // DateReferenceGrammarEnUs.g:305:2: ( four_or_less_digit_cardinal | the_decade_in_words | the_century_in_words | the_millennium_in_words )
                int alt120 = 4;
                try {
                    alt120 = dfa118.Predict(input);
                }
                catch (NoViableAltException nvae) {
                    throw;
                }
                switch (alt120) {
                    case 1 :
                        // DateReferenceGrammarEnUs.g:307:3: four_or_less_digit_cardinal
                        {
                        PushFollow(Follow._four_or_less_digit_cardinal_in_special_year2978);
                        four_or_less_digit_cardinal4 = four_or_less_digit_cardinal();
                        PopFollow();

                        // Only the cardinal form becomes a single-year period and raises the top
                        // date_stack score by 60; the worded forms leave the score unchanged.
                        result = DateReferenceParserUtility.TryCreateSingleYearPeriod(four_or_less_digit_cardinal4);
                        if (result != null) { AdjustScore(60, ref date_stack.Peek().score); }
                        }
                        break;
                    case 2 :
                        // DateReferenceGrammarEnUs.g:310:3: 'the '? decade_in_words
                        {
                        int alt117 = 2;
                        int LA117_0 = input.LA(1);

                        if ( (LA117_0 == THE) ) {
                            alt117 = 1;
                        }
                        switch (alt117) {
                            case 1 :
                                // DateReferenceGrammarEnUs.g:310:4: 'the '
                                {
                                Match(input, THE, Follow._THE_in_special_year2988); 
                                Match(input, WS, Follow._WS_in_special_year2990); 
                                }
                                break;

                        }

                        PushFollow(Follow._decade_in_words_in_special_year2998);
                        four_or_less_digit_cardinal4 = decade_in_words();
                        PopFollow();

                        // The starting year from decade_in_words is paired with 10L. For example,
                        // a value of 1960 is passed as 1960 with 10L.
                        result = DateReferenceParserUtility.TryCreateCardinalYearPeriod(four_or_less_digit_cardinal4, 10L);
                        }
                        break;
                    case 3 :
                        // DateReferenceGrammarEnUs.g:313:3: 'the '? century_in_words
                        {
                        int alt118 = 2;
                        int LA118_0 = input.LA(1);

                        if ( (LA118_0 == THE) ) {
                            alt118 = 1;
                        }
                        switch (alt118) {
                            case 1 :
                                // DateReferenceGrammarEnUs.g:313:4: 'the '
                                {
                                Match(input, THE, Follow._THE_in_special_year3008); 
                                Match(input, WS, Follow._WS_in_special_year3010); 
                                }
                                break;

                        }

                        PushFollow(Follow._century_in_words_in_special_year3018);
                        four_or_less_digit_cardinal4 = century_in_words();
                        PopFollow();

                        // century_in_words already multiplies by 100, so 1900 here would be passed
                        // as 1900 with 100L.
                        result = DateReferenceParserUtility.TryCreateCardinalYearPeriod(four_or_less_digit_cardinal4, 100L);
                        }
                        break;
                    case 4 :
                        // DateReferenceGrammarEnUs.g:316:3: 'the '? millennium_in_words
                        {
                        int alt119 = 2;
                        int LA119_0 = input.LA(1);

                        if ( (LA119_0 == THE) ) {
                            alt119 = 1;
                        }
                        switch (alt119) {
                            case 1 :
                                // DateReferenceGrammarEnUs.g:316:4: 'the '
                                {
                                Match(input, THE, Follow._THE_in_special_year3028); 
                                Match(input, WS, Follow._WS_in_special_year3030); 
                                }
                                break;

                        }

                        PushFollow(Follow._millennium_in_words_in_special_year3038);
                        four_or_less_digit_cardinal4 = millennium_in_words();
                        PopFollow();

                        // millennium_in_words already multiplies by 1000, so 2000 here would be
                        // passed as 2000 with 1000L.
                        result = DateReferenceParserUtility.TryCreateCardinalYearPeriod(four_or_less_digit_cardinal4, 1000L);
                        }
                        break;

                }
                
        
            }
            catch (RecognitionException re) {
                ReportError(re);
                Recover(input, re);
            }
            finally {
            }
            return result;
        }

        /// <summary>
        /// Reads a small cardinal, a DASH or WS separator and THOUSANDS, then returns the cardinal
        /// times 1000. Returns 0 if any token fails to match.
        /// </summary>
        [GrammarRule("millennium_in_words")]
        private int millennium_in_words() {
            int result = 0;
        
            int two_or_one_digit_cardinal5 = 0;

    
            try {
                // DateReferenceGrammarEnUs.g:320:2: ( two_or_one_digit_cardinal ( DASH | WS ) THOUSANDS )
                // DateReferenceGrammarEnUs.g:320:4: two_or_one_digit_cardinal ( DASH | WS ) THOUSANDS
                {
                PushFollow(Follow._two_or_one_digit_cardinal_in_millennium_in_words3061);
                two_or_one_digit_cardinal5 = two_or_one_digit_cardinal();
                PopFollow();

                // The separator is matched as a set by hand: the token is consumed and
                // errorRecovery is cleared, as a successful Match would do. Any other token throws
                // MismatchedSetException, which the catch below handles.
                if ( input.LA(1) == DASH || input.LA(1) == WS ) {
                    input.Consume();
                    state.errorRecovery = false;
                }
                else {
                    MismatchedSetException mse = new MismatchedSetException(null,input);
                    throw mse;
                }

                Match(input,THOUSANDS,Follow._THOUSANDS_in_millennium_in_words3071); 
                // Assigned only after THOUSANDS has matched. For example, if
                // two_or_one_digit_cardinal yields 2, the result is 2 * 1000 = 2000.
                result = two_or_one_digit_cardinal5 * 1000;
                }

            }
            catch (RecognitionException re) {
                // On failure result is still 0. Callers such as special_year pass that 0 on to
                // TryCreateCardinalYearPeriod.
                ReportError(re);
                Recover(input, re);
            }
            finally {
            }
            return result;
        }

        /// <summary>
        /// Same pattern as millennium_in_words, but ending in HUNDREDS and multiplying by 100.
        /// Returns 0 when matching fails.
        /// </summary>
        [GrammarRule("century_in_words")]
        private int century_in_words() {
            int result = 0;
        
            int two_or_one_digit_cardinal6 = 0;

    
            try {
                // DateReferenceGrammarEnUs.g:324:2: ( two_or_one_digit_cardinal ( DASH | WS ) HUNDREDS )
                // DateReferenceGrammarEnUs.g:324:4: two_or_one_digit_cardinal ( DASH | WS ) HUNDREDS
                {
                PushFollow(Follow._two_or_one_digit_cardinal_in_century_in_words3094);
                two_or_one_digit_cardinal6 = two_or_one_digit_cardinal();
                PopFollow();

                // DASH or WS is accepted as the separator, consumed directly and followed by
                // clearing errorRecovery. Any other token raises MismatchedSetException.
                if ( input.LA(1) == DASH || input.LA(1) == WS ) {
                    input.Consume();
                    state.errorRecovery = false;
                }
                else {
                    MismatchedSetException mse = new MismatchedSetException(null,input);
                    throw mse;
                }

                Match(input,HUNDREDS,Follow._HUNDREDS_in_century_in_words3104); 
                // For example, a cardinal of 19 followed by HUNDREDS gives 19 * 100 = 1900.
                result = two_or_one_digit_cardinal6 * 100;
                }

            }
            catch (RecognitionException re) {
                ReportError(re);
                Recover(input, re);
            }
            finally {
            }
            return result;
        }

        /// <summary>
        /// Returns the starting year of a decade named in words. It takes either a tens-decade word
        /// alone, or a cardinal for the hundreds followed by a separator and a tens-decade word.
        /// One token of lookahead decides between the two forms. Returns 0 on any mismatch.
        /// </summary>
        [GrammarRule("decade_in_words")]
        private int decade_in_words() {
            int result = 0;
        
            int tens_decade7 = 0;

            int two_or_one_digit_cardinal8 = 0;
    
            try {
                // DateReferenceGrammarEnUs.g:328:3: ( tens_decade | two_or_one_digit_cardinal pre_hundred_decade )
                int alt123 = 2;
                int LA123_0 = input.LA(1);

                // A tens-decade word in first position means no hundreds part, so whatever
                // tens_decade yields is returned unchanged.
                if ( (LA123_0 == EIGHTIES || LA123_0 == FIFTIES || LA123_0 == FORTIES || LA123_0 == NINETIES || LA123_0 == SEVENTIES || LA123_0 == SIXTIES || LA123_0 == TENS || LA123_0 == THIRTIES || LA123_0 == TWENTIES) ) {
                    alt123 = 1;
                }
                else if ( ((LA123_0 >= EIGHT && LA123_0 <= EIGHTEEN) || (LA123_0 >= EIGHTY && LA123_0 <= ELEVEN) || LA123_0 == FIFTEEN || LA123_0 == FIFTY || LA123_0 == FIVE || (LA123_0 >= FORTY && LA123_0 <= FOURTEEN) || (LA123_0 >= NINE && LA123_0 <= NINETEEN) || LA123_0 == NINETY || LA123_0 == ONE || (LA123_0 >= SEVEN && LA123_0 <= SEVENTEEN) || (LA123_0 >= SEVENTY && LA123_0 <= SIXTEEN) || LA123_0 == SIXTY || LA123_0 == TEN || LA123_0 == THIRTEEN || LA123_0 == THIRTY || LA123_0 == THREE || LA123_0 == TWELVE || (LA123_0 >= TWENTY && LA123_0 <= TWO)) ) {
                    // Any number word in first position instead starts the hundreds-plus-decade
                    // form.
                    alt123 = 2;
                }
                else {
                    NoViableAltException nvae_d123s0 =
                        new NoViableAltException("", 120, 0, input, 1);

                    throw nvae_d123s0;
                }
                switch (alt123) {
                    case 1 :
                        // DateReferenceGrammarEnUs.g:330:4: tens_decade
                        {
                        PushFollow(Follow._tens_decade_in_decade_in_words3127);
                        tens_decade7 = tens_decade();
                        PopFollow();

                        result = tens_decade7;
                        }
                        break;
                    case 2 :
                        // DateReferenceGrammarEnUs.g:332:5: two_or_one_digit_cardinal pre_hundred_decade
                        {
                        PushFollow(Follow._two_or_one_digit_cardinal_in_decade_in_words3140);
                        two_or_one_digit_cardinal8 = two_or_one_digit_cardinal();
                        PopFollow();

                        int alt122 = 3;
                        int LA122_0 = input.LA(1);

                        // After WS, a second token decides the branch. HUNDRED chooses the WS
                        // HUNDRED WS separator, a tens-decade word chooses plain WS, and anything
                        // else throws. A DASH chooses the dash separator without any further
                        // lookahead.
                        if ( (LA122_0 == WS) ) {
                            int LA122_1 = input.LA(2);

                            if ( (LA122_1 == HUNDRED) ) {
                                alt122 = 3;
                            }
                            else if ( (LA122_1 == EIGHTIES || LA122_1 == FIFTIES || LA122_1 == FORTIES || LA122_1 == NINETIES || LA122_1 == SEVENTIES || LA122_1 == SIXTIES || LA122_1 == TENS || LA122_1 == THIRTIES || LA122_1 == TWENTIES) ) {
                                alt122 = 1;
                            }
                            else {
                                NoViableAltException nvae_d122s1 =
                                    new NoViableAltException("", 119, 1, input, 2);

                                throw nvae_d122s1;
                            }
                        }
                        else if ( (LA122_0 == DASH) ) {
                            alt122 = 2;
                        }
                        else {
                            NoViableAltException nvae_d122s0 =
                                new NoViableAltException("", 119, 0, input, 1);

                            throw nvae_d122s0;
                        }
                        switch (alt122) {
                            case 1 :
                                // DateReferenceGrammarEnUs.g:332:9: WS
                                {
                                Match(input,WS,Follow._WS_in_decade_in_words3143); 

                                }
                                break;
                            case 2 :
                                // DateReferenceGrammarEnUs.g:332:14: DASH
                                {
                                Match(input,DASH,Follow._DASH_in_decade_in_words3147); 

                                }
                                break;
                            case 3 :
                                // DateReferenceGrammarEnUs.g:332:18: WS HUNDRED WS
                                {
                                // The longer separator is three tokens, so HUNDRED and a second WS
                                // must both follow before tens_decade is read.
                                Match(input,WS,Follow._WS_in_decade_in_words3151); 
                                Match(input,HUNDRED,Follow._HUNDRED_in_decade_in_words3153); 
                                Match(input,WS,Follow._WS_in_decade_in_words3155); 

                                }
                                break;

                        }

                        PushFollow(Follow._tens_decade_in_decade_in_words3162);
                        tens_decade7 = tens_decade();
                        PopFollow();

                        // The cardinal supplies the hundreds. For example, a cardinal of 19 and a
                        // tens_decade value of 60 give 19 * 100 + 60 = 1960. All three separator
                        // forms produce the same arithmetic.
                        result = two_or_one_digit_cardinal8 * 100 + tens_decade7;
                        }
                        break;

                }
            }
            catch (RecognitionException re) {
                // Recovery leaves result at 0 when an exception interrupts either form, because
                // result is assigned only at the end of each alternative.
                ReportError(re);
                Recover(input, re);
            }
            finally {
            }
            return result;
        }
        #endregion
    }
}
