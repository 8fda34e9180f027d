/*
 * Reads the modifier words that can open an English (US) date reference, such as about, at least,
 * (the) early, very early in, (the) beginning of, (the) middle of, mid, late in, (the) end of or
 * about the end of, and turns them into a DateReferenceModifier. spaced_modifier first calls
 * PredictSpacedModifier, which picks one of thirteen alternatives by peeking at upcoming tokens
 * without consuming them. It then matches that alternative's tokens and subrules and maps it to
 * Circa, None, Early, Middle or Late. The prediction helpers share only the parser's input stream
 * and throw NoViableAltException when nothing fits. spaced_modifier catches that as a
 * RecognitionException, reports it, recovers and returns None.
 */
namespace Sytato.DataTypes.Date
{
    using Antlr.Runtime;
    using Hashtable = System.Collections.Hashtable;


    using DFA = Antlr.Runtime.DFA;


    internal partial class DateReferenceGrammarEnUsParser : DateReferenceGrammarParserBase
    {
        /// <summary>
        /// Parses one spaced modifier and returns its meaning. The token stream advances past the
        /// whole phrase on success. On a recognition error it returns DateReferenceModifier.None
        /// after reporting and recovery, so callers can't tell a failure from a real "at least" by
        /// the return value.
        /// </summary>
        [Antlr.Runtime.GrammarRule("spaced_modifier")]
        private DateReferenceModifier spaced_modifier()
        {
            // Starts as None and is only overwritten after a whole alternative has matched. A
            // Match that throws part way therefore leaves None as the result.
            DateReferenceModifier dateRefModifier = DateReferenceModifier.None;
            // This starting value is never used, because PredictSpacedModifier either returns a
            // real alternative or throws before the switch is reached.
            int alt13 = 13;
            try
            {
                // Prediction only looks ahead with LA and consumes nothing. A NoViableAltException
                // it throws is a RecognitionException and lands in the catch below.
                alt13 = PredictSpacedModifier();
                switch (alt13)
                {
                    case 1:
                        // DateReferenceGrammarEnUs.g:41:7: about
                        {
                            // PushFollow and PopFollow bracket each subrule call so that error
                            // recovery inside about() knows which tokens may legally follow at
                            // this point. Every subrule call in this method keeps the same push,
                            // call, pop order.
                            PushFollow(Follow._about_in_spaced_modifier2010);
                            about();
                            PopFollow();

                        }

                        // A bare "about" means an approximate date.
                        dateRefModifier = DateReferenceModifier.Circa;

                        break;
                    case 2:
                        // DateReferenceGrammarEnUs.g:43:7: AT WS LEAST
                        {
                            // Prediction chose this alternative from AT alone. A missing WS or
                            // LEAST is therefore caught here by Match, not during prediction.
                            Match(input, AT, Follow._AT_in_spaced_modifier2017);
                            Match(input, WS, Follow._WS_in_spaced_modifier2019);
                            Match(input, LEAST, Follow._LEAST_in_spaced_modifier2021);
                        }

                        // "at least" carries no modifier, the same value as the default.
                        dateRefModifier = DateReferenceModifier.None;

                        break;
                    case 3:
                        // DateReferenceGrammarEnUs.g:45:7: ( THE WS )? EARLY
                        {
                            // DateReferenceGrammarEnUs.g:45:7: ( THE WS )?
                            int alt1 = 2;
                            try
                            {
                                // The optional "THE WS" prefix is taken only when the very next
                                // token is THE. Prediction has already checked the tokens after
                                // it, so for "the early" this consumes THE and WS and then EARLY.
                                int LA1_1 = input.LA(1);

                                if ((LA1_1 == THE))
                                {
                                    alt1 = 1;
                                }
                            }
                            finally
                            {
                            }
                            switch (alt1)
                            {
                                case 1:
                                    // DateReferenceGrammarEnUs.g:45:8: THE WS
                                    {
                                        Match(input, THE, Follow._THE_in_spaced_modifier2029);
                                        Match(input, WS, Follow._WS_in_spaced_modifier2031);
                                    }

                                    break;
                            }
                            // Alternative 3 ends at EARLY. Alternative 4 is chosen instead only
                            // when the token after EARLY WS is IN.
                            Match(input, EARLY, Follow._EARLY_in_spaced_modifier2035);
                        }

                        dateRefModifier = DateReferenceModifier.Early;

                        break;
                    case 4:
                        // DateReferenceGrammarEnUs.g:47:7: EARLY WS IN
                        {
                            // PredictBeforeIn returned 4 because LA(3) was IN. "early in" is
                            // recorded with the same Early value as "the early".
                            Match(input, EARLY, Follow._EARLY_in_spaced_modifier2042);
                            Match(input, WS, Follow._WS_in_spaced_modifier2044);
                            Match(input, IN, Follow._IN_in_spaced_modifier2046);
                        }

                        dateRefModifier = DateReferenceModifier.Early;

                        break;
                    case 5:
                        // DateReferenceGrammarEnUs.g:49:7: VERY WS EARLY WS IN
                        {
                            // VERY always selects this alternative without further lookahead, so
                            // any mismatch in the rest of "very early in" is reported by Match.
                            Match(input, VERY, Follow._VERY_in_spaced_modifier2053);
                            Match(input, WS, Follow._WS_in_spaced_modifier2055);
                            Match(input, EARLY, Follow._EARLY_in_spaced_modifier2057);
                            Match(input, WS, Follow._WS_in_spaced_modifier2059);
                            Match(input, IN, Follow._IN_in_spaced_modifier2061);
                        }

                        dateRefModifier = DateReferenceModifier.Early;

                        break;
                    case 6:
                        // DateReferenceGrammarEnUs.g:51:7: ( THE WS )? BEGINNING WS OF
                        {
                            // DateReferenceGrammarEnUs.g:51:7: ( THE WS )?
                            int alt2 = 2;
                            try
                            {
                                // Same optional THE WS check as above. Prediction reached
                                // alternative 6 from BEGINNING either at LA(1) or at LA(3) after
                                // THE WS.
                                int LA2_1 = input.LA(1);

                                if ((LA2_1 == THE))
                                {
                                    alt2 = 1;
                                }
                            }
                            finally
                            {
                            }
                            switch (alt2)
                            {
                                case 1:
                                    // DateReferenceGrammarEnUs.g:51:8: THE WS
                                    {
                                        Match(input, THE, Follow._THE_in_spaced_modifier2069);
                                        Match(input, WS, Follow._WS_in_spaced_modifier2071);
                                    }

                                    break;
                            }
                            // "beginning of" is treated as Early, like the other early forms.
                            Match(input, BEGINNING, Follow._BEGINNING_in_spaced_modifier2075);
                            Match(input, WS, Follow._WS_in_spaced_modifier2077);
                            Match(input, OF, Follow._OF_in_spaced_modifier2079);
                        }

                        dateRefModifier = DateReferenceModifier.Early;

                        break;
                    case 7:
                        // DateReferenceGrammarEnUs.g:53:7: ( THE WS )? MIDDLE
                        {
                            // DateReferenceGrammarEnUs.g:53:7: ( THE WS )?
                            int alt3 = 2;
                            try
                            {
                                // The optional article for the short "middle" form. PredictMiddle
                                // already separated it from "middle of" by what follows the WS.
                                int LA3_1 = input.LA(1);

                                if ((LA3_1 == THE))
                                {
                                    alt3 = 1;
                                }
                            }
                            finally
                            {
                            }
                            switch (alt3)
                            {
                                case 1:
                                    // DateReferenceGrammarEnUs.g:53:8: THE WS
                                    {
                                        Match(input, THE, Follow._THE_in_spaced_modifier2087);
                                        Match(input, WS, Follow._WS_in_spaced_modifier2089);
                                    }

                                    break;
                            }
                            // Alternative 7 ends at MIDDLE, leaving the following WS for the
                            // caller.
                            Match(input, MIDDLE, Follow._MIDDLE_in_spaced_modifier2093);
                        }

                        dateRefModifier = DateReferenceModifier.Middle;

                        break;
                    case 8:
                        // DateReferenceGrammarEnUs.g:55:7: ( THE WS )? MIDDLE WS OF
                        {
                            // DateReferenceGrammarEnUs.g:55:7: ( THE WS )?
                            int alt4 = 2;
                            try
                            {
                                // Optional article before "middle of". PredictMiddle returned 8
                                // because OF came after MIDDLE WS.
                                int LA4_1 = input.LA(1);

                                if ((LA4_1 == THE))
                                {
                                    alt4 = 1;
                                }
                            }
                            finally
                            {
                            }
                            switch (alt4)
                            {
                                case 1:
                                    // DateReferenceGrammarEnUs.g:55:8: THE WS
                                    {
                                        Match(input, THE, Follow._THE_in_spaced_modifier2101);
                                        Match(input, WS, Follow._WS_in_spaced_modifier2103);
                                    }

                                    break;
                            }
                            // Unlike alternative 7, this one also consumes the WS and OF after
                            // MIDDLE.
                            Match(input, MIDDLE, Follow._MIDDLE_in_spaced_modifier2107);
                            Match(input, WS, Follow._WS_in_spaced_modifier2109);
                            Match(input, OF, Follow._OF_in_spaced_modifier2111);
                        }

                        dateRefModifier = DateReferenceModifier.Middle;

                        break;
                    case 9:
                        // DateReferenceGrammarEnUs.g:57:7: ( THE WS )? MID
                        {
                            // DateReferenceGrammarEnUs.g:57:7: ( THE WS )?
                            int alt5 = 2;
                            try
                            {
                                // Optional article before MID. MID needs no further lookahead in
                                // prediction.
                                int LA5_1 = input.LA(1);

                                if ((LA5_1 == THE))
                                {
                                    alt5 = 1;
                                }
                            }
                            finally
                            {
                            }
                            switch (alt5)
                            {
                                case 1:
                                    // DateReferenceGrammarEnUs.g:57:8: THE WS
                                    {
                                        Match(input, THE, Follow._THE_in_spaced_modifier2119);
                                        Match(input, WS, Follow._WS_in_spaced_modifier2121);
                                    }

                                    break;
                            }
                            // MID, MIDDLE and "middle of" all give Middle.
                            Match(input, MID, Follow._MID_in_spaced_modifier2125);
                        }

                        dateRefModifier = DateReferenceModifier.Middle;

                        break;
                    case 10:
                        // DateReferenceGrammarEnUs.g:59:7: ( THE WS )? late
                        {
                            // DateReferenceGrammarEnUs.g:59:7: ( THE WS )?
                            int alt6 = 2;
                            try
                            {
                                // Optional article before the late subrule. Without an article,
                                // PredictBeforeIn sends a late-starting token here only when IN
                                // does not follow its WS.
                                int LA6_1 = input.LA(1);

                                if ((LA6_1 == THE))
                                {
                                    alt6 = 1;
                                }
                            }
                            finally
                            {
                            }
                            switch (alt6)
                            {
                                case 1:
                                    // DateReferenceGrammarEnUs.g:59:8: THE WS
                                    {
                                        Match(input, THE, Follow._THE_in_spaced_modifier2133);
                                        Match(input, WS, Follow._WS_in_spaced_modifier2135);
                                    }

                                    break;
                            }
                            // late() is a subrule and may span more than one token.
                            PushFollow(Follow._late_in_spaced_modifier2139);
                            late();
                            PopFollow();
                        }

                        dateRefModifier = DateReferenceModifier.Late;

                        break;
                    case 11:
                        // DateReferenceGrammarEnUs.g:61:7: late WS IN
                        {
                            // "late in" form, chosen when LA(3) is IN. Like "early in", it maps to
                            // the same value as its form without IN.
                            PushFollow(Follow._late_in_spaced_modifier2146);
                            late();
                            PopFollow();
                            Match(input, WS, Follow._WS_in_spaced_modifier2148);
                            Match(input, IN, Follow._IN_in_spaced_modifier2150);
                        }

                        dateRefModifier = DateReferenceModifier.Late;

                        break;
                    case 12:
                        // DateReferenceGrammarEnUs.g:63:7: ( THE WS )? end WS OF
                        {
                            // DateReferenceGrammarEnUs.g:63:7: ( THE WS )?
                            int alt7 = 2;
                            try
                            {
                                // Optional article before the end subrule. Prediction reaches
                                // alternative 12 directly from a token that begins end(), or from
                                // THE WS followed by such a token.
                                int LA7_1 = input.LA(1);

                                if ((LA7_1 == THE))
                                {
                                    alt7 = 1;
                                }
                            }
                            finally
                            {
                            }
                            switch (alt7)
                            {
                                case 1:
                                    // DateReferenceGrammarEnUs.g:63:8: THE WS
                                    {
                                        Match(input, THE, Follow._THE_in_spaced_modifier2158);
                                        Match(input, WS, Follow._WS_in_spaced_modifier2160);
                                    }

                                    break;
                            }
                            // end() must be followed by WS and OF. Without them Match throws and
                            // the result stays None.
                            PushFollow(Follow._end_in_spaced_modifier2164);
                            end();
                            PopFollow();
                            Match(input, WS, Follow._WS_in_spaced_modifier2166);
                            Match(input, OF, Follow._OF_in_spaced_modifier2168);
                        }

                        dateRefModifier = DateReferenceModifier.Late;

                        break;
                    case 13:
                        // DateReferenceGrammarEnUs.g:66:7: about WS THE WS end WS OF
                        {
                            // "about the end of" gives Late, not Circa, because the end phrase
                            // decides the value. PredictAfterAbout selects this alternative only
                            // when the token after "about WS THE WS" begins end().
                            PushFollow(Follow._about_in_spaced_modifier2175);
                            about();
                            PopFollow();
                            Match(input, WS, Follow._WS_in_spaced_modifier2177);
                            Match(input, THE, Follow._THE_in_spaced_modifier2179);
                            Match(input, WS, Follow._WS_in_spaced_modifier2181);
                            PushFollow(Follow._end_in_spaced_modifier2183);
                            end();
                            PopFollow();
                            Match(input, WS, Follow._WS_in_spaced_modifier2185);
                            Match(input, OF, Follow._OF_in_spaced_modifier2187);
                        }

                        dateRefModifier = DateReferenceModifier.Late;

                        break;
                }
            }
            catch (RecognitionException re)
            {
                // ReportError records the problem, then Recover skips input to resynchronise.
                // Neither assigns dateRefModifier, so None is returned.
                ReportError(re);
                Recover(input, re);
            }
            finally
            {
            }
            return dateRefModifier;
        }

        /// <summary>
        /// Chooses the alternative number (1 to 13) from LA(1) and, where needed, deeper lookahead.
        /// The numeric cases are token types that start the about subrule. Each passes PredictAbout
        /// its own error-state number, and only 23 and 90 also allow a 141 token path. Token pairs
        /// 83/84 and 31/49 begin late() and end(), as alternatives 11 and 12 show.
        /// </summary>
        private int PredictSpacedModifier()
        {
            switch (input.LA(1))
            {
                case 13:
                    return PredictAbout(1, -1);
                case 4:
                    return PredictAbout(2, -1);
                case 6:
                    return PredictAbout(3, -1);
                case 10:
                    return PredictAbout(4, -1);
                case 30:
                    return PredictAbout(5, -1);
                case 23:
                    return PredictAbout(6, 21);
                case 90:
                    return PredictAbout(7, 22);
                case 121:
                    return PredictAbout(8, -1);
                case 192:
                    return PredictAbout(9, -1);
                case 193:
                    return PredictAbout(10, -1);
                // AT can only start "at least", so no further tokens are checked here.
                case AT:
                    return 2;
                case THE:
                    return PredictAfterThe();
                case EARLY:
                    // Example: EARLY WS IN gives 4. EARLY WS followed by any token in
                    // IsSpacedModifierFollow gives 3. A non-WS second token throws with state 13.
                    return PredictBeforeIn(13, 4, 3, 24);
                case VERY:
                    return 5;
                case BEGINNING:
                    return 6;
                case MIDDLE:
                    // Index 1 tells PredictMiddle that MIDDLE sits at LA(1). PredictAfterThe
                    // passes 3 for "THE WS MIDDLE".
                    return PredictMiddle(1);
                case MID:
                    return 9;
                case 83:
                case 84:
                    return PredictBeforeIn(18, 11, 10, 26);
                case 31:
                case 49:
                    // A token starting end() with no article can only be alternative 12, because
                    // alternative 13 must begin with about.
                    return 12;
                default:
                    // Arguments are decision 75, DFA state 0 and lookahead depth 1. The other
                    // throws below follow the same pattern with their own state and depth.
                    throw new NoViableAltException("", 75, 0, input, 1);
            }
        }

        /// <summary>
        /// Decides between bare "about" (1) and "about the end of" (13). wsState is the error state
        /// used when LA(2) is not WS. A negative abbreviationState turns off the 141 path.
        /// </summary>
        private int PredictAbout(int wsState, int abbreviationState)
        {
            int LA2 = input.LA(2);
            // Example with 23: LA(2) = 141 and LA(3) = WS means the phrase after about starts at
            // LA(4). LA(2) = WS means it starts at LA(3).
            if (abbreviationState >= 0 && LA2 == 141)
            {
                if (input.LA(3) != WS)
                    throw new NoViableAltException("", 75, abbreviationState, input, 3);
                return PredictAfterAbout(4);
            }
            if (LA2 != WS)
                throw new NoViableAltException("", 75, wsState, input, 2);
            return PredictAfterAbout(3);
        }

        /// <summary>
        /// index is the position of the first token after about and its WS. After THE WS, a token
        /// that begins end() gives 13. A token in IsAboutTheEndFollow gives 1, leaving "the ..."
        /// for the caller. Any other non-THE token must be in IsSpacedModifierFollow to give 1.
        /// </summary>
        private int PredictAfterAbout(int index)
        {
            int LA_index = input.LA(index);
            if (LA_index == THE)
            {
                if (input.LA(index + 1) != WS)
                    throw new NoViableAltException("", 75, 27, input, index + 1);
                int LA_next = input.LA(index + 2);
                // Example: about WS THE WS 31 gives 13. about WS THE WS 44 gives 1, because 44
                // lies in IsAboutTheEndFollow's 40..48 range.
                if (LA_next == 31 || LA_next == 49)
                    return 13;
                if (IsAboutTheEndFollow(LA_next))
                    return 1;
                throw new NoViableAltException("", 75, 35, input, index + 2);
            }
            if (IsSpacedModifierFollow(LA_index))
                return 1;
            throw new NoViableAltException("", 75, 20, input, index);
        }

        /// <summary>
        /// Called when LA(1) is THE. LA(2) must be WS, and LA(3) then picks the article-taking
        /// alternative: 3, 6, 7 or 8 through PredictMiddle, 9, 10 or 12.
        /// </summary>
        private int PredictAfterThe()
        {
            if (input.LA(2) != WS)
                throw new NoViableAltException("", 75, 12, input, 2);
            switch (input.LA(3))
            {
                case EARLY:
                    return 3;
                case BEGINNING:
                    return 6;
                case MIDDLE:
                    return PredictMiddle(3);
                case MID:
                    return 9;
                case 83:
                case 84:
                    // After an article, late-starting tokens always mean alternative 10. The "late
                    // in" alternative 11 has no article form.
                    return 10;
                case 31:
                case 49:
                    return 12;
                default:
                    throw new NoViableAltException("", 75, 23, input, 3);
            }
        }

        /// <summary>
        /// index is the position of MIDDLE. The token after its WS picks "middle of" (8) or bare
        /// "middle" (7). Example: index 3 checks LA(4) for WS and LA(5) for OF.
        /// </summary>
        private int PredictMiddle(int index)
        {
            if (input.LA(index + 1) != WS)
                throw new NoViableAltException("", 75, 16, input, index + 1);
            int LA_next = input.LA(index + 2);
            if (LA_next == OF)
                return 8;
            if (IsSpacedModifierFollow(LA_next))
                return 7;
            throw new NoViableAltException("", 75, 25, input, index + 2);
        }

        /// <summary>
        /// Shared by EARLY and the late-starting tokens. wsState and failState are the error states
        /// for a missing WS at LA(2) and an unusable LA(3). inAlt is returned when LA(3) is IN,
        /// otherwise otherAlt when LA(3) can follow the modifier.
        /// </summary>
        private int PredictBeforeIn(int wsState, int inAlt, int otherAlt, int failState)
        {
            if (input.LA(2) != WS)
                throw new NoViableAltException("", 75, wsState, input, 2);
            int LA3 = input.LA(3);
            if (LA3 == IN)
                return inAlt;
            if (IsSpacedModifierFollow(LA3))
                return otherAlt;
            throw new NoViableAltException("", 75, failState, input, 3);
        }

        /// <summary>
        /// True when la is a token type that may follow a spaced modifier after its WS. Every range
        /// is inclusive, so 40 and 48 both pass, 49 fails and 50 passes.
        /// </summary>
        private static bool IsSpacedModifierFollow(int la)
        {
            return la == 5 || (la >= 11 && la <= 12) || (la >= 15 && la <= 16) || (la >= 18 && la <= 20) ||
                la == 25 || la == 35 || la == 37 || (la >= 40 && la <= 48) || (la >= 50 && la <= 69) ||
                la == 73 || (la >= 76 && la <= 82) || la == 85 || (la >= 88 && la <= 90) ||
                (la >= 103 && la <= 107) || la == 110 || (la >= 118 && la <= 119) || (la >= 122 && la <= 129) ||
                (la >= 132 && la <= 135) || (la >= 138 && la <= 139) || (la >= 146 && la <= 165) || la == 168 ||
                (la >= 170 && la <= 175) || (la >= 177 && la <= 184) || (la >= 186 && la <= 189) ||
                (la >= 194 && la <= 202) || (la >= 206 && la <= 207) || la == 209 || (la >= 211 && la <= 212);
        }

        /// <summary>
        /// Narrower set used only after "about WS THE WS". It omits the tokens that begin end(), so
        /// 31 and 49 fail here, and PredictAfterAbout tests them first.
        /// </summary>
        private static bool IsAboutTheEndFollow(int la)
        {
            return la == 18 || (la >= 40 && la <= 48) || la == 50 || (la >= 53 && la <= 67) || la == 82 ||
                la == 85 || (la >= 103 && la <= 104) || la == 110 || (la >= 122 && la <= 129) ||
                (la >= 138 && la <= 139) || la == 148 || (la >= 152 && la <= 165) || la == 168 || la == 170 ||
                (la >= 173 && la <= 175) || (la >= 178 && la <= 183) || (la >= 186 && la <= 187) ||
                (la >= 196 && la <= 202) || la == 209 || (la >= 211 && la <= 212);
        }
    }
}
