/*
 * Recognizes English date words in exactly three spellings each: all lowercase, first letter
 * capitalized, or all uppercase. Every rule method takes the same path. It peeks at the first
 * character, and at the second when the first is a capital, to pick one spelling. It then calls
 * Match with that literal to consume the whole word, and finally writes its token type and the
 * default channel into the shared lexer state. The methods never call one another and share only
 * the input stream and the state object; the decision has to come before Match because lookahead
 * reads characters without consuming them.
 */
using Antlr.Runtime;

namespace Sytato.DataTypes.Date {
    internal partial class DateReferenceGrammarEnUsLexer : DateReferenceGrammarLexerBase {
        // $ANTLR start "QUARTER"
        [GrammarRule("QUARTER")]
        private void mQUARTER() {
            // The outer try/finally covers the decision and the match, and nothing in it catches,
            // so a NoViableAltException from the decision or a mismatch raised by Match goes
            // straight to the caller.
            try {
                // _type and _channel are held locally and copied into state only after Match
                // returns, so a match that throws never reaches those writes.
                int _type = QUARTER;
                int _channel = DefaultTokenChannel;
                // alt19 picks the spelling: 1 for "quarter", 2 for "Quarter", 3 for "QUARTER".
                // Every path that does not throw overwrites the initial 3, so the switch only ever
                // sees a value the decision chose.
                int alt19 = 3;
                try {
                    // LA(1) peeks without consuming, so Match below still starts at the first
                    // letter. At end of input the peeked value is no letter and falls through to
                    // the final else.
                    var LA19_0 = input.LA(1);
                    // A lowercase first letter commits to the lowercase spelling without looking
                    // further. Later letters are checked only by Match: for "qUARTER",
                    // Match("quarter") fails at the second character, 'U' against 'u'.
                    if (LA19_0 == 'q') {
                        alt19 = 1;
                    }
                    else if (LA19_0 == 'Q') {
                        // A capital Q alone cannot tell "Quarter" from "QUARTER", so the second
                        // character decides. For "QUARTER" LA(2) is 'U' and alt19 becomes 3; for
                        // "Quarter" it is 'u' and alt19 becomes 2.
                        var LA19_2 = input.LA(2);
                        if (LA19_2 == 'u') {
                            alt19 = 2;
                        }
                        else if (LA19_2 == 'U') {
                            alt19 = 3;
                        }
                        else {
                            // A capital Q followed by anything but u or U, for example "Qx" or a
                            // lone "Q" at end of input, fits no spelling. The exception is raised
                            // before any character has been consumed.
                            var nvae =
                                new NoViableAltException("", 113, 2, (IIntStream) input, 2);
                            throw nvae;
                        }
                    }
                    else {
                        // A first character other than q or Q means no spelling of this word can
                        // start here, so the rule fails with the input still unconsumed.
                        var nvae =
                            new NoViableAltException("", 113, 0, (IIntStream) input, 1);
                        throw nvae;
                    }
                }
                finally {
                    /* ignore null statement */
                }
                // Input is consumed only from here on. For "QuARTER" the decision picked alt 2
                // from the 'u', and Match("Quarter") then fails at the third character, 'A'
                // against 'a', so a mixed spelling gets past the decision but not past Match.
                switch (alt19) {
                    case 1:
                        Match("quarter");
                        break;

                    case 2:
                        Match("Quarter");
                        break;

                    case 3:
                        Match("QUARTER");
                        break;

                    default:
                        break;
                }
                // Writing the type and the default channel into the shared state records what this
                // rule recognized, so the token built from it carries QUARTER rather than whatever
                // an earlier rule left there.
                state.type = _type;
                state.channel = _channel;
            }
            finally {
                /* ignore null statement */
            }
        }

        // $ANTLR end "QUARTER"

        // $ANTLR start "RD"
        [GrammarRule("RD")]
        private void mRD() {
            try {
                int _type = RD;
                int _channel = DefaultTokenChannel;
                // alt20 maps 1, 2 and 3 to "rd", "Rd" and "RD". On the uppercase paths the
                // decision has already peeked at both characters of the word, yet Match reads them
                // again from the start because LA consumed nothing.
                int alt20 = 3;
                try {
                    var LA20_0 = input.LA(1);
                    // 'r' commits to "rd" at once, so "rD" reaches Match("rd") and fails at its
                    // second character.
                    if (LA20_0 == 'r') {
                        alt20 = 1;
                    }
                    else if (LA20_0 == 'R') {
                        var LA20_2 = input.LA(2);
                        // After 'R', 'd' selects "Rd" and 'D' selects "RD"; "Rx" drops to the
                        // inner else and throws.
                        if (LA20_2 == 'd') {
                            alt20 = 2;
                        }
                        else if (LA20_2 == 'D') {
                            alt20 = 3;
                        }
                        else {
                            var nvae =
                                new NoViableAltException("", 114, 2, (IIntStream) input, 2);
                            throw nvae;
                        }
                    }
                    else {
                        var nvae =
                            new NoViableAltException("", 114, 0, (IIntStream) input, 1);
                        throw nvae;
                    }
                }
                finally {
                    /* ignore null statement */
                }
                // Match consumes exactly two characters when it succeeds. Anything that follows,
                // such as the 'a' in "Rda", stays in the stream because nothing here looks beyond
                // the literal.
                switch (alt20) {
                    case 1:
                        Match("rd");
                        break;

                    case 2:
                        Match("Rd");
                        break;

                    case 3:
                        Match("RD");
                        break;

                    default:
                        break;
                }
                // Reached only after Match returns, so a throwing mismatch leaves these fields as
                // they were.
                state.type = _type;
                state.channel = _channel;
            }
            finally {
                /* ignore null statement */
            }
        }

        // $ANTLR end "RD"

        // $ANTLR start "SAT"
        [GrammarRule("SAT")]
        private void mSAT() {
            try {
                int _type = SAT;
                int _channel = DefaultTokenChannel;
                // alt21 chooses among "sat", "Sat" and "SAT". The decision never looks past two
                // characters, which "sat" shares with "saturday", so this method settles only the
                // capitalization and cannot tell those two words apart.
                int alt21 = 3;
                try {
                    var LA21_0 = input.LA(1);
                    if (LA21_0 == 's') {
                        alt21 = 1;
                    }
                    else if (LA21_0 == 'S') {
                        var LA21_2 = input.LA(2);
                        // With 'S' first, only 'a' or 'A' is accepted second: input such as "Sun"
                        // or "Sep" throws here instead of reaching Match.
                        if (LA21_2 == 'a') {
                            alt21 = 2;
                        }
                        else if (LA21_2 == 'A') {
                            alt21 = 3;
                        }
                        else {
                            // Raised with nothing consumed, for example on "St".
                            var nvae =
                                new NoViableAltException("", 115, 2, (IIntStream) input, 2);
                            throw nvae;
                        }
                    }
                    else {
                        var nvae =
                            new NoViableAltException("", 115, 0, (IIntStream) input, 1);
                        throw nvae;
                    }
                }
                finally {
                    /* ignore null statement */
                }
                // Match consumes three characters. On "Saturday" it succeeds after "Sat" and
                // leaves "urday" in the stream, because the rule ends with the literal.
                switch (alt21) {
                    case 1:
                        Match("sat");
                        break;

                    case 2:
                        Match("Sat");
                        break;

                    case 3:
                        Match("SAT");
                        break;

                    default:
                        break;
                }
                // Assigned after the three-letter match, so the recorded type is SAT even when
                // longer text such as "Saturday" follows.
                state.type = _type;
                state.channel = _channel;
            }
            finally {
                /* ignore null statement */
            }
        }

        // $ANTLR end "SAT"

        // $ANTLR start "SATURDAY"
        [GrammarRule("SATURDAY")]
        private void mSATURDAY() {
            try {
                int _type = SATURDAY;
                int _channel = DefaultTokenChannel;
                // alt22 plays the same role as in the three-letter rule: 1 lowercase, 2
                // capitalized, 3 uppercase, chosen from the same two characters.
                int alt22 = 3;
                try {
                    var LA22_0 = input.LA(1);
                    if (LA22_0 == 's') {
                        alt22 = 1;
                    }
                    else if (LA22_0 == 'S') {
                        var LA22_2 = input.LA(2);
                        // For "SATurday", LA(2) is 'A' so alt22 becomes 3, and Match("SATURDAY")
                        // then fails at the fourth character, 'u' against 'U'.
                        if (LA22_2 == 'a') {
                            alt22 = 2;
                        }
                        else if (LA22_2 == 'A') {
                            alt22 = 3;
                        }
                        else {
                            var nvae =
                                new NoViableAltException("", 116, 2, (IIntStream) input, 2);
                            throw nvae;
                        }
                    }
                    else {
                        var nvae =
                            new NoViableAltException("", 116, 0, (IIntStream) input, 1);
                        throw nvae;
                    }
                }
                finally {
                    /* ignore null statement */
                }
                // Eight characters are consumed on success. A lowercase start comes straight here
                // unchecked, so "saturDAY" fails in Match at 'D'.
                switch (alt22) {
                    case 1:
                        Match("saturday");
                        break;

                    case 2:
                        Match("Saturday");
                        break;

                    case 3:
                        Match("SATURDAY");
                        break;

                    default:
                        break;
                }
                // Only a completed eight-character match gets past the switch to these writes
                // without an exception.
                state.type = _type;
                state.channel = _channel;
            }
            finally {
                /* ignore null statement */
            }
        }

        // $ANTLR end "SATURDAY"

        // $ANTLR start "SECOND"
        [GrammarRule("SECOND")]
        private void mSECOND() {
            try {
                int _type = SECOND;
                int _channel = DefaultTokenChannel;
                // alt23 selects "second", "Second" or "SECOND" by the same lower, capitalized,
                // upper numbering as every rule here.
                int alt23 = 3;
                try {
                    var LA23_0 = input.LA(1);
                    // A lowercase 's' alone commits to "second". The same letter also begins the
                    // sep, seven, six, southern, spring, st, summer and sun rules, and this method
                    // makes no attempt to choose among them.
                    if (LA23_0 == 's') {
                        alt23 = 1;
                    }
                    else if (LA23_0 == 'S') {
                        var LA23_2 = input.LA(2);
                        // After 'S', 'e' gives "Second" and 'E' gives "SECOND". Every rule here
                        // that begins with "se" makes exactly this decision; only the literal
                        // passed to Match differs.
                        if (LA23_2 == 'e') {
                            alt23 = 2;
                        }
                        else if (LA23_2 == 'E') {
                            alt23 = 3;
                        }
                        else {
                            // Reached for a capital S followed by anything but e or E, such as
                            // "Sa"; no input has been consumed yet.
                            var nvae =
                                new NoViableAltException("", 117, 2, (IIntStream) input, 2);
                            throw nvae;
                        }
                    }
                    else {
                        var nvae =
                            new NoViableAltException("", 117, 0, (IIntStream) input, 1);
                        throw nvae;
                    }
                }
                finally {
                    /* ignore null statement */
                }
                // On "Seconds", Match("Second") consumes six characters and leaves the trailing
                // 's' unread.
                switch (alt23) {
                    case 1:
                        Match("second");
                        break;

                    case 2:
                        Match("Second");
                        break;

                    case 3:
                        Match("SECOND");
                        break;

                    default:
                        break;
                }
                state.type = _type;
                state.channel = _channel;
            }
            finally {
                /* ignore null statement */
            }
        }

        // $ANTLR end "SECOND"

        // $ANTLR start "SEP"
        [GrammarRule("SEP")]
        private void mSEP() {
            try {
                int _type = SEP;
                int _channel = DefaultTokenChannel;
                // alt24 selects among the three spellings of "sep".
                int alt24 = 3;
                try {
                    var LA24_0 = input.LA(1);
                    if (LA24_0 == 's') {
                        alt24 = 1;
                    }
                    else if (LA24_0 == 'S') {
                        var LA24_2 = input.LA(2);
                        // Tracing "Sep": LA(1) is 'S', LA(2) is 'e', so alt24 becomes 2 and
                        // Match("Sep") runs.
                        if (LA24_2 == 'e') {
                            alt24 = 2;
                        }
                        else if (LA24_2 == 'E') {
                            alt24 = 3;
                        }
                        else {
                            // Thrown for inputs like "Sx", before any character is consumed.
                            var nvae =
                                new NoViableAltException("", 118, 2, (IIntStream) input, 2);
                            throw nvae;
                        }
                    }
                    else {
                        var nvae =
                            new NoViableAltException("", 118, 0, (IIntStream) input, 1);
                        throw nvae;
                    }
                }
                finally {
                    /* ignore null statement */
                }
                // Match consumes three characters. On "Sept" this rule stops after "Sep" and
                // leaves the 't' in the stream.
                switch (alt24) {
                    case 1:
                        Match("sep");
                        break;

                    case 2:
                        Match("Sep");
                        break;

                    case 3:
                        Match("SEP");
                        break;

                    default:
                        break;
                }
                // The recorded type is SEP even though the longer "sept" and "september" rules
                // share the same lookahead.
                state.type = _type;
                state.channel = _channel;
            }
            finally {
                /* ignore null statement */
            }
        }

        // $ANTLR end "SEP"

        // $ANTLR start "SEPT"
        [GrammarRule("SEPT")]
        private void mSEPT() {
            try {
                int _type = SEPT;
                int _channel = DefaultTokenChannel;
                // alt25 selects among "sept", "Sept" and "SEPT" on two characters of lookahead,
                // the same ones the other "se" rules use.
                int alt25 = 3;
                try {
                    var LA25_0 = input.LA(1);
                    if (LA25_0 == 's') {
                        alt25 = 1;
                    }
                    else if (LA25_0 == 'S') {
                        var LA25_2 = input.LA(2);
                        // 'e' picks the capitalized form and 'E' the uppercase form; later letters
                        // are left to Match.
                        if (LA25_2 == 'e') {
                            alt25 = 2;
                        }
                        else if (LA25_2 == 'E') {
                            alt25 = 3;
                        }
                        else {
                            var nvae =
                                new NoViableAltException("", 119, 2, (IIntStream) input, 2);
                            throw nvae;
                        }
                    }
                    else {
                        // A first character other than s or S, including end of input, fails here
                        // with nothing consumed.
                        var nvae =
                            new NoViableAltException("", 119, 0, (IIntStream) input, 1);
                        throw nvae;
                    }
                }
                finally {
                    /* ignore null statement */
                }
                // Tracing "SEPT.": 'S' then 'E' set alt25 to 3, Match("SEPT") consumes four
                // characters, and the '.' is left for whatever is read next.
                switch (alt25) {
                    case 1:
                        Match("sept");
                        break;

                    case 2:
                        Match("Sept");
                        break;

                    case 3:
                        Match("SEPT");
                        break;

                    default:
                        break;
                }
                state.type = _type;
                state.channel = _channel;
            }
            finally {
                /* ignore null statement */
            }
        }

        // $ANTLR end "SEPT"

        // $ANTLR start "SEPTEMBER"
        [GrammarRule("SEPTEMBER")]
        private void mSEPTEMBER() {
            try {
                int _type = SEPTEMBER;
                int _channel = DefaultTokenChannel;
                // alt26 chooses the spelling of "september" in the same lower, capitalized, upper
                // order.
                int alt26 = 3;
                try {
                    var LA26_0 = input.LA(1);
                    if (LA26_0 == 's') {
                        alt26 = 1;
                    }
                    else if (LA26_0 == 'S') {
                        var LA26_2 = input.LA(2);
                        // For "SEPTember", LA(2) is 'E' so alt26 becomes 3, and Match("SEPTEMBER")
                        // then fails at the fifth character, 'e' against 'E'.
                        if (LA26_2 == 'e') {
                            alt26 = 2;
                        }
                        else if (LA26_2 == 'E') {
                            alt26 = 3;
                        }
                        else {
                            // A capital S followed by anything but e or E throws here, before
                            // consuming input.
                            var nvae =
                                new NoViableAltException("", 120, 2, (IIntStream) input, 2);
                            throw nvae;
                        }
                    }
                    else {
                        var nvae =
                            new NoViableAltException("", 120, 0, (IIntStream) input, 1);
                        throw nvae;
                    }
                }
                finally {
                    /* ignore null statement */
                }
                // Nine characters are consumed on success; "september" in lowercase takes case 1
                // without any check past its first letter.
                switch (alt26) {
                    case 1:
                        Match("september");
                        break;

                    case 2:
                        Match("September");
                        break;

                    case 3:
                        Match("SEPTEMBER");
                        break;

                    default:
                        break;
                }
                // Set only after the full nine characters have matched without an exception.
                state.type = _type;
                state.channel = _channel;
            }
            finally {
                /* ignore null statement */
            }
        }

        // $ANTLR end "SEPTEMBER"

        // $ANTLR start "SEVEN"
        [GrammarRule("SEVEN")]
        private void mSEVEN() {
            try {
                int _type = SEVEN;
                int _channel = DefaultTokenChannel;
                // alt27 selects "seven", "Seven" or "SEVEN".
                int alt27 = 3;
                try {
                    var LA27_0 = input.LA(1);
                    // 's' commits to lowercase at once, so "sEVEN" goes to Match("seven") and
                    // fails at the second character.
                    if (LA27_0 == 's') {
                        alt27 = 1;
                    }
                    else if (LA27_0 == 'S') {
                        var LA27_2 = input.LA(2);
                        // After 'S', only 'e' or 'E' is accepted; both still leave the rest of the
                        // word for Match to check.
                        if (LA27_2 == 'e') {
                            alt27 = 2;
                        }
                        else if (LA27_2 == 'E') {
                            alt27 = 3;
                        }
                        else {
                            var nvae =
                                new NoViableAltException("", 121, 2, (IIntStream) input, 2);
                            throw nvae;
                        }
                    }
                    else {
                        var nvae =
                            new NoViableAltException("", 121, 0, (IIntStream) input, 1);
                        throw nvae;
                    }
                }
                finally {
                    /* ignore null statement */
                }
                // "Seven" matches in full through case 2. "SEVen" takes case 3 from its 'E' and
                // fails at the fourth character, 'e' against 'E'.
                switch (alt27) {
                    case 1:
                        Match("seven");
                        break;

                    case 2:
                        Match("Seven");
                        break;

                    case 3:
                        Match("SEVEN");
                        break;

                    default:
                        break;
                }
                state.type = _type;
                state.channel = _channel;
            }
            finally {
                /* ignore null statement */
            }
        }

        // $ANTLR end "SEVEN"

        // $ANTLR start "SEVENTEEN"
        [GrammarRule("SEVENTEEN")]
        private void mSEVENTEEN() {
            try {
                int _type = SEVENTEEN;
                int _channel = DefaultTokenChannel;
                // alt28 selects one of the three spellings of "seventeen".
                int alt28 = 3;
                try {
                    var LA28_0 = input.LA(1);
                    if (LA28_0 == 's') {
                        alt28 = 1;
                    }
                    else if (LA28_0 == 'S') {
                        var LA28_2 = input.LA(2);
                        // 'e' after 'S' selects "Seventeen" and 'E' selects "SEVENTEEN"; the
                        // decision is the same as in the shorter "seven" rule.
                        if (LA28_2 == 'e') {
                            alt28 = 2;
                        }
                        else if (LA28_2 == 'E') {
                            alt28 = 3;
                        }
                        else {
                            // Thrown for a capital S followed by a character other than e or E,
                            // with nothing consumed.
                            var nvae =
                                new NoViableAltException("", 122, 2, (IIntStream) input, 2);
                            throw nvae;
                        }
                    }
                    else {
                        var nvae =
                            new NoViableAltException("", 122, 0, (IIntStream) input, 1);
                        throw nvae;
                    }
                }
                finally {
                    /* ignore null statement */
                }
                // For "SEVENteen" the decision picks case 3, and Match("SEVENTEEN") fails at the
                // sixth character, 't' against 'T'. On success nine characters are consumed.
                switch (alt28) {
                    case 1:
                        Match("seventeen");
                        break;

                    case 2:
                        Match("Seventeen");
                        break;

                    case 3:
                        Match("SEVENTEEN");
                        break;

                    default:
                        break;
                }
                // Written only after Match has returned from the nine-character literal.
                state.type = _type;
                state.channel = _channel;
            }
            finally {
                /* ignore null statement */
            }
        }

        // $ANTLR end "SEVENTEEN"

        // $ANTLR start "SEVENTEENTH"
        [GrammarRule("SEVENTEENTH")]
        private void mSEVENTEENTH() {
            try {
                int _type = SEVENTEENTH;
                int _channel = DefaultTokenChannel;
                // alt29 selects among "seventeenth", "Seventeenth" and "SEVENTEENTH".
                int alt29 = 3;
                try {
                    var LA29_0 = input.LA(1);
                    // A lowercase 's' commits to "seventeenth" without further lookahead; all
                    // eleven characters are then checked by Match.
                    if (LA29_0 == 's') {
                        alt29 = 1;
                    }
                    else if (LA29_0 == 'S') {
                        var LA29_2 = input.LA(2);
                        if (LA29_2 == 'e') {
                            alt29 = 2;
                        }
                        else if (LA29_2 == 'E') {
                            alt29 = 3;
                        }
                        else {
                            // A capital S followed by anything but e or E, such as "Sp", cannot
                            // start any spelling of this word.
                            var nvae =
                                new NoViableAltException("", 123, 2, (IIntStream) input, 2);
                            throw nvae;
                        }
                    }
                    else {
                        var nvae =
                            new NoViableAltException("", 123, 0, (IIntStream) input, 1);
                        throw nvae;
                    }
                }
                finally {
                    /* ignore null statement */
                }
                // Eleven characters are consumed on success. "Seventeenths" leaves its final 's'
                // behind, because the rule ends with the literal.
                switch (alt29) {
                    case 1:
                        Match("seventeenth");
                        break;

                    case 2:
                        Match("Seventeenth");
                        break;

                    case 3:
                        Match("SEVENTEENTH");
                        break;

                    default:
                        break;
                }
                state.type = _type;
                state.channel = _channel;
            }
            finally {
                /* ignore null statement */
            }
        }

        // $ANTLR end "SEVENTEENTH"

        // $ANTLR start "SEVENTH"
        [GrammarRule("SEVENTH")]
        private void mSEVENTH() {
            try {
                int _type = SEVENTH;
                int _channel = DefaultTokenChannel;
                // alt30 picks the spelling of "seventh" by the usual numbering.
                int alt30 = 3;
                try {
                    var LA30_0 = input.LA(1);
                    // "sEVENTH" comes here through its lowercase 's' and then fails in
                    // Match("seventh") at the second character, 'E' against 'e'.
                    if (LA30_0 == 's') {
                        alt30 = 1;
                    }
                    else if (LA30_0 == 'S') {
                        var LA30_2 = input.LA(2);
                        // 'e' or 'E' after a capital S chooses the capitalized or uppercase
                        // literal.
                        if (LA30_2 == 'e') {
                            alt30 = 2;
                        }
                        else if (LA30_2 == 'E') {
                            alt30 = 3;
                        }
                        else {
                            var nvae =
                                new NoViableAltException("", 124, 2, (IIntStream) input, 2);
                            throw nvae;
                        }
                    }
                    else {
                        var nvae =
                            new NoViableAltException("", 124, 0, (IIntStream) input, 1);
                        throw nvae;
                    }
                }
                finally {
                    /* ignore null statement */
                }
                // Match consumes seven characters on success; no check is made here on what
                // follows them.
                switch (alt30) {
                    case 1:
                        Match("seventh");
                        break;

                    case 2:
                        Match("Seventh");
                        break;

                    case 3:
                        Match("SEVENTH");
                        break;

                    default:
                        break;
                }
                state.type = _type;
                state.channel = _channel;
            }
            finally {
                /* ignore null statement */
            }
        }

        // $ANTLR end "SEVENTH"

        // $ANTLR start "SEVENTIES"
        [GrammarRule("SEVENTIES")]
        private void mSEVENTIES() {
            try {
                int _type = SEVENTIES;
                int _channel = DefaultTokenChannel;
                // alt31 selects "seventies", "Seventies" or "SEVENTIES".
                int alt31 = 3;
                try {
                    var LA31_0 = input.LA(1);
                    if (LA31_0 == 's') {
                        alt31 = 1;
                    }
                    else if (LA31_0 == 'S') {
                        var LA31_2 = input.LA(2);
                        // Tracing "Seventies": 'S' then 'e' set alt31 to 2.
                        if (LA31_2 == 'e') {
                            alt31 = 2;
                        }
                        else if (LA31_2 == 'E') {
                            alt31 = 3;
                        }
                        else {
                            // Raised with no input consumed when the second character after 'S' is
                            // not e or E.
                            var nvae =
                                new NoViableAltException("", 125, 2, (IIntStream) input, 2);
                            throw nvae;
                        }
                    }
                    else {
                        var nvae =
                            new NoViableAltException("", 125, 0, (IIntStream) input, 1);
                        throw nvae;
                    }
                }
                finally {
                    /* ignore null statement */
                }
                // Match("Seventies") then consumes all nine characters; a spelling like
                // "SeVenties" passes the decision and fails at the third character.
                switch (alt31) {
                    case 1:
                        Match("seventies");
                        break;

                    case 2:
                        Match("Seventies");
                        break;

                    case 3:
                        Match("SEVENTIES");
                        break;

                    default:
                        break;
                }
                state.type = _type;
                state.channel = _channel;
            }
            finally {
                /* ignore null statement */
            }
        }

        // $ANTLR end "SEVENTIES"

        // $ANTLR start "SEVENTIETH"
        [GrammarRule("SEVENTIETH")]
        private void mSEVENTIETH() {
            try {
                int _type = SEVENTIETH;
                int _channel = DefaultTokenChannel;
                // alt32 selects among the three spellings of "seventieth".
                int alt32 = 3;
                try {
                    var LA32_0 = input.LA(1);
                    // A lowercase first letter ends the decision; the remaining nine letters are
                    // checked only by Match.
                    if (LA32_0 == 's') {
                        alt32 = 1;
                    }
                    else if (LA32_0 == 'S') {
                        var LA32_2 = input.LA(2);
                        if (LA32_2 == 'e') {
                            alt32 = 2;
                        }
                        else if (LA32_2 == 'E') {
                            alt32 = 3;
                        }
                        else {
                            // A capital S followed by anything other than e or E fails here
                            // without consuming input.
                            var nvae =
                                new NoViableAltException("", 126, 2, (IIntStream) input, 2);
                            throw nvae;
                        }
                    }
                    else {
                        var nvae =
                            new NoViableAltException("", 126, 0, (IIntStream) input, 1);
                        throw nvae;
                    }
                }
                finally {
                    /* ignore null statement */
                }
                // Ten characters are consumed on success. "SEVENTIETH" takes case 3 after its 'E'.
                switch (alt32) {
                    case 1:
                        Match("seventieth");
                        break;

                    case 2:
                        Match("Seventieth");
                        break;

                    case 3:
                        Match("SEVENTIETH");
                        break;

                    default:
                        break;
                }
                state.type = _type;
                state.channel = _channel;
            }
            finally {
                /* ignore null statement */
            }
        }

        // $ANTLR end "SEVENTIETH"

        // $ANTLR start "SEVENTY"
        [GrammarRule("SEVENTY")]
        private void mSEVENTY() {
            try {
                int _type = SEVENTY;
                int _channel = DefaultTokenChannel;
                // alt33 selects "seventy", "Seventy" or "SEVENTY".
                int alt33 = 3;
                try {
                    var LA33_0 = input.LA(1);
                    if (LA33_0 == 's') {
                        alt33 = 1;
                    }
                    else if (LA33_0 == 'S') {
                        var LA33_2 = input.LA(2);
                        // 'e' selects the capitalized literal, 'E' the uppercase one.
                        if (LA33_2 == 'e') {
                            alt33 = 2;
                        }
                        else if (LA33_2 == 'E') {
                            alt33 = 3;
                        }
                        else {
                            // Thrown before consumption, for instance on "Sa".
                            var nvae =
                                new NoViableAltException("", 127, 2, (IIntStream) input, 2);
                            throw nvae;
                        }
                    }
                    else {
                        var nvae =
                            new NoViableAltException("", 127, 0, (IIntStream) input, 1);
                        throw nvae;
                    }
                }
                finally {
                    /* ignore null statement */
                }
                // On "Seventy-five", Match("Seventy") consumes seven characters and leaves the '-'
                // and the rest for later tokens.
                switch (alt33) {
                    case 1:
                        Match("seventy");
                        break;

                    case 2:
                        Match("Seventy");
                        break;

                    case 3:
                        Match("SEVENTY");
                        break;

                    default:
                        break;
                }
                state.type = _type;
                state.channel = _channel;
            }
            finally {
                /* ignore null statement */
            }
        }

        // $ANTLR end "SEVENTY"

        // $ANTLR start "SIX"
        [GrammarRule("SIX")]
        private void mSIX() {
            try {
                int _type = SIX;
                int _channel = DefaultTokenChannel;
                // alt34 selects "six", "Six" or "SIX"; for this family the second character tested
                // is 'i' or 'I' rather than 'e'.
                int alt34 = 3;
                try {
                    var LA34_0 = input.LA(1);
                    if (LA34_0 == 's') {
                        alt34 = 1;
                    }
                    else if (LA34_0 == 'S') {
                        var LA34_2 = input.LA(2);
                        // After 'S', 'i' gives "Six" and 'I' gives "SIX". For "SIx" it is 'I', so
                        // case 3 runs and Match("SIX") fails at the third character, 'x' against
                        // 'X'.
                        if (LA34_2 == 'i') {
                            alt34 = 2;
                        }
                        else if (LA34_2 == 'I') {
                            alt34 = 3;
                        }
                        else {
                            // A capital S followed by anything but i or I, such as "Se", is
                            // rejected here with nothing consumed.
                            var nvae =
                                new NoViableAltException("", 128, 2, (IIntStream) input, 2);
                            throw nvae;
                        }
                    }
                    else {
                        var nvae =
                            new NoViableAltException("", 128, 0, (IIntStream) input, 1);
                        throw nvae;
                    }
                }
                finally {
                    /* ignore null statement */
                }
                // Three characters are consumed on success; the "six" prefix it shares with the
                // longer six-based words does not stop it matching at the start of one of them.
                switch (alt34) {
                    case 1:
                        Match("six");
                        break;

                    case 2:
                        Match("Six");
                        break;

                    case 3:
                        Match("SIX");
                        break;

                    default:
                        break;
                }
                state.type = _type;
                state.channel = _channel;
            }
            finally {
                /* ignore null statement */
            }
        }

        // $ANTLR end "SIX"

        // $ANTLR start "SIXTEEN"
        [GrammarRule("SIXTEEN")]
        private void mSIXTEEN() {
            try {
                int _type = SIXTEEN;
                int _channel = DefaultTokenChannel;
                // alt35 picks one of the three spellings of "sixteen".
                int alt35 = 3;
                try {
                    var LA35_0 = input.LA(1);
                    if (LA35_0 == 's') {
                        alt35 = 1;
                    }
                    else if (LA35_0 == 'S') {
                        var LA35_2 = input.LA(2);
                        // The second character, 'i' or 'I', settles the case for a capital start
                        // exactly as in the three-letter "six" rule.
                        if (LA35_2 == 'i') {
                            alt35 = 2;
                        }
                        else if (LA35_2 == 'I') {
                            alt35 = 3;
                        }
                        else {
                            // Raised before any input is consumed.
                            var nvae =
                                new NoViableAltException("", 129, 2, (IIntStream) input, 2);
                            throw nvae;
                        }
                    }
                    else {
                        var nvae =
                            new NoViableAltException("", 129, 0, (IIntStream) input, 1);
                        throw nvae;
                    }
                }
                finally {
                    /* ignore null statement */
                }
                // Seven characters are consumed on success. "SIXteen" takes case 3 and fails at
                // the fourth character, 't' against 'T'.
                switch (alt35) {
                    case 1:
                        Match("sixteen");
                        break;

                    case 2:
                        Match("Sixteen");
                        break;

                    case 3:
                        Match("SIXTEEN");
                        break;

                    default:
                        break;
                }
                state.type = _type;
                state.channel = _channel;
            }
            finally {
                /* ignore null statement */
            }
        }

        // $ANTLR end "SIXTEEN"

        // $ANTLR start "SIXTEENTH"
        [GrammarRule("SIXTEENTH")]
        private void mSIXTEENTH() {
            try {
                int _type = SIXTEENTH;
                int _channel = DefaultTokenChannel;
                // alt36 selects "sixteenth", "Sixteenth" or "SIXTEENTH".
                int alt36 = 3;
                try {
                    var LA36_0 = input.LA(1);
                    // 's' commits to the nine-letter lowercase literal; nothing past the first
                    // letter is checked until Match runs.
                    if (LA36_0 == 's') {
                        alt36 = 1;
                    }
                    else if (LA36_0 == 'S') {
                        var LA36_2 = input.LA(2);
                        if (LA36_2 == 'i') {
                            alt36 = 2;
                        }
                        else if (LA36_2 == 'I') {
                            alt36 = 3;
                        }
                        else {
                            var nvae =
                                new NoViableAltException("", 130, 2, (IIntStream) input, 2);
                            throw nvae;
                        }
                    }
                    else {
                        var nvae =
                            new NoViableAltException("", 130, 0, (IIntStream) input, 1);
                        throw nvae;
                    }
                }
                finally {
                    /* ignore null statement */
                }
                // Match consumes nine characters on success; "Sixteenth" follows case 2 after its
                // 'i'.
                switch (alt36) {
                    case 1:
                        Match("sixteenth");
                        break;

                    case 2:
                        Match("Sixteenth");
                        break;

                    case 3:
                        Match("SIXTEENTH");
                        break;

                    default:
                        break;
                }
                state.type = _type;
                state.channel = _channel;
            }
            finally {
                /* ignore null statement */
            }
        }

        // $ANTLR end "SIXTEENTH"

        // $ANTLR start "SIXTH"
        [GrammarRule("SIXTH")]
        private void mSIXTH() {
            try {
                int _type = SIXTH;
                int _channel = DefaultTokenChannel;
                // alt37 selects among the spellings of "sixth".
                int alt37 = 3;
                try {
                    var LA37_0 = input.LA(1);
                    if (LA37_0 == 's') {
                        alt37 = 1;
                    }
                    else if (LA37_0 == 'S') {
                        var LA37_2 = input.LA(2);
                        // Tracing "SIXTH": 'S', then 'I', so alt37 becomes 3 and Match("SIXTH")
                        // consumes five characters.
                        if (LA37_2 == 'i') {
                            alt37 = 2;
                        }
                        else if (LA37_2 == 'I') {
                            alt37 = 3;
                        }
                        else {
                            // Thrown for a capital S followed by a character other than i or I.
                            var nvae =
                                new NoViableAltException("", 131, 2, (IIntStream) input, 2);
                            throw nvae;
                        }
                    }
                    else {
                        var nvae =
                            new NoViableAltException("", 131, 0, (IIntStream) input, 1);
                        throw nvae;
                    }
                }
                finally {
                    /* ignore null statement */
                }
                // A mixed spelling such as "SiXTH" passes the decision as case 2 and fails in
                // Match at the third character, 'X' against 'x'.
                switch (alt37) {
                    case 1:
                        Match("sixth");
                        break;

                    case 2:
                        Match("Sixth");
                        break;

                    case 3:
                        Match("SIXTH");
                        break;

                    default:
                        break;
                }
                state.type = _type;
                state.channel = _channel;
            }
            finally {
                /* ignore null statement */
            }
        }

        // $ANTLR end "SIXTH"

        // $ANTLR start "SIXTIES"
        [GrammarRule("SIXTIES")]
        private void mSIXTIES() {
            try {
                int _type = SIXTIES;
                int _channel = DefaultTokenChannel;
                // alt38 selects "sixties", "Sixties" or "SIXTIES".
                int alt38 = 3;
                try {
                    var LA38_0 = input.LA(1);
                    if (LA38_0 == 's') {
                        alt38 = 1;
                    }
                    else if (LA38_0 == 'S') {
                        var LA38_2 = input.LA(2);
                        // 'i' or 'I' after a capital S decides the case; the remaining five
                        // letters are left to Match.
                        if (LA38_2 == 'i') {
                            alt38 = 2;
                        }
                        else if (LA38_2 == 'I') {
                            alt38 = 3;
                        }
                        else {
                            // Raised with nothing consumed when that second character is anything
                            // else.
                            var nvae =
                                new NoViableAltException("", 132, 2, (IIntStream) input, 2);
                            throw nvae;
                        }
                    }
                    else {
                        var nvae =
                            new NoViableAltException("", 132, 0, (IIntStream) input, 1);
                        throw nvae;
                    }
                }
                finally {
                    /* ignore null statement */
                }
                // Seven characters are consumed on success; any trailing text stays in the stream.
                switch (alt38) {
                    case 1:
                        Match("sixties");
                        break;

                    case 2:
                        Match("Sixties");
                        break;

                    case 3:
                        Match("SIXTIES");
                        break;

                    default:
                        break;
                }
                state.type = _type;
                state.channel = _channel;
            }
            finally {
                /* ignore null statement */
            }
        }

        // $ANTLR end "SIXTIES"

        // $ANTLR start "SIXTIETH"
        [GrammarRule("SIXTIETH")]
        private void mSIXTIETH() {
            try {
                int _type = SIXTIETH;
                int _channel = DefaultTokenChannel;
                // alt39 picks the spelling of "sixtieth".
                int alt39 = 3;
                try {
                    var LA39_0 = input.LA(1);
                    // A lowercase 's' chooses case 1 immediately, so "sIXTIETH" fails in Match at
                    // its second character.
                    if (LA39_0 == 's') {
                        alt39 = 1;
                    }
                    else if (LA39_0 == 'S') {
                        var LA39_2 = input.LA(2);
                        if (LA39_2 == 'i') {
                            alt39 = 2;
                        }
                        else if (LA39_2 == 'I') {
                            alt39 = 3;
                        }
                        else {
                            // Thrown before consumption for a capital S not followed by i or I.
                            var nvae =
                                new NoViableAltException("", 133, 2, (IIntStream) input, 2);
                            throw nvae;
                        }
                    }
                    else {
                        var nvae =
                            new NoViableAltException("", 133, 0, (IIntStream) input, 1);
                        throw nvae;
                    }
                }
                finally {
                    /* ignore null statement */
                }
                // Match consumes eight characters on success.
                switch (alt39) {
                    case 1:
                        Match("sixtieth");
                        break;

                    case 2:
                        Match("Sixtieth");
                        break;

                    case 3:
                        Match("SIXTIETH");
                        break;

                    default:
                        break;
                }
                state.type = _type;
                state.channel = _channel;
            }
            finally {
                /* ignore null statement */
            }
        }

        // $ANTLR end "SIXTIETH"

        // $ANTLR start "SIXTY"
        [GrammarRule("SIXTY")]
        private void mSIXTY() {
            try {
                int _type = SIXTY;
                int _channel = DefaultTokenChannel;
                // alt40 selects "sixty", "Sixty" or "SIXTY".
                int alt40 = 3;
                try {
                    var LA40_0 = input.LA(1);
                    if (LA40_0 == 's') {
                        alt40 = 1;
                    }
                    else if (LA40_0 == 'S') {
                        var LA40_2 = input.LA(2);
                        // After 'S', 'i' selects the capitalized literal and 'I' the uppercase
                        // one.
                        if (LA40_2 == 'i') {
                            alt40 = 2;
                        }
                        else if (LA40_2 == 'I') {
                            alt40 = 3;
                        }
                        else {
                            // Raised for a capital S followed by any other character, with the
                            // input unconsumed.
                            var nvae =
                                new NoViableAltException("", 134, 2, (IIntStream) input, 2);
                            throw nvae;
                        }
                    }
                    else {
                        var nvae =
                            new NoViableAltException("", 134, 0, (IIntStream) input, 1);
                        throw nvae;
                    }
                }
                finally {
                    /* ignore null statement */
                }
                // Five characters are consumed on success; on "Sixty-one" the '-' and what follows
                // are left unread here.
                switch (alt40) {
                    case 1:
                        Match("sixty");
                        break;

                    case 2:
                        Match("Sixty");
                        break;

                    case 3:
                        Match("SIXTY");
                        break;

                    default:
                        break;
                }
                state.type = _type;
                state.channel = _channel;
            }
            finally {
                /* ignore null statement */
            }
        }

        // $ANTLR end "SIXTY"

        // $ANTLR start "SOUTHERN"
        [GrammarRule("SOUTHERN")]
        private void mSOUTHERN() {
            try {
                int _type = SOUTHERN;
                int _channel = DefaultTokenChannel;
                // alt41 selects "southern", "Southern" or "SOUTHERN"; the second character tested
                // is 'o' or 'O'.
                int alt41 = 3;
                try {
                    var LA41_0 = input.LA(1);
                    if (LA41_0 == 's') {
                        alt41 = 1;
                    }
                    else if (LA41_0 == 'S') {
                        var LA41_2 = input.LA(2);
                        // For "Southern", LA(2) is 'o' so alt41 becomes 2; for "SOUTHERN" it is
                        // 'O' and alt41 becomes 3.
                        if (LA41_2 == 'o') {
                            alt41 = 2;
                        }
                        else if (LA41_2 == 'O') {
                            alt41 = 3;
                        }
                        else {
                            // A capital S followed by anything but o or O, such as "Su", is
                            // rejected here before any character is consumed.
                            var nvae =
                                new NoViableAltException("", 135, 2, (IIntStream) input, 2);
                            throw nvae;
                        }
                    }
                    else {
                        var nvae =
                            new NoViableAltException("", 135, 0, (IIntStream) input, 1);
                        throw nvae;
                    }
                }
                finally {
                    /* ignore null statement */
                }
                // Eight characters are consumed on success. "SOuthern" takes case 3 and fails at
                // the third character, 'u' against 'U'.
                switch (alt41) {
                    case 1:
                        Match("southern");
                        break;

                    case 2:
                        Match("Southern");
                        break;

                    case 3:
                        Match("SOUTHERN");
                        break;

                    default:
                        break;
                }
                state.type = _type;
                state.channel = _channel;
            }
            finally {
                /* ignore null statement */
            }
        }

        // $ANTLR end "SOUTHERN"

        // $ANTLR start "SPRING"
        [GrammarRule("SPRING")]
        private void mSPRING() {
            try {
                int _type = SPRING;
                int _channel = DefaultTokenChannel;
                // alt42 selects "spring", "Spring" or "SPRING", with 'p' or 'P' as the deciding
                // second character.
                int alt42 = 3;
                try {
                    var LA42_0 = input.LA(1);
                    if (LA42_0 == 's') {
                        alt42 = 1;
                    }
                    else if (LA42_0 == 'S') {
                        var LA42_2 = input.LA(2);
                        // 'p' after a capital S gives case 2 and 'P' gives case 3.
                        if (LA42_2 == 'p') {
                            alt42 = 2;
                        }
                        else if (LA42_2 == 'P') {
                            alt42 = 3;
                        }
                        else {
                            // Thrown with nothing consumed when a capital S is followed by
                            // something other than p or P.
                            var nvae =
                                new NoViableAltException("", 136, 2, (IIntStream) input, 2);
                            throw nvae;
                        }
                    }
                    else {
                        var nvae =
                            new NoViableAltException("", 136, 0, (IIntStream) input, 1);
                        throw nvae;
                    }
                }
                finally {
                    /* ignore null statement */
                }
                // Match consumes six characters on success; "SPring" takes case 3 and fails at the
                // third character, 'r' against 'R'.
                switch (alt42) {
                    case 1:
                        Match("spring");
                        break;

                    case 2:
                        Match("Spring");
                        break;

                    case 3:
                        Match("SPRING");
                        break;

                    default:
                        break;
                }
                state.type = _type;
                state.channel = _channel;
            }
            finally {
                /* ignore null statement */
            }
        }

        // $ANTLR end "SPRING"

        // $ANTLR start "ST"
        [GrammarRule("ST")]
        private void mST() {
            try {
                int _type = ST;
                int _channel = DefaultTokenChannel;
                // alt43 selects "st", "St" or "ST"; for the uppercase spellings the decision has
                // already peeked at both characters of the word.
                int alt43 = 3;
                try {
                    var LA43_0 = input.LA(1);
                    // 's' commits to "st" at once, so "sT" reaches Match("st") and fails at its
                    // second character.
                    if (LA43_0 == 's') {
                        alt43 = 1;
                    }
                    else if (LA43_0 == 'S') {
                        var LA43_2 = input.LA(2);
                        if (LA43_2 == 't') {
                            alt43 = 2;
                        }
                        else if (LA43_2 == 'T') {
                            alt43 = 3;
                        }
                        else {
                            // A capital S followed by anything other than t or T, such as "Sa",
                            // fails here with nothing consumed.
                            var nvae =
                                new NoViableAltException("", 137, 2, (IIntStream) input, 2);
                            throw nvae;
                        }
                    }
                    else {
                        var nvae =
                            new NoViableAltException("", 137, 0, (IIntStream) input, 1);
                        throw nvae;
                    }
                }
                finally {
                    /* ignore null statement */
                }
                // Two characters are consumed on success, even when they open a longer word,
                // because the rule ends with the literal.
                switch (alt43) {
                    case 1:
                        Match("st");
                        break;

                    case 2:
                        Match("St");
                        break;

                    case 3:
                        Match("ST");
                        break;

                    default:
                        break;
                }
                state.type = _type;
                state.channel = _channel;
            }
            finally {
                /* ignore null statement */
            }
        }

        // $ANTLR end "ST"

        // $ANTLR start "SUMMER"
        [GrammarRule("SUMMER")]
        private void mSUMMER() {
            try {
                int _type = SUMMER;
                int _channel = DefaultTokenChannel;
                // alt44 selects "summer", "Summer" or "SUMMER", decided by 'u' or 'U' after a
                // capital S.
                int alt44 = 3;
                try {
                    var LA44_0 = input.LA(1);
                    if (LA44_0 == 's') {
                        alt44 = 1;
                    }
                    else if (LA44_0 == 'S') {
                        var LA44_2 = input.LA(2);
                        // Tracing "Summer": 'S' then 'u' set alt44 to 2.
                        if (LA44_2 == 'u') {
                            alt44 = 2;
                        }
                        else if (LA44_2 == 'U') {
                            alt44 = 3;
                        }
                        else {
                            // Raised before consumption when the second character is neither u nor
                            // U.
                            var nvae =
                                new NoViableAltException("", 138, 2, (IIntStream) input, 2);
                            throw nvae;
                        }
                    }
                    else {
                        var nvae =
                            new NoViableAltException("", 138, 0, (IIntStream) input, 1);
                        throw nvae;
                    }
                }
                finally {
                    /* ignore null statement */
                }
                // Match("Summer") then consumes six characters; "SUmmer" instead takes case 3 and
                // fails at the third character, 'm' against 'M'.
                switch (alt44) {
                    case 1:
                        Match("summer");
                        break;

                    case 2:
                        Match("Summer");
                        break;

                    case 3:
                        Match("SUMMER");
                        break;

                    default:
                        break;
                }
                state.type = _type;
                state.channel = _channel;
            }
            finally {
                /* ignore null statement */
            }
        }

        // $ANTLR end "SUMMER"

        // $ANTLR start "SUN"
        [GrammarRule("SUN")]
        private void mSUN() {
            try {
                int _type = SUN;
                int _channel = DefaultTokenChannel;
                // alt45 selects "sun", "Sun" or "SUN". The same two characters also begin
                // "sunday", so this method settles only the capitalization.
                int alt45 = 3;
                try {
                    var LA45_0 = input.LA(1);
                    if (LA45_0 == 's') {
                        alt45 = 1;
                    }
                    else if (LA45_0 == 'S') {
                        var LA45_2 = input.LA(2);
                        // 'u' selects "Sun" and 'U' selects "SUN"; for "SUNDAY" it is 'U' and case
                        // 3 runs.
                        if (LA45_2 == 'u') {
                            alt45 = 2;
                        }
                        else if (LA45_2 == 'U') {
                            alt45 = 3;
                        }
                        else {
                            // Thrown with nothing consumed when a capital S is not followed by u
                            // or U.
                            var nvae =
                                new NoViableAltException("", 139, 2, (IIntStream) input, 2);
                            throw nvae;
                        }
                    }
                    else {
                        var nvae =
                            new NoViableAltException("", 139, 0, (IIntStream) input, 1);
                        throw nvae;
                    }
                }
                finally {
                    /* ignore null statement */
                }
                // Match consumes three characters. Run on "SUNDAY", it succeeds after "SUN" and
                // leaves "DAY" in the stream.
                switch (alt45) {
                    case 1:
                        Match("sun");
                        break;

                    case 2:
                        Match("Sun");
                        break;

                    case 3:
                        Match("SUN");
                        break;

                    default:
                        break;
                }
                state.type = _type;
                state.channel = _channel;
            }
            finally {
                /* ignore null statement */
            }
        }

        // $ANTLR end "SUN"

        // $ANTLR start "SUNDAY"
        [GrammarRule("SUNDAY")]
        private void mSUNDAY() {
            try {
                int _type = SUNDAY;
                int _channel = DefaultTokenChannel;
                // alt46 selects "sunday", "Sunday" or "SUNDAY".
                int alt46 = 3;
                try {
                    var LA46_0 = input.LA(1);
                    if (LA46_0 == 's') {
                        alt46 = 1;
                    }
                    else if (LA46_0 == 'S') {
                        var LA46_2 = input.LA(2);
                        // After 'S', 'u' or 'U' settles the case exactly as in the three-letter
                        // "sun" rule.
                        if (LA46_2 == 'u') {
                            alt46 = 2;
                        }
                        else if (LA46_2 == 'U') {
                            alt46 = 3;
                        }
                        else {
                            // Raised before consumption for any other second character.
                            var nvae =
                                new NoViableAltException("", 140, 2, (IIntStream) input, 2);
                            throw nvae;
                        }
                    }
                    else {
                        var nvae =
                            new NoViableAltException("", 140, 0, (IIntStream) input, 1);
                        throw nvae;
                    }
                }
                finally {
                    /* ignore null statement */
                }
                // Six characters are consumed on success; "SUNday" takes case 3 and fails at the
                // fourth character, 'd' against 'D'.
                switch (alt46) {
                    case 1:
                        Match("sunday");
                        break;

                    case 2:
                        Match("Sunday");
                        break;

                    case 3:
                        Match("SUNDAY");
                        break;

                    default:
                        break;
                }
                state.type = _type;
                state.channel = _channel;
            }
            finally {
                /* ignore null statement */
            }
        }

        // $ANTLR end "SUNDAY"

        // $ANTLR start "TEN"
        [GrammarRule("TEN")]
        private void mTEN() {
            try {
                int _type = TEN;
                int _channel = DefaultTokenChannel;
                // alt47 selects "ten", "Ten" or "TEN". This rule starts on 't' or 'T' and tests
                // 'e' or 'E' second.
                int alt47 = 3;
                try {
                    var LA47_0 = input.LA(1);
                    // A lowercase 't' commits to "ten" immediately, so "tEN" fails in Match at the
                    // second character.
                    if (LA47_0 == 't') {
                        alt47 = 1;
                    }
                    else if (LA47_0 == 'T') {
                        var LA47_2 = input.LA(2);
                        if (LA47_2 == 'e') {
                            alt47 = 2;
                        }
                        else if (LA47_2 == 'E') {
                            alt47 = 3;
                        }
                        else {
                            // A capital T followed by anything but e or E, such as "Th", fails
                            // here with nothing consumed.
                            var nvae =
                                new NoViableAltException("", 141, 2, (IIntStream) input, 2);
                            throw nvae;
                        }
                    }
                    else {
                        var nvae =
                            new NoViableAltException("", 141, 0, (IIntStream) input, 1);
                        throw nvae;
                    }
                }
                finally {
                    /* ignore null statement */
                }
                // Three characters are consumed on success. On "Tens" this rule stops after "Ten"
                // and leaves the 's' behind.
                switch (alt47) {
                    case 1:
                        Match("ten");
                        break;

                    case 2:
                        Match("Ten");
                        break;

                    case 3:
                        Match("TEN");
                        break;

                    default:
                        break;
                }
                state.type = _type;
                state.channel = _channel;
            }
            finally {
                /* ignore null statement */
            }
        }

        // $ANTLR end "TEN"

        // $ANTLR start "TENS"
        [GrammarRule("TENS")]
        private void mTENS() {
            try {
                int _type = TENS;
                int _channel = DefaultTokenChannel;
                // alt48 selects "tens", "Tens" or "TENS" using the same two characters of
                // lookahead as the "ten" rule.
                int alt48 = 3;
                try {
                    var LA48_0 = input.LA(1);
                    if (LA48_0 == 't') {
                        alt48 = 1;
                    }
                    else if (LA48_0 == 'T') {
                        var LA48_2 = input.LA(2);
                        // For "TEns", LA(2) is 'E' so alt48 becomes 3, and Match("TENS") then
                        // fails at the third character, 'n' against 'N'.
                        if (LA48_2 == 'e') {
                            alt48 = 2;
                        }
                        else if (LA48_2 == 'E') {
                            alt48 = 3;
                        }
                        else {
                            // Raised before any input is consumed when a capital T is not followed
                            // by e or E.
                            var nvae =
                                new NoViableAltException("", 142, 2, (IIntStream) input, 2);
                            throw nvae;
                        }
                    }
                    else {
                        var nvae =
                            new NoViableAltException("", 142, 0, (IIntStream) input, 1);
                        throw nvae;
                    }
                }
                finally {
                    /* ignore null statement */
                }
                // Four characters are consumed on success; the recorded type is TENS even though
                // "ten" shares the same start.
                switch (alt48) {
                    case 1:
                        Match("tens");
                        break;

                    case 2:
                        Match("Tens");
                        break;

                    case 3:
                        Match("TENS");
                        break;

                    default:
                        break;
                }
                // Written only after the four-character match has returned without an exception.
                state.type = _type;
                state.channel = _channel;
            }
            finally {
                /* ignore null statement */
            }
        }

        // $ANTLR end "TENS"
    }
}
