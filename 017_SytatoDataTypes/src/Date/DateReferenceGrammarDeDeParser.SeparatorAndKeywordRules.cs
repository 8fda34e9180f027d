/*
 * Recognizes short separator and keyword sequences inside date references: range and uncertainty
 * separators, era markers, the century, circa and millennium keywords, endings after a word, the
 * words handled by early, half, middle and late, and several single-token sets. Each rule peeks at
 * one to four tokens with input.LA to pick an alternative, then consumes tokens with Match or
 * Consume; no rule returns a value. The rules ad, bc, century, circa and millennium write into the
 * entry on top of date_stack, so they rely on a caller having pushed an entry there. Every rule
 * catches its own RecognitionException, reports it and resynchronizes, so a recognition error
 * inside a nested rule does not propagate to its caller.
 */
namespace Sytato.DataTypes.Date {
    internal partial class DateReferenceGrammarDeDeParser : DateReferenceGrammarParserBase {
        #region DFAs

        /// <summary>
        /// Sets up the lookahead automata this parser uses for its larger decisions. Each of DFA1,
        /// DFA14, DFA40 and DFA41 is built with a reference to this parser.
        /// </summary>
        protected override void InitDFAs() {
            // The base setup runs first. If it also assigns any of these four fields, the objects
            // created below replace its values because they are written afterwards.
            base.InitDFAs();
            this.dfa1 = new DFA1(this);
            this.dfa14 = new DFA14(this);
            this.dfa40 = new DFA40(this);
            this.dfa41 = new DFA41(this);
        }

        #endregion

        #region Rules

        // $ANTLR start "range_separator"
        [Antlr.Runtime.GrammarRule("range_separator")]
        private void range_separator() {
            // Recognizes one of four separators: WS DASH WS, a bare DASH, WS TO WS, or WS TO WS
            // UP_TO WS. Prediction peeks up to four tokens ahead without consuming anything, and
            // the switch below then matches the chosen sequence. A RecognitionException from
            // either step lands in the catch at the end of the method.
            try {
                // Holds the chosen alternative. Every path through the prediction below either
                // assigns it or throws, so the initial 4 never drives the switch by itself.
                int alt108 = 4;
                try {
                    // LA only peeks. The input position does not move until the switch matches
                    // tokens.
                    int LA108_0 = this.input.LA(1);

                    // A leading WS is shared by alternatives 1, 3 and 4, so the second token has
                    // to decide between DASH and TO.
                    if ((LA108_0 == DateReferenceGrammarDeDeParser.WS)) {
                        int LA108_1 = this.input.LA(2);

                        // WS DASH is enough to choose alternative 1. The WS after DASH is not
                        // checked here, so WS DASH followed by any other token fails later in
                        // Match rather than during prediction.
                        if ((LA108_1 == DateReferenceGrammarDeDeParser.DASH)) {
                            alt108 = 1;
                        }
                        else
                            if ((LA108_1 == DateReferenceGrammarDeDeParser.TO)) {
                                // After WS TO, both TO alternatives need WS as the third token.
                                // Anything else fails prediction at this point.
                                if ((this.input.LA(3) == DateReferenceGrammarDeDeParser.WS)) {
                                    int LA108_4 = this.input.LA(4);

                                    // Example: WS TO WS UP_TO chooses alternative 4, which then
                                    // also requires a fifth token, WS, when it is matched.
                                    if ((LA108_4 == DateReferenceGrammarDeDeParser.UP_TO)) {
                                        alt108 = 4;
                                    }
                                    else
                                        if (((LA108_4 >= 4) && (LA108_4 <= 5)) || ((LA108_4 >= 8) && (LA108_4 <= 12))
                                            || (LA108_4 == 14) || (LA108_4 == 16) || (LA108_4 == 22) || (LA108_4 == 25) || (LA108_4 == 27)
                                            || ((LA108_4 >= 29) && (LA108_4 <= 31)) || ((LA108_4 >= 33) && (LA108_4 <= 34))
                                            || ((LA108_4 >= 36) && (LA108_4 <= 40)) || ((LA108_4 >= 51) && (LA108_4 <= 52))
                                            || ((LA108_4 >= 54) && (LA108_4 <= 57)) || (LA108_4 == 61) || (LA108_4 == 71)
                                            || ((LA108_4 >= 75) && (LA108_4 <= 78)) || ((LA108_4 >= 80) && (LA108_4 <= 81))
                                            || ((LA108_4 >= 84) && (LA108_4 <= 85)) || ((LA108_4 >= 87) && (LA108_4 <= 89))
                                            || (LA108_4 == 91) || ((LA108_4 >= 96) && (LA108_4 <= 99))
                                            || ((LA108_4 >= 103) && (LA108_4 <= 110)) || ((LA108_4 >= 112) && (LA108_4 <= 114))
                                            || ((LA108_4 >= 117) && (LA108_4 <= 118)) || ((LA108_4 >= 120) && (LA108_4 <= 122))) {
                                            alt108 = 3;
                                        }
                                        else {
                                            // The numeric arguments identify this decision and the
                                            // lookahead state in which no alternative fit. The
                                            // exception is caught at the bottom of this method,
                                            // not by the caller.
                                            throw new Antlr.Runtime.NoViableAltException("", 108, 5, this.input, 4);
                                        }
                                }
                                else {
                                    // Reached for WS TO followed by any token other than WS.
                                    throw new Antlr.Runtime.NoViableAltException("", 108, 4, this.input, 3);
                                }
                            }
                            else {
                                // Reached for WS followed by anything but DASH or TO.
                                throw new Antlr.Runtime.NoViableAltException("", 108, 1, this.input, 2);
                            }
                    }
                    else
                        if ((LA108_0 == DateReferenceGrammarDeDeParser.DASH)) {
                            // A DASH with no space before it is a complete separator on its own.
                            alt108 = 2;
                        }
                        else {
                            // Neither WS nor DASH can start a range separator.
                            throw new Antlr.Runtime.NoViableAltException("", 108, 0, this.input, 1);
                        }
                }
                finally {
                }

                // Each Match consumes the expected token type. On a mismatch, Match hands the
                // problem to the runtime's recovery, which can throw a RecognitionException.
                // Alternatives 1 and 4 each require one token beyond those prediction examined.
                switch (alt108) {
                    case 1: {
                            // The Follow sets passed to Match are static token sets. The runtime
                            // uses them to resynchronize after a mismatch at that exact position.
                            this.Match(this.input, DateReferenceGrammarDeDeParser.WS, DateReferenceGrammarDeDeParser.Follow._WS_in_range_separator2793);
                            this.Match(this.input, DateReferenceGrammarDeDeParser.DASH, DateReferenceGrammarDeDeParser.Follow._DASH_in_range_separator2795);
                            this.Match(this.input, DateReferenceGrammarDeDeParser.WS, DateReferenceGrammarDeDeParser.Follow._WS_in_range_separator2797);
                        }
                        break;
                    case 2: {
                            // Single-token alternative: the DASH seen at LA(1) is consumed and
                            // nothing else.
                            this.Match(this.input, DateReferenceGrammarDeDeParser.DASH, DateReferenceGrammarDeDeParser.Follow._DASH_in_range_separator2802);
                        }
                        break;
                    case 3: {
                            // Consumes the three tokens that prediction already checked. The
                            // fourth token, which was in the fixed set, stays unconsumed.
                            this.Match(this.input, DateReferenceGrammarDeDeParser.WS, DateReferenceGrammarDeDeParser.Follow._WS_in_range_separator2807);
                            this.Match(this.input, DateReferenceGrammarDeDeParser.TO, DateReferenceGrammarDeDeParser.Follow._TO_in_range_separator2809);
                            this.Match(this.input, DateReferenceGrammarDeDeParser.WS, DateReferenceGrammarDeDeParser.Follow._WS_in_range_separator2811);
                        }
                        break;
                    case 4: {
                            // Five tokens in all. The final WS was never looked at during
                            // prediction and is enforced only here.
                            this.Match(this.input, DateReferenceGrammarDeDeParser.WS, DateReferenceGrammarDeDeParser.Follow._WS_in_range_separator2816);
                            this.Match(this.input, DateReferenceGrammarDeDeParser.TO, DateReferenceGrammarDeDeParser.Follow._TO_in_range_separator2818);
                            this.Match(this.input, DateReferenceGrammarDeDeParser.WS, DateReferenceGrammarDeDeParser.Follow._WS_in_range_separator2820);
                            this.Match(this.input, DateReferenceGrammarDeDeParser.UP_TO, DateReferenceGrammarDeDeParser.Follow._UP_TO_in_range_separator2822);
                            this.Match(this.input, DateReferenceGrammarDeDeParser.WS, DateReferenceGrammarDeDeParser.Follow._WS_in_range_separator2824);
                        }
                        break;
                }
            }
            catch (Antlr.Runtime.RecognitionException re) {
                // ReportError records the problem; the runtime keeps it quiet while
                // state.errorRecovery is already set. Recover then skips input toward a
                // resynchronization point, so the caller continues as if this rule had returned
                // normally.
                this.ReportError(re);
                this.Recover(this.input, re);
            }
            finally {
            }
            // The rule yields nothing. Its only effect is the tokens it consumed.
            return;
        }

        // $ANTLR end "range_separator"

        // $ANTLR start "uncertainty_separator"
        [Antlr.Runtime.GrammarRule("uncertainty_separator")]
        private void uncertainty_separator() {
            // Recognizes WS SLASH WS, a bare SLASH, or WS OR WS, deciding from at most two tokens
            // of lookahead.
            try {
                // Every prediction path below assigns this or throws, so the initial 3 is never
                // used unchecked.
                int alt109 = 3;
                try {
                    int LA109_0 = this.input.LA(1);

                    // WS starts both spaced forms, so the second token chooses between SLASH and
                    // OR.
                    if ((LA109_0 == DateReferenceGrammarDeDeParser.WS)) {
                        int LA109_1 = this.input.LA(2);

                        // Example: WS SLASH chooses alternative 1. The closing WS is required
                        // later by Match but is not looked at here.
                        if ((LA109_1 == DateReferenceGrammarDeDeParser.SLASH)) {
                            alt109 = 1;
                        }
                        else
                            if ((LA109_1 == DateReferenceGrammarDeDeParser.OR)) {
                                // WS OR chooses alternative 3 without checking the WS that must
                                // follow OR.
                                alt109 = 3;
                            }
                            else {
                                // Reached for WS followed by anything other than SLASH or OR.
                                throw new Antlr.Runtime.NoViableAltException("", 109, 1, this.input, 2);
                            }
                    }
                    else
                        if ((LA109_0 == DateReferenceGrammarDeDeParser.SLASH)) {
                            // A SLASH with no leading space is the whole separator.
                            alt109 = 2;
                        }
                        else {
                            // No other first token can start an uncertainty separator.
                            throw new Antlr.Runtime.NoViableAltException("", 109, 0, this.input, 1);
                        }
                }
                finally {
                }
                // Matches the chosen sequence. Only alternative 2 is a single token; the spaced
                // forms each consume three.
                switch (alt109) {
                    case 1: {
                            this.Match(this.input, DateReferenceGrammarDeDeParser.WS, DateReferenceGrammarDeDeParser.Follow._WS_in_uncertainty_separator2835);
                            this.Match(this.input, DateReferenceGrammarDeDeParser.SLASH, DateReferenceGrammarDeDeParser.Follow._SLASH_in_uncertainty_separator2837);
                            this.Match(this.input, DateReferenceGrammarDeDeParser.WS, DateReferenceGrammarDeDeParser.Follow._WS_in_uncertainty_separator2839);
                        }
                        break;
                    case 2: {
                            this.Match(this.input, DateReferenceGrammarDeDeParser.SLASH, DateReferenceGrammarDeDeParser.Follow._SLASH_in_uncertainty_separator2844);
                        }
                        break;
                    case 3: {
                            // A mismatch on the trailing WS here goes through the same catch, so
                            // the caller sees no exception.
                            this.Match(this.input, DateReferenceGrammarDeDeParser.WS, DateReferenceGrammarDeDeParser.Follow._WS_in_uncertainty_separator2849);
                            this.Match(this.input, DateReferenceGrammarDeDeParser.OR, DateReferenceGrammarDeDeParser.Follow._OR_in_uncertainty_separator2851);
                            this.Match(this.input, DateReferenceGrammarDeDeParser.WS, DateReferenceGrammarDeDeParser.Follow._WS_in_uncertainty_separator2853);
                        }
                        break;
                }
            }
            catch (Antlr.Runtime.RecognitionException re) {
                // The same reporting and resynchronization as in range_separator.
                this.ReportError(re);
                this.Recover(this.input, re);
            }
            finally {
            }
            return;
        }

        // $ANTLR end "uncertainty_separator"

        // $ANTLR start "about"
        [Antlr.Runtime.GrammarRule("about")]
        private void about() {
            // Chooses among ABOUT, AFTER, APPROXIMATELY and the circa forms using the first token
            // alone.
            try {
                int alt110 = 4;
                // CA, CIRCA and LETTER_C all lead into circa, which looks further ahead to tell
                // its two LETTER_C forms apart.
                switch (this.input.LA(1)) {
                    case DateReferenceGrammarDeDeParser.ABOUT: {
                            alt110 = 1;
                        }
                        break;
                    case DateReferenceGrammarDeDeParser.AFTER: {
                            alt110 = 2;
                        }
                        break;
                    case DateReferenceGrammarDeDeParser.APPROXIMATELY: {
                            alt110 = 3;
                        }
                        break;
                    case DateReferenceGrammarDeDeParser.CA:
                    case DateReferenceGrammarDeDeParser.CIRCA:
                    case DateReferenceGrammarDeDeParser.LETTER_C: {
                            alt110 = 4;
                        }
                        break;
                    default: {
                            // Any other first token has no alternative in this rule.
                            throw new Antlr.Runtime.NoViableAltException("", 110, 0, this.input, 1);
                        }
                }

                // Only alternative 4 can change the score, through circa. The three single-keyword
                // matches leave date_stack untouched.
                switch (alt110) {
                    case 1: {
                            // A one-token match: no optional parts and no state changes.
                            this.Match(this.input, DateReferenceGrammarDeDeParser.ABOUT, DateReferenceGrammarDeDeParser.Follow._ABOUT_in_about2863);
                        }
                        break;
                    case 2: {
                            this.Match(this.input, DateReferenceGrammarDeDeParser.AFTER, DateReferenceGrammarDeDeParser.Follow._AFTER_in_about2867);
                        }
                        break;
                    case 3: {
                            this.Match(this.input, DateReferenceGrammarDeDeParser.APPROXIMATELY, DateReferenceGrammarDeDeParser.Follow._APPROXIMATELY_in_about2871);
                        }
                        break;
                    case 4: {
                            // PushFollow records what may follow circa at this point, so recovery
                            // inside circa can resynchronize. PopFollow restores the stack
                            // afterwards. Because circa catches its own RecognitionException, a
                            // recognition error inside it still lets control reach PopFollow.
                            this.PushFollow(DateReferenceGrammarDeDeParser.Follow._circa_in_about2875);
                            this.circa();
                            this.PopFollow();
                        }
                        break;
                }
            }
            catch (Antlr.Runtime.RecognitionException re) {
                this.ReportError(re);
                this.Recover(this.input, re);
            }
            finally {
            }
            return;
        }

        // $ANTLR end "about"

        // $ANTLR start "ad"
        [Antlr.Runtime.GrammarRule("ad")]
        private void ad() {
            // Recognizes era markers, chosen by the first token: LETTER_N PERIOD WS CHRIST PERIOD;
            // LETTER_A PERIOD, optional WS, LETTER_D PERIOD; CE with an optional PERIOD; or
            // LETTER_C PERIOD, optional WS, LETTER_E PERIOD.
            try {
                int alt114 = 4;
                try {
                    // Each start token belongs to exactly one alternative, so no deeper lookahead
                    // is needed.
                    switch (this.input.LA(1)) {
                        case DateReferenceGrammarDeDeParser.LETTER_N: {
                                alt114 = 1;
                            }
                            break;
                        case DateReferenceGrammarDeDeParser.LETTER_A: {
                                alt114 = 2;
                            }
                            break;
                        case DateReferenceGrammarDeDeParser.CE: {
                                alt114 = 3;
                            }
                            break;
                        case DateReferenceGrammarDeDeParser.LETTER_C: {
                                alt114 = 4;
                            }
                            break;
                        default: {
                                // Any other first token fails here, and the date-state update at
                                // the end of the method is skipped.
                                throw new Antlr.Runtime.NoViableAltException("", 114, 0, this.input, 1);
                            }
                    }

                }
                finally {
                }

                switch (alt114) {
                    case 1: {
                            // Five required tokens. In this form the WS between the two parts is
                            // mandatory, unlike the optional WS in alternatives 2 and 4.
                            this.Match(this.input, DateReferenceGrammarDeDeParser.LETTER_N, DateReferenceGrammarDeDeParser.Follow._LETTER_N_in_ad2884);
                            this.Match(this.input, DateReferenceGrammarDeDeParser.PERIOD, DateReferenceGrammarDeDeParser.Follow._PERIOD_in_ad2886);
                            this.Match(this.input, DateReferenceGrammarDeDeParser.WS, DateReferenceGrammarDeDeParser.Follow._WS_in_ad2888);
                            this.Match(this.input, DateReferenceGrammarDeDeParser.CHRIST, DateReferenceGrammarDeDeParser.Follow._CHRIST_in_ad2890);
                            this.Match(this.input, DateReferenceGrammarDeDeParser.PERIOD, DateReferenceGrammarDeDeParser.Follow._PERIOD_in_ad2892);
                        }
                        break;
                    case 2: {
                            this.Match(this.input, DateReferenceGrammarDeDeParser.LETTER_A, DateReferenceGrammarDeDeParser.Follow._LETTER_A_in_ad2896);
                            this.Match(this.input, DateReferenceGrammarDeDeParser.PERIOD, DateReferenceGrammarDeDeParser.Follow._PERIOD_in_ad2898);
                            // Optional WS: it is taken only if the next token is WS. Otherwise
                            // alt112 stays 2, no case matches, and control goes straight to the
                            // LETTER_D match.
                            int alt112 = 2;
                            try {
                                int LA112_0 = this.input.LA(1);

                                if ((LA112_0 == DateReferenceGrammarDeDeParser.WS)) {
                                    alt112 = 1;
                                }
                            }
                            finally {
                            }
                            switch (alt112) {
                                case 1: {
                                        this.Match(this.input, DateReferenceGrammarDeDeParser.WS, DateReferenceGrammarDeDeParser.Follow._WS_in_ad2900);
                                    }
                                    break;
                            }

                            // Example: A . D . and A . WS D . are both accepted. A . followed by
                            // another token fails here.
                            this.Match(this.input, DateReferenceGrammarDeDeParser.LETTER_D, DateReferenceGrammarDeDeParser.Follow._LETTER_D_in_ad2903);
                            this.Match(this.input, DateReferenceGrammarDeDeParser.PERIOD, DateReferenceGrammarDeDeParser.Follow._PERIOD_in_ad2905);
                        }
                        break;
                    case 3: {
                            this.Match(this.input, DateReferenceGrammarDeDeParser.CE, DateReferenceGrammarDeDeParser.Follow._CE_in_ad2909);
                            // The PERIOD after CE is optional. With any other next token, the CE
                            // alone completes the marker.
                            int alt113 = 2;
                            try {
                                int LA113_0 = this.input.LA(1);

                                if ((LA113_0 == DateReferenceGrammarDeDeParser.PERIOD)) {
                                    alt113 = 1;
                                }
                            }
                            finally {
                            }
                            switch (alt113) {
                                case 1: {
                                        this.Match(this.input, DateReferenceGrammarDeDeParser.PERIOD, DateReferenceGrammarDeDeParser.Follow._PERIOD_in_ad2911);
                                    }
                                    break;
                            }

                        }
                        break;
                    case 4: {
                            this.Match(this.input, DateReferenceGrammarDeDeParser.LETTER_C, DateReferenceGrammarDeDeParser.Follow._LETTER_C_in_ad2916);
                            this.Match(this.input, DateReferenceGrammarDeDeParser.PERIOD, DateReferenceGrammarDeDeParser.Follow._PERIOD_in_ad2918);
                            // Same optional-WS pattern as alternative 2: C . E . and C . WS E .
                            // are both accepted.
                            int alt115 = 2;
                            try {
                                int LA115_0 = this.input.LA(1);

                                if ((LA115_0 == DateReferenceGrammarDeDeParser.WS)) {
                                    alt115 = 1;
                                }
                            }
                            finally {
                            }
                            switch (alt115) {
                                case 1: {
                                        this.Match(this.input, DateReferenceGrammarDeDeParser.WS, DateReferenceGrammarDeDeParser.Follow._WS_in_ad2920);
                                    }
                                    break;
                            }

                            this.Match(this.input, DateReferenceGrammarDeDeParser.LETTER_E, DateReferenceGrammarDeDeParser.Follow._LETTER_E_in_ad2923);
                            this.Match(this.input, DateReferenceGrammarDeDeParser.PERIOD, DateReferenceGrammarDeDeParser.Follow._PERIOD_in_ad2925);
                        }
                        break;
                }
                {
                    // Runs only when the chosen sequence matched without a RecognitionException,
                    // because a throw jumps to the catch and skips this block. It flags the date
                    // on top of date_stack as year qualified.
                    this.date_stack.Peek().isYearQualified = true;
                    // Passes the weight 100 and the score by ref. Using ref on Peek().score is
                    // legal only when the stacked entry is a class instance and score is a field,
                    // so whatever AdjustScore writes lands in that stacked entry.
                    AdjustScore(100, ref this.date_stack.Peek().score);
                }
            }
            catch (Antlr.Runtime.RecognitionException re) {
                this.ReportError(re);
                this.Recover(this.input, re);
            }
            finally {
            }
            return;
        }

        // $ANTLR end "ad"

        // $ANTLR start "bc"
        [Antlr.Runtime.GrammarRule("bc")]
        private void bc() {
            // Recognizes LETTER_V PERIOD WS CHRIST PERIOD; LETTER_B PERIOD, optional WS, LETTER_C
            // PERIOD, optional LETTER_E PERIOD; or BCE with an optional PERIOD. The first token
            // chooses among them.
            try {
                int alt118 = 3;
                try {
                    switch (this.input.LA(1)) {
                        case DateReferenceGrammarDeDeParser.LETTER_V: {
                                alt118 = 1;
                            }
                            break;
                        case DateReferenceGrammarDeDeParser.LETTER_B: {
                                alt118 = 2;
                            }
                            break;
                        case DateReferenceGrammarDeDeParser.BCE: {
                                alt118 = 3;
                            }
                            break;
                        default: {
                                // Any other first token fails, so isYearQualified and the score
                                // are left as they were.
                                throw new Antlr.Runtime.NoViableAltException("", 118, 0, this.input, 1);
                            }
                    }

                }
                finally {
                }

                switch (alt118) {
                    case 1: {
                            // All five tokens are required, mirroring the first form in ad.
                            this.Match(this.input, DateReferenceGrammarDeDeParser.LETTER_V, DateReferenceGrammarDeDeParser.Follow._LETTER_V_in_bc2938);
                            this.Match(this.input, DateReferenceGrammarDeDeParser.PERIOD, DateReferenceGrammarDeDeParser.Follow._PERIOD_in_bc2940);
                            this.Match(this.input, DateReferenceGrammarDeDeParser.WS, DateReferenceGrammarDeDeParser.Follow._WS_in_bc2942);
                            this.Match(this.input, DateReferenceGrammarDeDeParser.CHRIST, DateReferenceGrammarDeDeParser.Follow._CHRIST_in_bc2944);
                            this.Match(this.input, DateReferenceGrammarDeDeParser.PERIOD, DateReferenceGrammarDeDeParser.Follow._PERIOD_in_bc2946);
                        }
                        break;
                    case 2: {
                            this.Match(this.input, DateReferenceGrammarDeDeParser.LETTER_B, DateReferenceGrammarDeDeParser.Follow._LETTER_B_in_bc2950);
                            this.Match(this.input, DateReferenceGrammarDeDeParser.PERIOD, DateReferenceGrammarDeDeParser.Follow._PERIOD_in_bc2952);
                            // Optional WS between B. and C., decided by peeking at one token.
                            int alt116 = 2;
                            try {
                                int LA116_0 = this.input.LA(1);

                                if ((LA116_0 == DateReferenceGrammarDeDeParser.WS)) {
                                    alt116 = 1;
                                }
                            }
                            finally {
                            }
                            switch (alt116) {
                                case 1: {
                                        this.Match(this.input, DateReferenceGrammarDeDeParser.WS, DateReferenceGrammarDeDeParser.Follow._WS_in_bc2954);
                                    }
                                    break;
                            }

                            this.Match(this.input, DateReferenceGrammarDeDeParser.LETTER_C, DateReferenceGrammarDeDeParser.Follow._LETTER_C_in_bc2957);
                            this.Match(this.input, DateReferenceGrammarDeDeParser.PERIOD, DateReferenceGrammarDeDeParser.Follow._PERIOD_in_bc2959);
                            // The E. suffix is predicted from LETTER_E alone. Once LETTER_E is
                            // seen, the PERIOD after it is mandatory. Example: B . C . takes
                            // neither optional part, while B . WS C . E . takes both.
                            int alt117 = 2;
                            try {
                                int LA117_0 = this.input.LA(1);

                                if ((LA117_0 == DateReferenceGrammarDeDeParser.LETTER_E)) {
                                    alt117 = 1;
                                }
                            }
                            finally {
                            }
                            switch (alt117) {
                                case 1: {
                                        this.Match(this.input, DateReferenceGrammarDeDeParser.LETTER_E, DateReferenceGrammarDeDeParser.Follow._LETTER_E_in_bc2962);
                                        this.Match(this.input, DateReferenceGrammarDeDeParser.PERIOD, DateReferenceGrammarDeDeParser.Follow._PERIOD_in_bc2964);
                                    }
                                    break;
                            }

                        }
                        break;
                    case 3: {
                            this.Match(this.input, DateReferenceGrammarDeDeParser.BCE, DateReferenceGrammarDeDeParser.Follow._BCE_in_bc2970);
                            // The PERIOD after BCE is optional and is consumed only if it is the
                            // next token.
                            int alt119 = 2;
                            try {
                                int LA119_0 = this.input.LA(1);

                                if ((LA119_0 == DateReferenceGrammarDeDeParser.PERIOD)) {
                                    alt119 = 1;
                                }
                            }
                            finally {
                            }
                            switch (alt119) {
                                case 1: {
                                        this.Match(this.input, DateReferenceGrammarDeDeParser.PERIOD, DateReferenceGrammarDeDeParser.Follow._PERIOD_in_bc2972);
                                    }
                                    break;
                            }

                        }
                        break;
                }
                {
                    // Same date-state update as in ad, reached only after a successful match of
                    // any alternative.
                    this.date_stack.Peek().isYearQualified = true;
                    // Both era rules pass the same weight of 100.
                    AdjustScore(100, ref this.date_stack.Peek().score);
                }
            }
            catch (Antlr.Runtime.RecognitionException re) {
                this.ReportError(re);
                this.Recover(this.input, re);
            }
            finally {
            }
            return;
        }

        // $ANTLR end "bc"

        // $ANTLR start "century"
        [Antlr.Runtime.GrammarRule("century")]
        private void century() {
            // Accepts one of six keyword tokens. JH and JAHRH must be followed by PERIOD; the four
            // longer forms stand alone.
            try {
                int alt119 = 6;
                try {
                    switch (this.input.LA(1)) {
                        case DateReferenceGrammarDeDeParser.JH: {
                                alt119 = 1;
                            }
                            break;
                        case DateReferenceGrammarDeDeParser.JAHRH: {
                                alt119 = 2;
                            }
                            break;
                        case DateReferenceGrammarDeDeParser.JAHRHUNDERT: {
                                alt119 = 3;
                            }
                            break;
                        case DateReferenceGrammarDeDeParser.JAHRHUNDERTS: {
                                alt119 = 4;
                            }
                            break;
                        case DateReferenceGrammarDeDeParser.JAHRHUNDERTE: {
                                alt119 = 5;
                            }
                            break;
                        case DateReferenceGrammarDeDeParser.JAHRHUNDERTEN: {
                                alt119 = 6;
                            }
                            break;
                        default: {
                                throw new Antlr.Runtime.NoViableAltException("", 119, 0, this.input, 1);
                            }
                    }

                }
                finally {
                }

                switch (alt119) {
                    case 1: {
                            // Example: JH PERIOD succeeds, while JH followed by any other token
                            // fails in the second Match.
                            this.Match(this.input, DateReferenceGrammarDeDeParser.JH, DateReferenceGrammarDeDeParser.Follow._JH_in_century2987);
                            this.Match(this.input, DateReferenceGrammarDeDeParser.PERIOD, DateReferenceGrammarDeDeParser.Follow._PERIOD_in_century2989);
                        }
                        break;
                    case 2: {
                            this.Match(this.input, DateReferenceGrammarDeDeParser.JAHRH, DateReferenceGrammarDeDeParser.Follow._JAHRH_in_century2993);
                            this.Match(this.input, DateReferenceGrammarDeDeParser.PERIOD, DateReferenceGrammarDeDeParser.Follow._PERIOD_in_century2995);
                        }
                        break;
                    case 3: {
                            this.Match(this.input, DateReferenceGrammarDeDeParser.JAHRHUNDERT, DateReferenceGrammarDeDeParser.Follow._JAHRHUNDERT_in_century2999);
                        }
                        break;
                    case 4: {
                            this.Match(this.input, DateReferenceGrammarDeDeParser.JAHRHUNDERTS, DateReferenceGrammarDeDeParser.Follow._JAHRHUNDERTS_in_century3003);
                        }
                        break;
                    case 5: {
                            this.Match(this.input, DateReferenceGrammarDeDeParser.JAHRHUNDERTE, DateReferenceGrammarDeDeParser.Follow._JAHRHUNDERTE_in_century3007);
                        }
                        break;
                    case 6: {
                            this.Match(this.input, DateReferenceGrammarDeDeParser.JAHRHUNDERTEN, DateReferenceGrammarDeDeParser.Follow._JAHRHUNDERTEN_in_century3011);
                        }
                        break;
                }

                // Runs after every alternative that matched without throwing, passing 80 for the
                // top date. Unlike ad and bc, this rule does not set isYearQualified.
                AdjustScore(80, ref this.date_stack.Peek().score);
            }
            catch (Antlr.Runtime.RecognitionException re) {
                this.ReportError(re);
                this.Recover(this.input, re);
            }
            finally {
            }
            return;
        }

        // $ANTLR end "century"

        // $ANTLR start "circa"
        [Antlr.Runtime.GrammarRule("circa")]
        private void circa() {
            // Recognizes CIRCA, CA with an optional PERIOD, LETTER_C PERIOD LETTER_A PERIOD, or
            // LETTER_C PERIOD alone. The two LETTER_C forms need up to three tokens of lookahead
            // to separate.
            try {
                int alt121 = 4;
                try {
                    switch (this.input.LA(1)) {
                        case DateReferenceGrammarDeDeParser.CIRCA: {
                                alt121 = 1;
                            }
                            break;
                        case DateReferenceGrammarDeDeParser.CA: {
                                alt121 = 2;
                            }
                            break;
                        case DateReferenceGrammarDeDeParser.LETTER_C: {
                                // Both LETTER_C forms require PERIOD as the second token, so
                                // anything else fails before the third token is examined.
                                int LA121_3 = this.input.LA(2);

                                if ((LA121_3 == DateReferenceGrammarDeDeParser.PERIOD)) {
                                    int LA121_4 = this.input.LA(3);

                                    // Example: C . A chooses alternative 3, which also requires a
                                    // fourth token, PERIOD. C . WS chooses alternative 4, which
                                    // consumes only C . and leaves the WS for the caller.
                                    if ((LA121_4 == DateReferenceGrammarDeDeParser.LETTER_A)) {
                                        alt121 = 3;
                                    }
                                    else
                                        if ((LA121_4 == DateReferenceGrammarDeDeParser.WS)) {
                                            alt121 = 4;
                                        }
                                        else {
                                            // Reached for C . followed by anything other than
                                            // LETTER_A or WS.
                                            throw new Antlr.Runtime.NoViableAltException("", 121, 4, this.input, 3);
                                        }
                                }
                                else {
                                    throw new Antlr.Runtime.NoViableAltException("", 121, 3, this.input, 2);
                                }
                            }
                            break;
                        default: {
                                throw new Antlr.Runtime.NoViableAltException("", 121, 0, this.input, 1);
                            }
                    }

                }
                finally {
                }

                // Alternatives 1 to 3 each pass 80 to AdjustScore after matching. Alternative 4
                // leaves the score unchanged.
                switch (alt121) {
                    case 1: {
                            this.Match(this.input, DateReferenceGrammarDeDeParser.CIRCA, DateReferenceGrammarDeDeParser.Follow._CIRCA_in_circa3025);
                            // The score update follows the Match, so a mismatch on CIRCA skips it
                            // through the catch.
                            AdjustScore(80, ref this.date_stack.Peek().score);
                        }
                        break;
                    case 2: {
                            this.Match(this.input, DateReferenceGrammarDeDeParser.CA, DateReferenceGrammarDeDeParser.Follow._CA_in_circa3032);
                            // The PERIOD after CA is optional. The score update below runs either
                            // way, once CA itself has matched.
                            int alt120 = 2;
                            try {
                                int LA120_0 = this.input.LA(1);

                                if ((LA120_0 == DateReferenceGrammarDeDeParser.PERIOD)) {
                                    alt120 = 1;
                                }
                            }
                            finally {
                            }
                            switch (alt120) {
                                case 1: {
                                        this.Match(this.input, DateReferenceGrammarDeDeParser.PERIOD, DateReferenceGrammarDeDeParser.Follow._PERIOD_in_circa3034);
                                    }
                                    break;
                            }

                            AdjustScore(80, ref this.date_stack.Peek().score);
                        }
                        break;
                    case 3: {
                            this.Match(this.input, DateReferenceGrammarDeDeParser.LETTER_C, DateReferenceGrammarDeDeParser.Follow._LETTER_C_in_circa3042);
                            this.Match(this.input, DateReferenceGrammarDeDeParser.PERIOD, DateReferenceGrammarDeDeParser.Follow._PERIOD_in_circa3044);
                            this.Match(this.input, DateReferenceGrammarDeDeParser.LETTER_A, DateReferenceGrammarDeDeParser.Follow._LETTER_A_in_circa3046);
                            this.Match(this.input, DateReferenceGrammarDeDeParser.PERIOD, DateReferenceGrammarDeDeParser.Follow._PERIOD_in_circa3048);
                            AdjustScore(80, ref this.date_stack.Peek().score);
                        }
                        break;
                    case 4: {
                            // The WS seen at LA(3) during prediction is not consumed here; it is
                            // left for whatever rule follows.
                            this.Match(this.input, DateReferenceGrammarDeDeParser.LETTER_C, DateReferenceGrammarDeDeParser.Follow._LETTER_C_in_circa3055);
                            this.Match(this.input, DateReferenceGrammarDeDeParser.PERIOD, DateReferenceGrammarDeDeParser.Follow._PERIOD_in_circa3057);
                        }
                        break;
                }
            }
            catch (Antlr.Runtime.RecognitionException re) {
                this.ReportError(re);
                this.Recover(this.input, re);
            }
            finally {
            }
            return;
        }

        // $ANTLR end "circa"

        // $ANTLR start "declenation"
        [Antlr.Runtime.GrammarRule("declenation")]
        private void declenation() {
            // Accepts one ending token after a word, from ten alternatives. Token types 125, 127
            // and 129 share one alternative that delegates to years_suffex; every other start
            // token is matched on its own.
            try {
                int alt122 = 10;
                try {
                    // Most token types here appear only by number. The four letter tokens are the
                    // only named ones.
                    switch (this.input.LA(1)) {
                        case 125:
                        case 127:
                        case 129: {
                                alt122 = 1;
                            }
                            break;
                        case 128: {
                                alt122 = 2;
                            }
                            break;
                        case 130: {
                                alt122 = 3;
                            }
                            break;
                        case 123: {
                                alt122 = 4;
                            }
                            break;
                        case 124: {
                                alt122 = 5;
                            }
                            break;
                        case 126: {
                                alt122 = 6;
                            }
                            break;
                        case DateReferenceGrammarDeDeParser.LETTER_S: {
                                alt122 = 7;
                            }
                            break;
                        case DateReferenceGrammarDeDeParser.LETTER_E: {
                                alt122 = 8;
                            }
                            break;
                        case DateReferenceGrammarDeDeParser.LETTER_N: {
                                alt122 = 9;
                            }
                            break;
                        case DateReferenceGrammarDeDeParser.LETTER_R: {
                                alt122 = 10;
                            }
                            break;
                        default: {
                                // The callers half, late, middle and millennium test for a start
                                // token before calling, so this path mainly serves other entry
                                // points or recovery.
                                throw new Antlr.Runtime.NoViableAltException("", 122, 0, this.input, 1);
                            }
                    }

                }
                finally {
                }

                switch (alt122) {
                    case 1: {
                            // years_suffex checks the same three token types again with its own
                            // set test, so on this path its mismatch branch is not taken.
                            this.PushFollow(DateReferenceGrammarDeDeParser.Follow._years_suffex_in_declenation3067);
                            this.years_suffex();
                            this.PopFollow();
                        }
                        break;
                    case 2: {
                            // A single numbered token type, consumed with its own Follow set.
                            this.Match(this.input, 128, DateReferenceGrammarDeDeParser.Follow._128_in_declenation3071);
                        }
                        break;
                    case 3: {
                            this.Match(this.input, 130, DateReferenceGrammarDeDeParser.Follow._130_in_declenation3075);
                        }
                        break;
                    case 4: {
                            this.Match(this.input, 123, DateReferenceGrammarDeDeParser.Follow._123_in_declenation3079);
                        }
                        break;
                    case 5: {
                            this.Match(this.input, 124, DateReferenceGrammarDeDeParser.Follow._124_in_declenation3083);
                        }
                        break;
                    case 6: {
                            this.Match(this.input, 126, DateReferenceGrammarDeDeParser.Follow._126_in_declenation3087);
                        }
                        break;
                    case 7: {
                            // A single letter token. Because declenation consumes exactly one
                            // token, any text after it belongs to the caller.
                            this.Match(this.input, DateReferenceGrammarDeDeParser.LETTER_S, DateReferenceGrammarDeDeParser.Follow._LETTER_S_in_declenation3091);
                        }
                        break;
                    case 8: {
                            this.Match(this.input, DateReferenceGrammarDeDeParser.LETTER_E, DateReferenceGrammarDeDeParser.Follow._LETTER_E_in_declenation3095);
                        }
                        break;
                    case 9: {
                            this.Match(this.input, DateReferenceGrammarDeDeParser.LETTER_N, DateReferenceGrammarDeDeParser.Follow._LETTER_N_in_declenation3099);
                        }
                        break;
                    case 10: {
                            this.Match(this.input, DateReferenceGrammarDeDeParser.LETTER_R, DateReferenceGrammarDeDeParser.Follow._LETTER_R_in_declenation3103);
                        }
                        break;
                }
            }
            catch (Antlr.Runtime.RecognitionException re) {
                this.ReportError(re);
                this.Recover(this.input, re);
            }
            finally {
            }
            return;
        }

        // $ANTLR end "declenation"

        // $ANTLR start "definite_article"
        [Antlr.Runtime.GrammarRule("definite_article")]
        private void definite_article() {
            // Consumes one token if its type is 25, 30, 31 or 107. This checks set membership
            // directly instead of calling Match.
            try {
                {
                    if ((this.input.LA(1) == 25) || ((this.input.LA(1) >= 30) && (this.input.LA(1) <= 31))
                        || (this.input.LA(1) == 107)) {
                        // Consume takes the token without a Follow set. Clearing errorRecovery
                        // afterwards means the next error is reported rather than suppressed as
                        // part of an earlier recovery.
                        this.input.Consume();
                        this.state.errorRecovery = false;
                    }
                    else {
                        // A token outside the set raises MismatchedSetException with no expected
                        // set recorded. The catch below reports it and recovers from it.
                        Antlr.Runtime.MismatchedSetException mse = new Antlr.Runtime.MismatchedSetException(null, this.input);
                        throw mse;
                    }
                }
            }
            catch (Antlr.Runtime.RecognitionException re) {
                // The shared catch pattern: errors never propagate out of this rule to its caller.
                this.ReportError(re);
                this.Recover(this.input, re);
            }
            finally {
            }
            return;
        }

        // $ANTLR end "definite_article"

        // $ANTLR start "decade"
        [Antlr.Runtime.GrammarRule("decade")]
        private void decade() {
            // Requires exactly one DECADE token and changes no date state or score.
            try {
                {
                    this.Match(this.input, DateReferenceGrammarDeDeParser.DECADE, DateReferenceGrammarDeDeParser.Follow._DECADE_in_decade3128);
                }
            }
            catch (Antlr.Runtime.RecognitionException re) {
                this.ReportError(re);
                this.Recover(this.input, re);
            }
            finally {
            }
            return;
        }

        // $ANTLR end "decade"

        // $ANTLR start "early"
        [Antlr.Runtime.GrammarRule("early")]
        private void early() {
            try {
                {
                    // Consumes one token of type 14 or 33, with the same set test, Consume and
                    // errorRecovery reset as definite_article.
                    if ((this.input.LA(1) == 14) || (this.input.LA(1) == 33)) {
                        this.input.Consume();
                        this.state.errorRecovery = false;
                    }
                    else {
                        // Any other type fails and is reported and recovered from within this
                        // rule.
                        Antlr.Runtime.MismatchedSetException mse = new Antlr.Runtime.MismatchedSetException(null, this.input);
                        throw mse;
                    }
                }
            }
            catch (Antlr.Runtime.RecognitionException re) {
                this.ReportError(re);
                this.Recover(this.input, re);
            }
            finally {
            }
            return;
        }

        // $ANTLR end "early"

        // $ANTLR start "half"
        [Antlr.Runtime.GrammarRule("half")]
        private void half() {
            // Matches HALF followed by an optional declenation. No date state is changed.
            try {
                {
                    this.Match(this.input, DateReferenceGrammarDeDeParser.HALF, DateReferenceGrammarDeDeParser.Follow._HALF_in_half3149);
                    // The optional part is entered only when the next token can start a
                    // declenation: LETTER_E, LETTER_N, anything from LETTER_R to LETTER_S, or
                    // types 123 to 130. Every start token in declenation's switch passes this
                    // test.
                    int alt123 = 2;
                    try {
                        int LA123_0 = this.input.LA(1);

                        if ((LA123_0 == DateReferenceGrammarDeDeParser.LETTER_E) || (LA123_0 == DateReferenceGrammarDeDeParser.LETTER_N)
                            || ((LA123_0 >= DateReferenceGrammarDeDeParser.LETTER_R) && (LA123_0 <= DateReferenceGrammarDeDeParser.LETTER_S))
                            || ((LA123_0 >= 123) && (LA123_0 <= 130))) {
                            alt123 = 1;
                        }
                    }
                    finally {
                    }
                    // If alt123 is still 2, no case matches, so HALF alone is accepted and the
                    // next token is left for the caller.
                    switch (alt123) {
                        case 1: {
                                // declenation catches its own errors, so the paired PopFollow runs
                                // even if the ending fails to match.
                                this.PushFollow(DateReferenceGrammarDeDeParser.Follow._declenation_in_half3151);
                                this.declenation();
                                this.PopFollow();
                            }
                            break;
                    }

                }
            }
            catch (Antlr.Runtime.RecognitionException re) {
                this.ReportError(re);
                this.Recover(this.input, re);
            }
            finally {
            }
            return;
        }

        // $ANTLR end "half"

        // $ANTLR start "late"
        [Antlr.Runtime.GrammarRule("late")]
        private void late() {
            try {
                {
                    // Consumes one token of type 34, 56 or 57, then optionally a declenation, in
                    // the same way as half.
                    if ((this.input.LA(1) == 34) || ((this.input.LA(1) >= 56) && (this.input.LA(1) <= 57))) {
                        this.input.Consume();
                        this.state.errorRecovery = false;
                    }
                    else {
                        Antlr.Runtime.MismatchedSetException mse = new Antlr.Runtime.MismatchedSetException(null, this.input);
                        throw mse;
                    }
                }
                // Uses the same start-token test as half. A token outside it ends the rule after
                // the single consumed token.
                int alt124 = 2;
                try {
                    int LA124_0 = this.input.LA(1);

                    if ((LA124_0 == DateReferenceGrammarDeDeParser.LETTER_E) || (LA124_0 == DateReferenceGrammarDeDeParser.LETTER_N)
                        || ((LA124_0 >= DateReferenceGrammarDeDeParser.LETTER_R) && (LA124_0 <= DateReferenceGrammarDeDeParser.LETTER_S))
                        || ((LA124_0 >= 123) && (LA124_0 <= 130))) {
                        alt124 = 1;
                    }
                }
                finally {
                }
                switch (alt124) {
                    case 1: {
                            // The Follow set pushed here tells recovery inside declenation what
                            // may come after late.
                            this.PushFollow(DateReferenceGrammarDeDeParser.Follow._declenation_in_late3171);
                            this.declenation();
                            this.PopFollow();
                        }
                        break;
                }

            }
            catch (Antlr.Runtime.RecognitionException re) {
                this.ReportError(re);
                this.Recover(this.input, re);
            }
            finally {
            }
            return;
        }

        // $ANTLR end "late"

        // $ANTLR start "middle"
        [Antlr.Runtime.GrammarRule("middle")]
        private void middle() {
            try {
                {
                    // MIDDLE followed by an optional declenation, predicted exactly as in half. No
                    // score or date flag is touched.
                    this.Match(this.input, DateReferenceGrammarDeDeParser.MIDDLE, DateReferenceGrammarDeDeParser.Follow._MIDDLE_in_middle3178);
                    int alt125 = 2;
                    try {
                        int LA125_0 = this.input.LA(1);

                        if ((LA125_0 == DateReferenceGrammarDeDeParser.LETTER_E) || (LA125_0 == DateReferenceGrammarDeDeParser.LETTER_N)
                            || ((LA125_0 >= DateReferenceGrammarDeDeParser.LETTER_R) && (LA125_0 <= DateReferenceGrammarDeDeParser.LETTER_S))
                            || ((LA125_0 >= 123) && (LA125_0 <= 130))) {
                            alt125 = 1;
                        }
                    }
                    finally {
                    }
                    switch (alt125) {
                        case 1: {
                                this.PushFollow(DateReferenceGrammarDeDeParser.Follow._declenation_in_middle3180);
                                this.declenation();
                                this.PopFollow();
                            }
                            break;
                    }

                }
            }
            catch (Antlr.Runtime.RecognitionException re) {
                this.ReportError(re);
                this.Recover(this.input, re);
            }
            finally {
            }
            return;
        }

        // $ANTLR end "middle"

        // $ANTLR start "millennium"
        [Antlr.Runtime.GrammarRule("millennium")]
        private void millennium() {
            try {
                {
                    // MILLENNIUM, an optional declenation, then a score adjustment.
                    this.Match(this.input, DateReferenceGrammarDeDeParser.MILLENNIUM, DateReferenceGrammarDeDeParser.Follow._MILLENNIUM_in_millennium3189);
                    int alt126 = 2;
                    try {
                        int LA126_0 = this.input.LA(1);

                        // Same start-token test for declenation as in half, late and middle.
                        if ((LA126_0 == DateReferenceGrammarDeDeParser.LETTER_E) || (LA126_0 == DateReferenceGrammarDeDeParser.LETTER_N)
                            || ((LA126_0 >= DateReferenceGrammarDeDeParser.LETTER_R) && (LA126_0 <= DateReferenceGrammarDeDeParser.LETTER_S))
                            || ((LA126_0 >= 123) && (LA126_0 <= 130))) {
                            alt126 = 1;
                        }
                    }
                    finally {
                    }
                    switch (alt126) {
                        case 1: {
                                this.PushFollow(DateReferenceGrammarDeDeParser.Follow._declenation_in_millennium3191);
                                this.declenation();
                                this.PopFollow();
                            }
                            break;
                    }

                    // Passes 80 for the top date whether or not a declenation was present. A
                    // failure inside declenation is caught there, so this still runs; a
                    // RecognitionException on the MILLENNIUM match skips it.
                    AdjustScore(80, ref this.date_stack.Peek().score);
                }
            }
            catch (Antlr.Runtime.RecognitionException re) {
                this.ReportError(re);
                this.Recover(this.input, re);
            }
            finally {
            }
            return;
        }

        // $ANTLR end "millennium"

        // $ANTLR start "years_suffex"
        [Antlr.Runtime.GrammarRule("years_suffex")]
        private void years_suffex() {
            try {
                {
                    // Consumes one token of type 125, 127 or 129. These are exactly the types for
                    // which declenation delegates here.
                    if ((this.input.LA(1) == 125) || (this.input.LA(1) == 127) || (this.input.LA(1) == 129)) {
                        this.input.Consume();
                        this.state.errorRecovery = false;
                    }
                    else {
                        // Raised for any other type, then reported and recovered from inside this
                        // rule.
                        Antlr.Runtime.MismatchedSetException mse = new Antlr.Runtime.MismatchedSetException(null, this.input);
                        throw mse;
                    }
                }
            }
            catch (Antlr.Runtime.RecognitionException re) {
                this.ReportError(re);
                this.Recover(this.input, re);
            }
            finally {
            }
            return;
        }

        // $ANTLR end "years_suffex"

        // $ANTLR start "non_date_after_number_without_whitespace"
        [Antlr.Runtime.GrammarRule("non_date_after_number_without_whitespace")]
        private void non_date_after_number_without_whitespace() {
            try {
                {
                    // Consumes one token from a mixed set: type 23, LETTER_A to LETTER_B, LETTER_D
                    // to 65, 67 to LETTER_N, 71 or 82. Because the bounds mix named and numbered
                    // types, which tokens fall inside depends on the numeric values of the named
                    // constants. Type 66 is excluded between the two ranges; it is one of the
                    // types non_date_after_number_with_whitespace accepts.
                    if ((this.input.LA(1) == 23)
                        || ((this.input.LA(1) >= DateReferenceGrammarDeDeParser.LETTER_A) && (this.input.LA(1) <= DateReferenceGrammarDeDeParser.LETTER_B))
                        || ((this.input.LA(1) >= DateReferenceGrammarDeDeParser.LETTER_D) && (this.input.LA(1) <= 65))
                        || ((this.input.LA(1) >= 67) && (this.input.LA(1) <= DateReferenceGrammarDeDeParser.LETTER_N))
                        || (this.input.LA(1) == 71) || (this.input.LA(1) == 82)) {
                        // A successful set match consumes exactly one token and clears
                        // errorRecovery, in the same way as the other set rules.
                        this.input.Consume();
                        this.state.errorRecovery = false;
                    }
                    else {
                        Antlr.Runtime.MismatchedSetException mse = new Antlr.Runtime.MismatchedSetException(null, this.input);
                        throw mse;
                    }
                }
            }
            catch (Antlr.Runtime.RecognitionException re) {
                this.ReportError(re);
                this.Recover(this.input, re);
            }
            finally {
            }
            return;
        }

        // $ANTLR end "non_date_after_number_without_whitespace"

        // $ANTLR start "non_date_after_number_with_whitespace"
        [Antlr.Runtime.GrammarRule("non_date_after_number_with_whitespace")]
        private void non_date_after_number_with_whitespace() {
            try {
                {
                    // Consumes one token of type 64, 66, 68, 70 or 83, and reports a mismatched
                    // set otherwise.
                    if ((this.input.LA(1) == 64) || (this.input.LA(1) == 66) || (this.input.LA(1) == 68) || (this.input.LA(1) == 70)
                        || (this.input.LA(1) == 83)) {
                        this.input.Consume();
                        this.state.errorRecovery = false;
                    }
                    else {
                        Antlr.Runtime.MismatchedSetException mse = new Antlr.Runtime.MismatchedSetException(null, this.input);
                        // As in the other set rules, the null argument leaves the expected set
                        // unrecorded in the exception.
                        throw mse;
                    }
                }
            }
            catch (Antlr.Runtime.RecognitionException re) {
                this.ReportError(re);
                this.Recover(this.input, re);
            }
            finally {
            }
            return;
        }

        // $ANTLR end "non_date_after_number_with_whitespace"

        // $ANTLR start "day_of_week"
        [Antlr.Runtime.GrammarRule("day_of_week")]
        private void day_of_week() {
            try {
                {
                    // Consumes one token whose type falls in one of seven adjacent pairs, fourteen
                    // types in all. No date state or score is changed here.
                    if (((this.input.LA(1) >= 39) && (this.input.LA(1) <= 40)) || ((this.input.LA(1) >= 80) && (this.input.LA(1) <= 81))
                        || ((this.input.LA(1) >= 96) && (this.input.LA(1) <= 97)) || ((this.input.LA(1) >= 105) && (this.input.LA(1) <= 106)) || ((this.input.LA(1) >= 109) && (this.input.LA(1) <= 110))
                        || ((this.input.LA(1) >= 112) && (this.input.LA(1) <= 113)) || ((this.input.LA(1) >= 117) && (this.input.LA(1) <= 118))) {
                        this.input.Consume();
                        this.state.errorRecovery = false;
                    }
                    else {
                        Antlr.Runtime.MismatchedSetException mse = new Antlr.Runtime.MismatchedSetException(null, this.input);
                        // Any other type is reported and recovered from here, so the caller
                        // continues at the resynchronized position.
                        throw mse;
                    }
                }
            }
            catch (Antlr.Runtime.RecognitionException re) {
                this.ReportError(re);
                this.Recover(this.input, re);
            }
            finally {
            }
            return;
        }

        // $ANTLR end "day_of_week"


        #endregion

    }


}
