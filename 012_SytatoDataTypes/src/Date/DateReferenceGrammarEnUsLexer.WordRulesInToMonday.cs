/*
 * Recognizes single English words used in date references, one private method per word, each
 * producing the token of the same name. Every word is accepted in exactly three spellings: all
 * lowercase, capitalized, and all uppercase. Each method first checks the case of the first
 * letter, and for a capital also the second letter, to pick a spelling. It then calls Match with
 * that literal to consume the characters, and finally writes the token type and the default
 * channel into the shared `state`. Words that begin alike, such as JAN and JANUARY or LATE and
 * LATER, make identical case checks, so nothing in these methods tells them apart. A character
 * that fits no spelling raises a NoViableAltException after the debug hook has seen it.
 */
using System.Collections.Generic;
using Antlr.Runtime;
using IList = System.Collections.IList;
using ArrayList = System.Collections.ArrayList;

using DFA = Antlr.Runtime.DFA;

namespace Sytato.DataTypes.Date
{
internal partial class DateReferenceGrammarEnUsLexer : DateReferenceGrammarLexerBase {

    /// <summary>
    /// These generic hooks are declared here without a body. If no other part of the class supplies
    /// one, C# removes every call to them, so the EnterRule/LeaveRule calls in each method cost
    /// nothing.
    /// </summary>
    partial void EnterRule(string ruleName, int ruleIndex);
    partial void LeaveRule(string ruleName, int ruleIndex);
    /// <summary>
    /// Hooks for the IN rule alone. Like every hook in this class they take no arguments and return
    /// void, so an implementation can observe entry and exit but cannot change what is matched.
    /// </summary>
    partial void EnterRule_IN();
    partial void LeaveRule_IN();

    // $ANTLR start "IN"
    [GrammarRule("IN")]
    private void mIN()
    {
        // Matches IN as "in", "In" or "IN" and leaves token type IN on the default channel. Entry
        // runs the rule-specific hook, then the generic hook with rule index 20, then the trace;
        // the finally block undoes them in reverse order.
        EnterRule_IN();
        EnterRule("mIN", 20);
        TraceIn("mIN", 20);
        // The try/finally makes TraceOut and both leave hooks run even when a NoViableAltException
        // or a failed Match escapes, which keeps the enter and leave calls paired.
        try
        {
            // The type and channel are held locally and copied into `state` only after Match
            // succeeds. If matching throws, state.type and state.channel keep whatever values they
            // held before.
            int _type = IN;
            int _channel = DefaultTokenChannel;
            // This starting value is never used: every path through the decision below either sets
            // it to 1, 2 or 3 or throws.
            int alt66 = 3;
            try { DebugEnterDecision(66, false);
            // LA(1) peeks at the next character code without consuming it. At end of input it
            // returns the end-of-file marker, which equals neither letter code, so the outer else
            // throws.
            int LA66_0 = input.LA(1);

            // 105 is 'i'. A lowercase first letter selects the all-lowercase spelling without
            // further lookahead, so a mixed form such as "iN" also lands here and then fails
            // inside Match("in") at the second letter.
            if ((LA66_0 == 105))
            {
                alt66 = 1;
            }
            else if ((LA66_0 == 73))
            {
                // 73 is 'I'. An uppercase first letter needs a second character of lookahead to
                // tell "In" from "IN".
                int LA66_2 = input.LA(2);

                // Example: for "In", LA(2) is 110 ('n'), so alt66 becomes 2 and Match("In") runs.
                if ((LA66_2 == 110))
                {
                    alt66 = 2;
                }
                else if ((LA66_2 == 78))
                {
                    // Example: for "IN", LA(2) is 78 ('N'), which selects the all-uppercase
                    // alternative.
                    alt66 = 3;
                }
                else
                {
                    // Reached when the first letter is 'I' but the second is neither 'n' nor 'N',
                    // as in "Ix". State 2 marks the second-character check as the one that failed.
                    NoViableAltException nvae_d66s2 =
                        new NoViableAltException("", 66, 2, input, 2);

                    // The exception goes to the debug hook before it is thrown, so a listener sees
                    // the failure even though mIN does not catch it.
                    DebugRecognitionException(nvae_d66s2);
                    throw nvae_d66s2;
                }
            }
            else
            {
                // Reached when the first character is neither 'i' nor 'I'. State 0 marks a failure
                // at the very first lookahead, before any character was consumed.
                NoViableAltException nvae_d66s0 =
                    new NoViableAltException("", 66, 0, input, 1);

                DebugRecognitionException(nvae_d66s0);
                throw nvae_d66s0;
            }
            } finally { DebugExitDecision(66); }
            // Each case consumes its whole literal through Match. Only the spelling picked above
            // is tried, so a failed Match is not retried with the other spellings.
            switch (alt66)
            {
                case 1:
                    DebugEnterAlt(1);
                    {
                    DebugLocation(198, 3);
                    	Match("in"); 


                    }
                    break;
                case 2:
                    DebugEnterAlt(2);
                    {
                    DebugLocation(199, 3);
                    	Match("In"); 


                    }
                    break;
                case 3:
                    DebugEnterAlt(3);
                    {
                    DebugLocation(200, 3);
                    	Match("IN"); 


                    }
                    break;

            }
            // This is reached only after the chosen Match has succeeded. Because the method
            // returns nothing, these two assignments are how the rule reports which token it
            // recognized.
            state.type = _type;
            state.channel = _channel;
        }
        finally
        {
            // These calls run whether the rule succeeded or threw, in the reverse order of the
            // entry calls.
            TraceOut("mIN", 20);
            LeaveRule("mIN", 20);
            LeaveRule_IN();
        }
    }
    // $ANTLR end "IN"

    partial void EnterRule_JAN();
    /// <summary>
    /// Entry and exit hooks for JAN. As with the IN hooks, calls to them vanish if they are left
    /// without a body.
    /// </summary>
    partial void LeaveRule_JAN();

    // $ANTLR start "JAN"
    [GrammarRule("JAN")]
    private void mJAN()
    {
        // Matches JAN as "jan", "Jan" or "JAN" with rule index 21. Nothing here looks past the
        // third character, so on "January" this rule consumes "Jan" and leaves "uary" for the next
        // token.
        EnterRule_JAN();
        EnterRule("mJAN", 21);
        TraceIn("mJAN", 21);
        try
        {
            int _type = JAN;
            int _channel = DefaultTokenChannel;
            // The value 3 is only a placeholder; the branches below always overwrite it or throw.
            int alt67 = 3;
            try { DebugEnterDecision(67, false);
            int LA67_0 = input.LA(1);

            // 106 is 'j'. A lowercase start commits to "jan" at once.
            if ((LA67_0 == 106))
            {
                alt67 = 1;
            }
            else if ((LA67_0 == 74))
            {
                // 74 is 'J'. The second letter, 97 ('a') or 65 ('A'), decides between "Jan" and
                // "JAN".
                int LA67_2 = input.LA(2);

                if ((LA67_2 == 97))
                {
                    alt67 = 2;
                }
                else if ((LA67_2 == 65))
                {
                    alt67 = 3;
                }
                else
                {
                    // Example: "JUN" ends up here, because 'U' is 85, which is neither 97 nor 65.
                    // This rule only accepts words whose second letter is A.
                    NoViableAltException nvae_d67s2 =
                        new NoViableAltException("", 67, 2, input, 2);

                    DebugRecognitionException(nvae_d67s2);
                    throw nvae_d67s2;
                }
            }
            else
            {
                // Any first character other than 'j' or 'J' fails here without consuming input.
                NoViableAltException nvae_d67s0 =
                    new NoViableAltException("", 67, 0, input, 1);

                DebugRecognitionException(nvae_d67s0);
                throw nvae_d67s0;
            }
            } finally { DebugExitDecision(67); }
            // Example: "Jan" gives alternative 2 after LA(2) returns 97. "jAN" gives alternative 1
            // and then fails inside Match at 'A', because only the three fixed spellings are
            // accepted.
            switch (alt67)
            {
                case 1:
                    DebugEnterAlt(1);
                    {
                    DebugLocation(206, 3);
                    	Match("jan"); 


                    }
                    break;
                case 2:
                    DebugEnterAlt(2);
                    {
                    DebugLocation(207, 3);
                    	Match("Jan"); 


                    }
                    break;
                case 3:
                    DebugEnterAlt(3);
                    {
                    DebugLocation(208, 3);
                    	Match("JAN"); 


                    }
                    break;

            }
            // The JAN token type is published only when Match completed without throwing.
            state.type = _type;
            state.channel = _channel;
        }
        finally
        {
            // The exit hooks for rule index 21 run on success and on failure alike.
            TraceOut("mJAN", 21);
            LeaveRule("mJAN", 21);
            LeaveRule_JAN();
        }
    }
    // $ANTLR end "JAN"

    partial void EnterRule_JANUARY();
    /// <summary>
    /// Entry and exit hooks for JANUARY.
    /// </summary>
    partial void LeaveRule_JANUARY();

    // $ANTLR start "JANUARY"
    [GrammarRule("JANUARY")]
    private void mJANUARY()
    {
        // Matches JANUARY with rule index 22. It makes the same two checks as mJAN, 'j'/'J' first
        // and then 'a'/'A', so its lookahead cannot tell January from Jan; the difference shows
        // only when Match compares the remaining letters.
        EnterRule_JANUARY();
        EnterRule("mJANUARY", 22);
        TraceIn("mJANUARY", 22);
        try
        {
            int _type = JANUARY;
            int _channel = DefaultTokenChannel;
            // The placeholder is always replaced before the switch reads it.
            int alt68 = 3;
            try { DebugEnterDecision(68, false);
            int LA68_0 = input.LA(1);

            // A lowercase 'j' (106) selects "january" with no further check.
            if ((LA68_0 == 106))
            {
                alt68 = 1;
            }
            else if ((LA68_0 == 74))
            {
                // The second character is read only after an uppercase 'J' (74), to tell "January"
                // from "JANUARY".
                int LA68_2 = input.LA(2);

                if ((LA68_2 == 97))
                {
                    alt68 = 2;
                }
                else if ((LA68_2 == 65))
                {
                    alt68 = 3;
                }
                else
                {
                    // Example: "Jx" has a second letter that is neither 97 nor 65, so decision 68
                    // fails in state 2.
                    NoViableAltException nvae_d68s2 =
                        new NoViableAltException("", 68, 2, input, 2);

                    DebugRecognitionException(nvae_d68s2);
                    throw nvae_d68s2;
                }
            }
            else
            {
                // A first character that is neither 106 nor 74 fails in state 0.
                NoViableAltException nvae_d68s0 =
                    new NoViableAltException("", 68, 0, input, 1);

                DebugRecognitionException(nvae_d68s0);
                throw nvae_d68s0;
            }
            } finally { DebugExitDecision(68); }
            // Example: "JANUARY" gives 74 then 65, so alternative 3 is chosen and Match consumes
            // all seven letters. "JANuary" also picks alternative 3 but fails at the fourth
            // letter, because that alternative accepts only full uppercase.
            switch (alt68)
            {
                case 1:
                    DebugEnterAlt(1);
                    {
                    DebugLocation(214, 3);
                    	Match("january"); 


                    }
                    break;
                case 2:
                    DebugEnterAlt(2);
                    {
                    DebugLocation(215, 3);
                    	Match("January"); 


                    }
                    break;
                case 3:
                    DebugEnterAlt(3);
                    {
                    DebugLocation(216, 3);
                    	Match("JANUARY"); 


                    }
                    break;

            }
            // The rule's result is stored in the shared lexer state only after the full word was
            // consumed.
            state.type = _type;
            state.channel = _channel;
        }
        finally
        {
            // This cleanup mirrors the three entry calls for rule index 22.
            TraceOut("mJANUARY", 22);
            LeaveRule("mJANUARY", 22);
            LeaveRule_JANUARY();
        }
    }
    // $ANTLR end "JANUARY"

    partial void EnterRule_JUL();
    /// <summary>
    /// Entry and exit hooks for JUL.
    /// </summary>
    partial void LeaveRule_JUL();

    // $ANTLR start "JUL"
    [GrammarRule("JUL")]
    private void mJUL()
    {
        // Matches JUL as "jul", "Jul" or "JUL" with rule index 23. The letters after the third are
        // not inspected, so "July" given to this rule yields JUL and leaves "y" in the input.
        EnterRule_JUL();
        EnterRule("mJUL", 23);
        TraceIn("mJUL", 23);
        try
        {
            int _type = JUL;
            int _channel = DefaultTokenChannel;
            // Every branch assigns 1, 2 or 3 or throws, so the initial 3 has no effect.
            int alt69 = 3;
            try { DebugEnterDecision(69, false);
            int LA69_0 = input.LA(1);

            // 106 ('j') commits to the lowercase spelling.
            if ((LA69_0 == 106))
            {
                alt69 = 1;
            }
            else if ((LA69_0 == 74))
            {
                // After 74 ('J'), the second letter decides the spelling: 117 ('u') or 85 ('U').
                int LA69_2 = input.LA(2);

                if ((LA69_2 == 117))
                {
                    alt69 = 2;
                }
                else if ((LA69_2 == 85))
                {
                    alt69 = 3;
                }
                else
                {
                    // Example: "Jan" reaches this exception, since 97 ('a') is not a valid second
                    // letter for this rule.
                    NoViableAltException nvae_d69s2 =
                        new NoViableAltException("", 69, 2, input, 2);

                    DebugRecognitionException(nvae_d69s2);
                    throw nvae_d69s2;
                }
            }
            else
            {
                // The first character was neither 'j' nor 'J'.
                NoViableAltException nvae_d69s0 =
                    new NoViableAltException("", 69, 0, input, 1);

                DebugRecognitionException(nvae_d69s0);
                throw nvae_d69s0;
            }
            } finally { DebugExitDecision(69); }
            // Example: "Jul" gives 74 then 117 and runs alternative 2.
            switch (alt69)
            {
                case 1:
                    DebugEnterAlt(1);
                    {
                    DebugLocation(222, 3);
                    	Match("jul"); 


                    }
                    break;
                case 2:
                    DebugEnterAlt(2);
                    {
                    DebugLocation(223, 3);
                    	Match("Jul"); 


                    }
                    break;
                case 3:
                    DebugEnterAlt(3);
                    {
                    DebugLocation(224, 3);
                    	Match("JUL"); 


                    }
                    break;

            }
            // Assigned only after a successful Match.
            state.type = _type;
            state.channel = _channel;
        }
        finally
        {
            // Runs on every exit from mJUL.
            TraceOut("mJUL", 23);
            LeaveRule("mJUL", 23);
            LeaveRule_JUL();
        }
    }
    // $ANTLR end "JUL"

    partial void EnterRule_JULY();
    /// <summary>
    /// Entry and exit hooks for JULY.
    /// </summary>
    partial void LeaveRule_JULY();

    // $ANTLR start "JULY"
    [GrammarRule("JULY")]
    private void mJULY()
    {
        // Matches JULY with rule index 24. The checks are the same as mJUL's, so which of the two
        // words applies is settled only by Match comparing the fourth letter.
        EnterRule_JULY();
        EnterRule("mJULY", 24);
        TraceIn("mJULY", 24);
        try
        {
            int _type = JULY;
            int _channel = DefaultTokenChannel;
            // The placeholder alternative is always replaced.
            int alt70 = 3;
            try { DebugEnterDecision(70, false);
            int LA70_0 = input.LA(1);

            // Lowercase 'j' (106) selects "july" outright.
            if ((LA70_0 == 106))
            {
                alt70 = 1;
            }
            else if ((LA70_0 == 74))
            {
                // Uppercase 'J' (74) needs the second letter, 'u' (117) or 'U' (85).
                int LA70_2 = input.LA(2);

                if ((LA70_2 == 117))
                {
                    alt70 = 2;
                }
                else if ((LA70_2 == 85))
                {
                    alt70 = 3;
                }
                else
                {
                    // An uppercase J followed by anything other than u or U fails here, in state
                    // 2.
                    NoViableAltException nvae_d70s2 =
                        new NoViableAltException("", 70, 2, input, 2);

                    DebugRecognitionException(nvae_d70s2);
                    throw nvae_d70s2;
                }
            }
            else
            {
                // Any other first character fails here, in state 0, with nothing consumed.
                NoViableAltException nvae_d70s0 =
                    new NoViableAltException("", 70, 0, input, 1);

                DebugRecognitionException(nvae_d70s0);
                throw nvae_d70s0;
            }
            } finally { DebugExitDecision(70); }
            // Example: on input "Jul" followed by a space, alternative 2 is chosen but
            // Match("July") fails at the space; the lookahead alone does not guarantee the whole
            // word is present.
            switch (alt70)
            {
                case 1:
                    DebugEnterAlt(1);
                    {
                    DebugLocation(230, 3);
                    	Match("july"); 


                    }
                    break;
                case 2:
                    DebugEnterAlt(2);
                    {
                    DebugLocation(231, 3);
                    	Match("July"); 


                    }
                    break;
                case 3:
                    DebugEnterAlt(3);
                    {
                    DebugLocation(232, 3);
                    	Match("JULY"); 


                    }
                    break;

            }
            // The type is published only when all four letters matched.
            state.type = _type;
            state.channel = _channel;
        }
        finally
        {
            // Cleanup for rule index 24, on success and on failure alike.
            TraceOut("mJULY", 24);
            LeaveRule("mJULY", 24);
            LeaveRule_JULY();
        }
    }
    // $ANTLR end "JULY"

    partial void EnterRule_JUN();
    /// <summary>
    /// Entry and exit hooks for JUN.
    /// </summary>
    partial void LeaveRule_JUN();

    // $ANTLR start "JUN"
    [GrammarRule("JUN")]
    private void mJUN()
    {
        // Matches JUN in its three spellings with rule index 25. It shares its case checks with
        // JUL, JULY and JUNE; the third letter 'n' is compared only inside Match.
        EnterRule_JUN();
        EnterRule("mJUN", 25);
        TraceIn("mJUN", 25);
        try
        {
            int _type = JUN;
            int _channel = DefaultTokenChannel;
            // The placeholder is overwritten on every non-throwing path.
            int alt71 = 3;
            try { DebugEnterDecision(71, false);
            int LA71_0 = input.LA(1);

            // 106 ('j') selects "jun".
            if ((LA71_0 == 106))
            {
                alt71 = 1;
            }
            else if ((LA71_0 == 74))
            {
                // After 74 ('J'), the second letter is checked: 117 ('u') gives "Jun" and 85 ('U')
                // gives "JUN".
                int LA71_2 = input.LA(2);

                if ((LA71_2 == 117))
                {
                    alt71 = 2;
                }
                else if ((LA71_2 == 85))
                {
                    alt71 = 3;
                }
                else
                {
                    // Example: "JAN" fails here because 65 ('A') is not 117 or 85.
                    NoViableAltException nvae_d71s2 =
                        new NoViableAltException("", 71, 2, input, 2);

                    DebugRecognitionException(nvae_d71s2);
                    throw nvae_d71s2;
                }
            }
            else
            {
                // The first letter is not 'j' or 'J', so the rule fails before consuming anything.
                NoViableAltException nvae_d71s0 =
                    new NoViableAltException("", 71, 0, input, 1);

                DebugRecognitionException(nvae_d71s0);
                throw nvae_d71s0;
            }
            } finally { DebugExitDecision(71); }
            // Example: "JUL" passes the lookahead and picks alternative 3, then fails at 'L'
            // inside Match("JUN").
            switch (alt71)
            {
                case 1:
                    DebugEnterAlt(1);
                    {
                    DebugLocation(238, 3);
                    	Match("jun"); 


                    }
                    break;
                case 2:
                    DebugEnterAlt(2);
                    {
                    DebugLocation(239, 3);
                    	Match("Jun"); 


                    }
                    break;
                case 3:
                    DebugEnterAlt(3);
                    {
                    DebugLocation(240, 3);
                    	Match("JUN"); 


                    }
                    break;

            }
            // Set only after Match("jun"), Match("Jun") or Match("JUN") completed.
            state.type = _type;
            state.channel = _channel;
        }
        finally
        {
            // The exit hooks for rule index 25 always run.
            TraceOut("mJUN", 25);
            LeaveRule("mJUN", 25);
            LeaveRule_JUN();
        }
    }
    // $ANTLR end "JUN"

    partial void EnterRule_JUNE();
    /// <summary>
    /// Entry and exit hooks for JUNE.
    /// </summary>
    partial void LeaveRule_JUNE();

    // $ANTLR start "JUNE"
    [GrammarRule("JUNE")]
    private void mJUNE()
    {
        // Matches JUNE with rule index 26. It uses the same first- and second-letter case checks
        // as JUN, so the extra 'e' is enforced only by Match.
        EnterRule_JUNE();
        EnterRule("mJUNE", 26);
        TraceIn("mJUNE", 26);
        try
        {
            int _type = JUNE;
            int _channel = DefaultTokenChannel;
            // The initial alternative is never used as is.
            int alt72 = 3;
            try { DebugEnterDecision(72, false);
            int LA72_0 = input.LA(1);

            // A lowercase start (106) goes straight to "june".
            if ((LA72_0 == 106))
            {
                alt72 = 1;
            }
            else if ((LA72_0 == 74))
            {
                // The second letter, 117 or 85, separates "June" from "JUNE" once the first letter
                // is 74.
                int LA72_2 = input.LA(2);

                if ((LA72_2 == 117))
                {
                    alt72 = 2;
                }
                else if ((LA72_2 == 85))
                {
                    alt72 = 3;
                }
                else
                {
                    // Uppercase J followed by a letter other than u or U ends the rule here.
                    NoViableAltException nvae_d72s2 =
                        new NoViableAltException("", 72, 2, input, 2);

                    DebugRecognitionException(nvae_d72s2);
                    throw nvae_d72s2;
                }
            }
            else
            {
                // No valid first letter was found; state 0 of decision 72.
                NoViableAltException nvae_d72s0 =
                    new NoViableAltException("", 72, 0, input, 1);

                DebugRecognitionException(nvae_d72s0);
                throw nvae_d72s0;
            }
            } finally { DebugExitDecision(72); }
            // Example: "June" gives 74 then 117, alternative 2, and Match consumes four
            // characters.
            switch (alt72)
            {
                case 1:
                    DebugEnterAlt(1);
                    {
                    DebugLocation(246, 3);
                    	Match("june"); 


                    }
                    break;
                case 2:
                    DebugEnterAlt(2);
                    {
                    DebugLocation(247, 3);
                    	Match("June"); 


                    }
                    break;
                case 3:
                    DebugEnterAlt(3);
                    {
                    DebugLocation(248, 3);
                    	Match("JUNE"); 


                    }
                    break;

            }
            // The token type JUNE is recorded only after success.
            state.type = _type;
            state.channel = _channel;
        }
        finally
        {
            // These calls match the entry calls for rule index 26.
            TraceOut("mJUNE", 26);
            LeaveRule("mJUNE", 26);
            LeaveRule_JUNE();
        }
    }
    // $ANTLR end "JUNE"

    partial void EnterRule_LAST();
    /// <summary>
    /// Entry and exit hooks for LAST.
    /// </summary>
    partial void LeaveRule_LAST();

    // $ANTLR start "LAST"
    [GrammarRule("LAST")]
    private void mLAST()
    {
        // Matches LAST as "last", "Last" or "LAST" with rule index 27. Its case checks on 'l' and
        // 'a' are the same as those of LATE, LATER and LATTER, so those words are told apart only
        // by Match.
        EnterRule_LAST();
        EnterRule("mLAST", 27);
        TraceIn("mLAST", 27);
        try
        {
            int _type = LAST;
            int _channel = DefaultTokenChannel;
            // The placeholder is replaced before the switch.
            int alt73 = 3;
            try { DebugEnterDecision(73, false);
            int LA73_0 = input.LA(1);

            // 108 is 'l'. A lowercase start selects "last".
            if ((LA73_0 == 108))
            {
                alt73 = 1;
            }
            else if ((LA73_0 == 76))
            {
                // 76 is 'L'. The second letter, 97 ('a') or 65 ('A'), picks "Last" or "LAST".
                int LA73_2 = input.LA(2);

                if ((LA73_2 == 97))
                {
                    alt73 = 2;
                }
                else if ((LA73_2 == 65))
                {
                    alt73 = 3;
                }
                else
                {
                    // Example: "Least" fails here because 'e' (101) is not a valid second letter
                    // for this rule.
                    NoViableAltException nvae_d73s2 =
                        new NoViableAltException("", 73, 2, input, 2);

                    DebugRecognitionException(nvae_d73s2);
                    throw nvae_d73s2;
                }
            }
            else
            {
                // The first character was neither 'l' nor 'L'.
                NoViableAltException nvae_d73s0 =
                    new NoViableAltException("", 73, 0, input, 1);

                DebugRecognitionException(nvae_d73s0);
                throw nvae_d73s0;
            }
            } finally { DebugExitDecision(73); }
            // Example: "LAST" gives 76 then 65, so the all-uppercase alternative runs.
            switch (alt73)
            {
                case 1:
                    DebugEnterAlt(1);
                    {
                    DebugLocation(254, 3);
                    	Match("last"); 


                    }
                    break;
                case 2:
                    DebugEnterAlt(2);
                    {
                    DebugLocation(255, 3);
                    	Match("Last"); 


                    }
                    break;
                case 3:
                    DebugEnterAlt(3);
                    {
                    DebugLocation(256, 3);
                    	Match("LAST"); 


                    }
                    break;

            }
            // Only a fully matched word reaches this point.
            state.type = _type;
            state.channel = _channel;
        }
        finally
        {
            // Exit bookkeeping for rule index 27.
            TraceOut("mLAST", 27);
            LeaveRule("mLAST", 27);
            LeaveRule_LAST();
        }
    }
    // $ANTLR end "LAST"

    partial void EnterRule_LATE();
    /// <summary>
    /// Entry and exit hooks for LATE.
    /// </summary>
    partial void LeaveRule_LATE();

    // $ANTLR start "LATE"
    [GrammarRule("LATE")]
    private void mLATE()
    {
        // Matches LATE with rule index 28. Nothing after the fourth letter is checked, so given
        // "Later" this rule consumes "Late" and leaves "r" in the input.
        EnterRule_LATE();
        EnterRule("mLATE", 28);
        TraceIn("mLATE", 28);
        try
        {
            int _type = LATE;
            int _channel = DefaultTokenChannel;
            // The initial value 3 is never read.
            int alt74 = 3;
            try { DebugEnterDecision(74, false);
            int LA74_0 = input.LA(1);

            // Lowercase 'l' (108) commits to "late".
            if ((LA74_0 == 108))
            {
                alt74 = 1;
            }
            else if ((LA74_0 == 76))
            {
                // For 'L' (76), the second letter, 97 or 65, chooses the capitalized or uppercase
                // spelling.
                int LA74_2 = input.LA(2);

                if ((LA74_2 == 97))
                {
                    alt74 = 2;
                }
                else if ((LA74_2 == 65))
                {
                    alt74 = 3;
                }
                else
                {
                    // 'L' followed by a letter other than a or A, as in "LST", fails in state 2.
                    NoViableAltException nvae_d74s2 =
                        new NoViableAltException("", 74, 2, input, 2);

                    DebugRecognitionException(nvae_d74s2);
                    throw nvae_d74s2;
                }
            }
            else
            {
                // The first character was not 'l' or 'L', so decision 74 fails in state 0.
                NoViableAltException nvae_d74s0 =
                    new NoViableAltException("", 74, 0, input, 1);

                DebugRecognitionException(nvae_d74s0);
                throw nvae_d74s0;
            }
            } finally { DebugExitDecision(74); }
            // Example: "Last" selects alternative 2, then Match("Late") fails at 's', the third
            // letter.
            switch (alt74)
            {
                case 1:
                    DebugEnterAlt(1);
                    {
                    DebugLocation(262, 3);
                    	Match("late"); 


                    }
                    break;
                case 2:
                    DebugEnterAlt(2);
                    {
                    DebugLocation(263, 3);
                    	Match("Late"); 


                    }
                    break;
                case 3:
                    DebugEnterAlt(3);
                    {
                    DebugLocation(264, 3);
                    	Match("LATE"); 


                    }
                    break;

            }
            // Token type LATE is stored only after all four letters were consumed.
            state.type = _type;
            state.channel = _channel;
        }
        finally
        {
            // Always runs, success or failure.
            TraceOut("mLATE", 28);
            LeaveRule("mLATE", 28);
            LeaveRule_LATE();
        }
    }
    // $ANTLR end "LATE"

    partial void EnterRule_LATER();
    /// <summary>
    /// Entry and exit hooks for LATER.
    /// </summary>
    partial void LeaveRule_LATER();

    // $ANTLR start "LATER"
    [GrammarRule("LATER")]
    private void mLATER()
    {
        // Matches LATER with rule index 29. Its lookahead is the same as LATE's, and the two
        // differ only in the final 'r' that Match checks.
        EnterRule_LATER();
        EnterRule("mLATER", 29);
        TraceIn("mLATER", 29);
        try
        {
            int _type = LATER;
            int _channel = DefaultTokenChannel;
            // The placeholder is replaced before the switch reads it.
            int alt75 = 3;
            try { DebugEnterDecision(75, false);
            int LA75_0 = input.LA(1);

            // 108 selects "later".
            if ((LA75_0 == 108))
            {
                alt75 = 1;
            }
            else if ((LA75_0 == 76))
            {
                // After 76, the second letter (97 'a' or 65 'A') is inspected.
                int LA75_2 = input.LA(2);

                if ((LA75_2 == 97))
                {
                    alt75 = 2;
                }
                else if ((LA75_2 == 65))
                {
                    alt75 = 3;
                }
                else
                {
                    // An uppercase L with a bad second letter ends here.
                    NoViableAltException nvae_d75s2 =
                        new NoViableAltException("", 75, 2, input, 2);

                    DebugRecognitionException(nvae_d75s2);
                    throw nvae_d75s2;
                }
            }
            else
            {
                // A bad first letter ends here, before anything is consumed.
                NoViableAltException nvae_d75s0 =
                    new NoViableAltException("", 75, 0, input, 1);

                DebugRecognitionException(nvae_d75s0);
                throw nvae_d75s0;
            }
            } finally { DebugExitDecision(75); }
            // Example: "LATER" gives 76 then 65, alternative 3, and Match consumes five letters;
            // "Late" followed by a space would pick alternative 2 and fail at the space.
            switch (alt75)
            {
                case 1:
                    DebugEnterAlt(1);
                    {
                    DebugLocation(270, 3);
                    	Match("later"); 


                    }
                    break;
                case 2:
                    DebugEnterAlt(2);
                    {
                    DebugLocation(271, 3);
                    	Match("Later"); 


                    }
                    break;
                case 3:
                    DebugEnterAlt(3);
                    {
                    DebugLocation(272, 3);
                    	Match("LATER"); 


                    }
                    break;

            }
            // Assigned after a successful five-letter match.
            state.type = _type;
            state.channel = _channel;
        }
        finally
        {
            // Exit hooks for rule index 29.
            TraceOut("mLATER", 29);
            LeaveRule("mLATER", 29);
            LeaveRule_LATER();
        }
    }
    // $ANTLR end "LATER"

    partial void EnterRule_LATTER();
    /// <summary>
    /// Entry and exit hooks for LATTER.
    /// </summary>
    partial void LeaveRule_LATTER();

    // $ANTLR start "LATTER"
    [GrammarRule("LATTER")]
    private void mLATTER()
    {
        // Matches LATTER with rule index 30. It checks the same two letter cases as LAST, LATE and
        // LATER, so the double 't' is enforced only by Match.
        EnterRule_LATTER();
        EnterRule("mLATTER", 30);
        TraceIn("mLATTER", 30);
        try
        {
            int _type = LATTER;
            int _channel = DefaultTokenChannel;
            // The initial alternative is always replaced or the rule throws.
            int alt76 = 3;
            try { DebugEnterDecision(76, false);
            int LA76_0 = input.LA(1);

            // Lowercase 'l' goes straight to "latter".
            if ((LA76_0 == 108))
            {
                alt76 = 1;
            }
            else if ((LA76_0 == 76))
            {
                // For 'L', the second letter decides: 97 gives "Latter" and 65 gives "LATTER".
                int LA76_2 = input.LA(2);

                if ((LA76_2 == 97))
                {
                    alt76 = 2;
                }
                else if ((LA76_2 == 65))
                {
                    alt76 = 3;
                }
                else
                {
                    // Uppercase L followed by a letter other than a or A fails in state 2 of
                    // decision 76.
                    NoViableAltException nvae_d76s2 =
                        new NoViableAltException("", 76, 2, input, 2);

                    DebugRecognitionException(nvae_d76s2);
                    throw nvae_d76s2;
                }
            }
            else
            {
                // The first character was not 'l' or 'L'.
                NoViableAltException nvae_d76s0 =
                    new NoViableAltException("", 76, 0, input, 1);

                DebugRecognitionException(nvae_d76s0);
                throw nvae_d76s0;
            }
            } finally { DebugExitDecision(76); }
            // Example: "Later" picks alternative 2, and Match("Latter") fails at the fifth letter,
            // where 'r' differs from 't'.
            switch (alt76)
            {
                case 1:
                    DebugEnterAlt(1);
                    {
                    DebugLocation(278, 3);
                    	Match("latter"); 


                    }
                    break;
                case 2:
                    DebugEnterAlt(2);
                    {
                    DebugLocation(279, 3);
                    	Match("Latter"); 


                    }
                    break;
                case 3:
                    DebugEnterAlt(3);
                    {
                    DebugLocation(280, 3);
                    	Match("LATTER"); 


                    }
                    break;

            }
            // Reached only when all six letters matched.
            state.type = _type;
            state.channel = _channel;
        }
        finally
        {
            // Exit hooks for rule index 30.
            TraceOut("mLATTER", 30);
            LeaveRule("mLATTER", 30);
            LeaveRule_LATTER();
        }
    }
    // $ANTLR end "LATTER"

    partial void EnterRule_LEAST();
    /// <summary>
    /// Entry and exit hooks for LEAST.
    /// </summary>
    partial void LeaveRule_LEAST();

    // $ANTLR start "LEAST"
    [GrammarRule("LEAST")]
    private void mLEAST()
    {
        // Matches LEAST with rule index 31. Unlike the LA words, the second-letter check for a
        // capital here is on 'e' or 'E'.
        EnterRule_LEAST();
        EnterRule("mLEAST", 31);
        TraceIn("mLEAST", 31);
        try
        {
            int _type = LEAST;
            int _channel = DefaultTokenChannel;
            // The placeholder 3 is never kept.
            int alt77 = 3;
            try { DebugEnterDecision(77, false);
            int LA77_0 = input.LA(1);

            // 108 ('l') selects "least".
            if ((LA77_0 == 108))
            {
                alt77 = 1;
            }
            else if ((LA77_0 == 76))
            {
                // After 76 ('L'), the second letter is compared with 101 ('e') and 69 ('E').
                int LA77_2 = input.LA(2);

                if ((LA77_2 == 101))
                {
                    alt77 = 2;
                }
                else if ((LA77_2 == 69))
                {
                    alt77 = 3;
                }
                else
                {
                    // Example: "Last" fails here, since 97 is not 101 or 69.
                    NoViableAltException nvae_d77s2 =
                        new NoViableAltException("", 77, 2, input, 2);

                    DebugRecognitionException(nvae_d77s2);
                    throw nvae_d77s2;
                }
            }
            else
            {
                // The first letter did not match 'l' or 'L'.
                NoViableAltException nvae_d77s0 =
                    new NoViableAltException("", 77, 0, input, 1);

                DebugRecognitionException(nvae_d77s0);
                throw nvae_d77s0;
            }
            } finally { DebugExitDecision(77); }
            // Example: "Least" gives 76 then 101, alternative 2.
            switch (alt77)
            {
                case 1:
                    DebugEnterAlt(1);
                    {
                    DebugLocation(286, 3);
                    	Match("least"); 


                    }
                    break;
                case 2:
                    DebugEnterAlt(2);
                    {
                    DebugLocation(287, 3);
                    	Match("Least"); 


                    }
                    break;
                case 3:
                    DebugEnterAlt(3);
                    {
                    DebugLocation(288, 3);
                    	Match("LEAST"); 


                    }
                    break;

            }
            // Set only after Match returned normally.
            state.type = _type;
            state.channel = _channel;
        }
        finally
        {
            // Exit hooks for rule index 31.
            TraceOut("mLEAST", 31);
            LeaveRule("mLEAST", 31);
            LeaveRule_LEAST();
        }
    }
    // $ANTLR end "LEAST"

    partial void EnterRule_LST();
    /// <summary>
    /// Entry and exit hooks for LST.
    /// </summary>
    partial void LeaveRule_LST();

    // $ANTLR start "LST"
    [GrammarRule("LST")]
    private void mLST()
    {
        // Matches LST as "lst", "Lst" or "LST" with rule index 32. For a capital L, the second
        // letter must be 's' or 'S'.
        EnterRule_LST();
        EnterRule("mLST", 32);
        TraceIn("mLST", 32);
        try
        {
            int _type = LST;
            int _channel = DefaultTokenChannel;
            // The initial alternative is never used.
            int alt78 = 3;
            try { DebugEnterDecision(78, false);
            int LA78_0 = input.LA(1);

            // Lowercase 'l' (108) commits to "lst".
            if ((LA78_0 == 108))
            {
                alt78 = 1;
            }
            else if ((LA78_0 == 76))
            {
                // After 'L' (76), the code checks for 115 ('s') or 83 ('S').
                int LA78_2 = input.LA(2);

                if ((LA78_2 == 115))
                {
                    alt78 = 2;
                }
                else if ((LA78_2 == 83))
                {
                    alt78 = 3;
                }
                else
                {
                    // Example: "LAST" fails here because 65 is neither 115 nor 83.
                    NoViableAltException nvae_d78s2 =
                        new NoViableAltException("", 78, 2, input, 2);

                    DebugRecognitionException(nvae_d78s2);
                    throw nvae_d78s2;
                }
            }
            else
            {
                // Any first character other than 'l' or 'L' fails in state 0.
                NoViableAltException nvae_d78s0 =
                    new NoViableAltException("", 78, 0, input, 1);

                DebugRecognitionException(nvae_d78s0);
                throw nvae_d78s0;
            }
            } finally { DebugExitDecision(78); }
            // Example: "LST" gives 76 then 83, which selects the all-uppercase alternative.
            switch (alt78)
            {
                case 1:
                    DebugEnterAlt(1);
                    {
                    DebugLocation(294, 3);
                    	Match("lst"); 


                    }
                    break;
                case 2:
                    DebugEnterAlt(2);
                    {
                    DebugLocation(295, 3);
                    	Match("Lst"); 


                    }
                    break;
                case 3:
                    DebugEnterAlt(3);
                    {
                    DebugLocation(296, 3);
                    	Match("LST"); 


                    }
                    break;

            }
            // The LST type is published after a three-letter match.
            state.type = _type;
            state.channel = _channel;
        }
        finally
        {
            // Exit hooks for rule index 32.
            TraceOut("mLST", 32);
            LeaveRule("mLST", 32);
            LeaveRule_LST();
        }
    }
    // $ANTLR end "LST"

    partial void EnterRule_MAR();
    /// <summary>
    /// Entry and exit hooks for MAR.
    /// </summary>
    partial void LeaveRule_MAR();

    // $ANTLR start "MAR"
    [GrammarRule("MAR")]
    private void mMAR()
    {
        // Matches MAR with rule index 33. It makes the same 'm'/'M' then 'a'/'A' checks as MARCH
        // and MAY; given "May" it picks "May" as the spelling but fails at 'y' inside
        // Match("Mar").
        EnterRule_MAR();
        EnterRule("mMAR", 33);
        TraceIn("mMAR", 33);
        try
        {
            int _type = MAR;
            int _channel = DefaultTokenChannel;
            // Always overwritten or abandoned by a throw.
            int alt79 = 3;
            try { DebugEnterDecision(79, false);
            int LA79_0 = input.LA(1);

            // 109 is 'm'. A lowercase start selects "mar".
            if ((LA79_0 == 109))
            {
                alt79 = 1;
            }
            else if ((LA79_0 == 77))
            {
                // 77 is 'M'. The second letter, 97 or 65, settles the spelling.
                int LA79_2 = input.LA(2);

                if ((LA79_2 == 97))
                {
                    alt79 = 2;
                }
                else if ((LA79_2 == 65))
                {
                    alt79 = 3;
                }
                else
                {
                    // Example: "Mon" fails here because 111 ('o') is neither 97 nor 65.
                    NoViableAltException nvae_d79s2 =
                        new NoViableAltException("", 79, 2, input, 2);

                    DebugRecognitionException(nvae_d79s2);
                    throw nvae_d79s2;
                }
            }
            else
            {
                // The first letter was not 'm' or 'M'.
                NoViableAltException nvae_d79s0 =
                    new NoViableAltException("", 79, 0, input, 1);

                DebugRecognitionException(nvae_d79s0);
                throw nvae_d79s0;
            }
            } finally { DebugExitDecision(79); }
            // Example: "MAR" gives 77 then 65 and runs alternative 3.
            switch (alt79)
            {
                case 1:
                    DebugEnterAlt(1);
                    {
                    DebugLocation(302, 3);
                    	Match("mar"); 


                    }
                    break;
                case 2:
                    DebugEnterAlt(2);
                    {
                    DebugLocation(303, 3);
                    	Match("Mar"); 


                    }
                    break;
                case 3:
                    DebugEnterAlt(3);
                    {
                    DebugLocation(304, 3);
                    	Match("MAR"); 


                    }
                    break;

            }
            // Stored only after the match succeeded.
            state.type = _type;
            state.channel = _channel;
        }
        finally
        {
            // Exit hooks for rule index 33.
            TraceOut("mMAR", 33);
            LeaveRule("mMAR", 33);
            LeaveRule_MAR();
        }
    }
    // $ANTLR end "MAR"

    partial void EnterRule_MARCH();
    /// <summary>
    /// Entry and exit hooks for MARCH.
    /// </summary>
    partial void LeaveRule_MARCH();

    // $ANTLR start "MARCH"
    [GrammarRule("MARCH")]
    private void mMARCH()
    {
        // Matches MARCH with rule index 34. The lookahead is identical to MAR's, and the trailing
        // "ch" is checked only by Match.
        EnterRule_MARCH();
        EnterRule("mMARCH", 34);
        TraceIn("mMARCH", 34);
        try
        {
            int _type = MARCH;
            int _channel = DefaultTokenChannel;
            // The placeholder alternative is replaced below.
            int alt80 = 3;
            try { DebugEnterDecision(80, false);
            int LA80_0 = input.LA(1);

            // 109 selects "march".
            if ((LA80_0 == 109))
            {
                alt80 = 1;
            }
            else if ((LA80_0 == 77))
            {
                // After 77, the code compares the second letter with 97 ('a') and 65 ('A').
                int LA80_2 = input.LA(2);

                if ((LA80_2 == 97))
                {
                    alt80 = 2;
                }
                else if ((LA80_2 == 65))
                {
                    alt80 = 3;
                }
                else
                {
                    // Uppercase M with an invalid second letter fails in state 2.
                    NoViableAltException nvae_d80s2 =
                        new NoViableAltException("", 80, 2, input, 2);

                    DebugRecognitionException(nvae_d80s2);
                    throw nvae_d80s2;
                }
            }
            else
            {
                // The first character failed the 'm'/'M' test.
                NoViableAltException nvae_d80s0 =
                    new NoViableAltException("", 80, 0, input, 1);

                DebugRecognitionException(nvae_d80s0);
                throw nvae_d80s0;
            }
            } finally { DebugExitDecision(80); }
            // Example: "March" gives 77 then 97, alternative 2, and Match consumes five
            // characters.
            switch (alt80)
            {
                case 1:
                    DebugEnterAlt(1);
                    {
                    DebugLocation(310, 3);
                    	Match("march"); 


                    }
                    break;
                case 2:
                    DebugEnterAlt(2);
                    {
                    DebugLocation(311, 3);
                    	Match("March"); 


                    }
                    break;
                case 3:
                    DebugEnterAlt(3);
                    {
                    DebugLocation(312, 3);
                    	Match("MARCH"); 


                    }
                    break;

            }
            // Assigned after the whole word was consumed.
            state.type = _type;
            state.channel = _channel;
        }
        finally
        {
            // Exit hooks for rule index 34.
            TraceOut("mMARCH", 34);
            LeaveRule("mMARCH", 34);
            LeaveRule_MARCH();
        }
    }
    // $ANTLR end "MARCH"

    partial void EnterRule_MAY();
    /// <summary>
    /// Entry and exit hooks for MAY.
    /// </summary>
    partial void LeaveRule_MAY();

    // $ANTLR start "MAY"
    [GrammarRule("MAY")]
    private void mMAY()
    {
        // Matches MAY with rule index 35. It has the same lookahead as MAR and MARCH, so the third
        // letter 'y' is checked only inside Match.
        EnterRule_MAY();
        EnterRule("mMAY", 35);
        TraceIn("mMAY", 35);
        try
        {
            int _type = MAY;
            int _channel = DefaultTokenChannel;
            // The initial 3 is a placeholder.
            int alt81 = 3;
            try { DebugEnterDecision(81, false);
            int LA81_0 = input.LA(1);

            // Lowercase 'm' selects "may".
            if ((LA81_0 == 109))
            {
                alt81 = 1;
            }
            else if ((LA81_0 == 77))
            {
                // For 'M', the second letter, 97 or 65, decides the spelling.
                int LA81_2 = input.LA(2);

                if ((LA81_2 == 97))
                {
                    alt81 = 2;
                }
                else if ((LA81_2 == 65))
                {
                    alt81 = 3;
                }
                else
                {
                    // Example: "Mid" fails here because 105 ('i') is not 97 or 65.
                    NoViableAltException nvae_d81s2 =
                        new NoViableAltException("", 81, 2, input, 2);

                    DebugRecognitionException(nvae_d81s2);
                    throw nvae_d81s2;
                }
            }
            else
            {
                // The first character was not 'm' or 'M'.
                NoViableAltException nvae_d81s0 =
                    new NoViableAltException("", 81, 0, input, 1);

                DebugRecognitionException(nvae_d81s0);
                throw nvae_d81s0;
            }
            } finally { DebugExitDecision(81); }
            // Example: "MAy" picks alternative 3 and fails at 'y', because only "MAY" is accepted
            // in full uppercase.
            switch (alt81)
            {
                case 1:
                    DebugEnterAlt(1);
                    {
                    DebugLocation(318, 3);
                    	Match("may"); 


                    }
                    break;
                case 2:
                    DebugEnterAlt(2);
                    {
                    DebugLocation(319, 3);
                    	Match("May"); 


                    }
                    break;
                case 3:
                    DebugEnterAlt(3);
                    {
                    DebugLocation(320, 3);
                    	Match("MAY"); 


                    }
                    break;

            }
            // Only set after a complete match.
            state.type = _type;
            state.channel = _channel;
        }
        finally
        {
            // Exit hooks for rule index 35.
            TraceOut("mMAY", 35);
            LeaveRule("mMAY", 35);
            LeaveRule_MAY();
        }
    }
    // $ANTLR end "MAY"

    partial void EnterRule_MID();
    /// <summary>
    /// Entry and exit hooks for MID.
    /// </summary>
    partial void LeaveRule_MID();

    // $ANTLR start "MID"
    [GrammarRule("MID")]
    private void mMID()
    {
        // Matches MID with rule index 36. For a capital M, the second letter must be 'i' (105) or
        // 'I' (73); this is shared with MIDDLE, MIDWINTER, MIL, MILL and the millennium words.
        EnterRule_MID();
        EnterRule("mMID", 36);
        TraceIn("mMID", 36);
        try
        {
            int _type = MID;
            int _channel = DefaultTokenChannel;
            // The placeholder is always replaced.
            int alt82 = 3;
            try { DebugEnterDecision(82, false);
            int LA82_0 = input.LA(1);

            // Lowercase 'm' (109) commits to "mid".
            if ((LA82_0 == 109))
            {
                alt82 = 1;
            }
            else if ((LA82_0 == 77))
            {
                // After 'M' (77), the second letter is compared with 105 and 73.
                int LA82_2 = input.LA(2);

                if ((LA82_2 == 105))
                {
                    alt82 = 2;
                }
                else if ((LA82_2 == 73))
                {
                    alt82 = 3;
                }
                else
                {
                    // Example: "Mar" fails here because 97 is neither 105 nor 73.
                    NoViableAltException nvae_d82s2 =
                        new NoViableAltException("", 82, 2, input, 2);

                    DebugRecognitionException(nvae_d82s2);
                    throw nvae_d82s2;
                }
            }
            else
            {
                // A first letter other than 'm' or 'M' fails in state 0 of decision 82.
                NoViableAltException nvae_d82s0 =
                    new NoViableAltException("", 82, 0, input, 1);

                DebugRecognitionException(nvae_d82s0);
                throw nvae_d82s0;
            }
            } finally { DebugExitDecision(82); }
            // Example: "Middle" passes the lookahead as alternative 2, and Match("Mid") then
            // consumes only "Mid", leaving "dle" in the input.
            switch (alt82)
            {
                case 1:
                    DebugEnterAlt(1);
                    {
                    DebugLocation(326, 3);
                    	Match("mid"); 


                    }
                    break;
                case 2:
                    DebugEnterAlt(2);
                    {
                    DebugLocation(327, 3);
                    	Match("Mid"); 


                    }
                    break;
                case 3:
                    DebugEnterAlt(3);
                    {
                    DebugLocation(328, 3);
                    	Match("MID"); 


                    }
                    break;

            }
            // MID is recorded after a three-letter match.
            state.type = _type;
            state.channel = _channel;
        }
        finally
        {
            // Exit hooks for rule index 36.
            TraceOut("mMID", 36);
            LeaveRule("mMID", 36);
            LeaveRule_MID();
        }
    }
    // $ANTLR end "MID"

    partial void EnterRule_MIDDLE();
    /// <summary>
    /// Entry and exit hooks for MIDDLE.
    /// </summary>
    partial void LeaveRule_MIDDLE();

    // $ANTLR start "MIDDLE"
    [GrammarRule("MIDDLE")]
    private void mMIDDLE()
    {
        // Matches MIDDLE with rule index 37, using the same 'm'/'M' and 'i'/'I' case checks as
        // MID.
        EnterRule_MIDDLE();
        EnterRule("mMIDDLE", 37);
        TraceIn("mMIDDLE", 37);
        try
        {
            int _type = MIDDLE;
            int _channel = DefaultTokenChannel;
            // The initial value 3 is never read.
            int alt83 = 3;
            try { DebugEnterDecision(83, false);
            int LA83_0 = input.LA(1);

            // 109 selects "middle".
            if ((LA83_0 == 109))
            {
                alt83 = 1;
            }
            else if ((LA83_0 == 77))
            {
                // After 77, the code checks for 105 or 73.
                int LA83_2 = input.LA(2);

                if ((LA83_2 == 105))
                {
                    alt83 = 2;
                }
                else if ((LA83_2 == 73))
                {
                    alt83 = 3;
                }
                else
                {
                    NoViableAltException nvae_d83s2 =
                        new NoViableAltException("", 83, 2, input, 2);

                    DebugRecognitionException(nvae_d83s2);
                    throw nvae_d83s2;
                }
            }
            else
            {
                // The first character was not 'm' or 'M'.
                NoViableAltException nvae_d83s0 =
                    new NoViableAltException("", 83, 0, input, 1);

                DebugRecognitionException(nvae_d83s0);
                throw nvae_d83s0;
            }
            } finally { DebugExitDecision(83); }
            // Example: "MIDDLE" gives 77 then 73, alternative 3, and Match consumes six letters.
            switch (alt83)
            {
                case 1:
                    DebugEnterAlt(1);
                    {
                    DebugLocation(334, 3);
                    	Match("middle"); 


                    }
                    break;
                case 2:
                    DebugEnterAlt(2);
                    {
                    DebugLocation(335, 3);
                    	Match("Middle"); 


                    }
                    break;
                case 3:
                    DebugEnterAlt(3);
                    {
                    DebugLocation(336, 3);
                    	Match("MIDDLE"); 


                    }
                    break;

            }
            // Assigned only after Match("middle"), Match("Middle") or Match("MIDDLE") succeeded.
            state.type = _type;
            state.channel = _channel;
        }
        finally
        {
            // Exit hooks for rule index 37.
            TraceOut("mMIDDLE", 37);
            LeaveRule("mMIDDLE", 37);
            LeaveRule_MIDDLE();
        }
    }
    // $ANTLR end "MIDDLE"

    partial void EnterRule_MIDWINTER();
    /// <summary>
    /// Entry and exit hooks for MIDWINTER.
    /// </summary>
    partial void LeaveRule_MIDWINTER();

    // $ANTLR start "MIDWINTER"
    [GrammarRule("MIDWINTER")]
    private void mMIDWINTER()
    {
        // Matches MIDWINTER with rule index 38. After the same two-letter case check as MID, Match
        // must confirm all nine letters.
        EnterRule_MIDWINTER();
        EnterRule("mMIDWINTER", 38);
        TraceIn("mMIDWINTER", 38);
        try
        {
            int _type = MIDWINTER;
            int _channel = DefaultTokenChannel;
            // The placeholder is overwritten or the rule throws.
            int alt84 = 3;
            try { DebugEnterDecision(84, false);
            int LA84_0 = input.LA(1);

            // Lowercase 'm' selects "midwinter".
            if ((LA84_0 == 109))
            {
                alt84 = 1;
            }
            else if ((LA84_0 == 77))
            {
                // For 'M', the second letter, 105 or 73, picks "Midwinter" or "MIDWINTER".
                int LA84_2 = input.LA(2);

                if ((LA84_2 == 105))
                {
                    alt84 = 2;
                }
                else if ((LA84_2 == 73))
                {
                    alt84 = 3;
                }
                else
                {
                    // An invalid second letter after 'M' fails in state 2.
                    NoViableAltException nvae_d84s2 =
                        new NoViableAltException("", 84, 2, input, 2);

                    DebugRecognitionException(nvae_d84s2);
                    throw nvae_d84s2;
                }
            }
            else
            {
                // An invalid first letter fails in state 0.
                NoViableAltException nvae_d84s0 =
                    new NoViableAltException("", 84, 0, input, 1);

                DebugRecognitionException(nvae_d84s0);
                throw nvae_d84s0;
            }
            } finally { DebugExitDecision(84); }
            // Example: "Middle" picks alternative 2, then fails inside Match at the fourth letter,
            // where 'd' is not 'w'.
            switch (alt84)
            {
                case 1:
                    DebugEnterAlt(1);
                    {
                    DebugLocation(342, 3);
                    	Match("midwinter"); 


                    }
                    break;
                case 2:
                    DebugEnterAlt(2);
                    {
                    DebugLocation(343, 3);
                    	Match("Midwinter"); 


                    }
                    break;
                case 3:
                    DebugEnterAlt(3);
                    {
                    DebugLocation(344, 3);
                    	Match("MIDWINTER"); 


                    }
                    break;

            }
            // Set only when all nine characters matched.
            state.type = _type;
            state.channel = _channel;
        }
        finally
        {
            // Exit hooks for rule index 38.
            TraceOut("mMIDWINTER", 38);
            LeaveRule("mMIDWINTER", 38);
            LeaveRule_MIDWINTER();
        }
    }
    // $ANTLR end "MIDWINTER"

    partial void EnterRule_MIL();
    /// <summary>
    /// Entry and exit hooks for MIL.
    /// </summary>
    partial void LeaveRule_MIL();

    // $ANTLR start "MIL"
    [GrammarRule("MIL")]
    private void mMIL()
    {
        // Matches MIL with rule index 39. It shares its checks with MILL and the millennium words,
        // so on "Mill" this rule consumes "Mil" and leaves the second "l".
        EnterRule_MIL();
        EnterRule("mMIL", 39);
        TraceIn("mMIL", 39);
        try
        {
            int _type = MIL;
            int _channel = DefaultTokenChannel;
            // This initial alternative is never kept.
            int alt85 = 3;
            try { DebugEnterDecision(85, false);
            int LA85_0 = input.LA(1);

            // 109 commits to "mil".
            if ((LA85_0 == 109))
            {
                alt85 = 1;
            }
            else if ((LA85_0 == 77))
            {
                // After 77, the code checks the second letter for 105 or 73.
                int LA85_2 = input.LA(2);

                if ((LA85_2 == 105))
                {
                    alt85 = 2;
                }
                else if ((LA85_2 == 73))
                {
                    alt85 = 3;
                }
                else
                {
                    NoViableAltException nvae_d85s2 =
                        new NoViableAltException("", 85, 2, input, 2);

                    DebugRecognitionException(nvae_d85s2);
                    throw nvae_d85s2;
                }
            }
            else
            {
                // The first character failed the 'm'/'M' test.
                NoViableAltException nvae_d85s0 =
                    new NoViableAltException("", 85, 0, input, 1);

                DebugRecognitionException(nvae_d85s0);
                throw nvae_d85s0;
            }
            } finally { DebugExitDecision(85); }
            // Example: "MIL" gives 77 then 73, which selects alternative 3.
            switch (alt85)
            {
                case 1:
                    DebugEnterAlt(1);
                    {
                    DebugLocation(350, 3);
                    	Match("mil"); 


                    }
                    break;
                case 2:
                    DebugEnterAlt(2);
                    {
                    DebugLocation(351, 3);
                    	Match("Mil"); 


                    }
                    break;
                case 3:
                    DebugEnterAlt(3);
                    {
                    DebugLocation(352, 3);
                    	Match("MIL"); 


                    }
                    break;

            }
            // The token type is stored after success.
            state.type = _type;
            state.channel = _channel;
        }
        finally
        {
            // Exit hooks for rule index 39.
            TraceOut("mMIL", 39);
            LeaveRule("mMIL", 39);
            LeaveRule_MIL();
        }
    }
    // $ANTLR end "MIL"

    partial void EnterRule_MILL();
    /// <summary>
    /// Entry and exit hooks for MILL.
    /// </summary>
    partial void LeaveRule_MILL();

    // $ANTLR start "MILL"
    [GrammarRule("MILL")]
    private void mMILL()
    {
        // Matches MILL with rule index 40, using the same two-letter case check as MIL.
        EnterRule_MILL();
        EnterRule("mMILL", 40);
        TraceIn("mMILL", 40);
        try
        {
            int _type = MILL;
            int _channel = DefaultTokenChannel;
            // The placeholder is always replaced.
            int alt86 = 3;
            try { DebugEnterDecision(86, false);
            int LA86_0 = input.LA(1);

            // Lowercase 'm' selects "mill".
            if ((LA86_0 == 109))
            {
                alt86 = 1;
            }
            else if ((LA86_0 == 77))
            {
                // For 'M', the code compares the second letter with 105 and 73.
                int LA86_2 = input.LA(2);

                if ((LA86_2 == 105))
                {
                    alt86 = 2;
                }
                else if ((LA86_2 == 73))
                {
                    alt86 = 3;
                }
                else
                {
                    // An uppercase M with a wrong second letter fails in state 2.
                    NoViableAltException nvae_d86s2 =
                        new NoViableAltException("", 86, 2, input, 2);

                    DebugRecognitionException(nvae_d86s2);
                    throw nvae_d86s2;
                }
            }
            else
            {
                // A wrong first letter fails in state 0.
                NoViableAltException nvae_d86s0 =
                    new NoViableAltException("", 86, 0, input, 1);

                DebugRecognitionException(nvae_d86s0);
                throw nvae_d86s0;
            }
            } finally { DebugExitDecision(86); }
            // Example: "Mil" followed by a space selects alternative 2, and Match("Mill") fails at
            // the space.
            switch (alt86)
            {
                case 1:
                    DebugEnterAlt(1);
                    {
                    DebugLocation(358, 3);
                    	Match("mill"); 


                    }
                    break;
                case 2:
                    DebugEnterAlt(2);
                    {
                    DebugLocation(359, 3);
                    	Match("Mill"); 


                    }
                    break;
                case 3:
                    DebugEnterAlt(3);
                    {
                    DebugLocation(360, 3);
                    	Match("MILL"); 


                    }
                    break;

            }
            // Reached only after four letters matched.
            state.type = _type;
            state.channel = _channel;
        }
        finally
        {
            // Exit hooks for rule index 40.
            TraceOut("mMILL", 40);
            LeaveRule("mMILL", 40);
            LeaveRule_MILL();
        }
    }
    // $ANTLR end "MILL"

    partial void EnterRule_MILLENIA();
    /// <summary>
    /// Entry and exit hooks for MILLENIA.
    /// </summary>
    partial void LeaveRule_MILLENIA();

    // $ANTLR start "MILLENIA"
    [GrammarRule("MILLENIA")]
    private void mMILLENIA()
    {
        // Matches MILLENIA, the spelling with a single 'n', with rule index 41. MILLENNIA below is
        // a separate rule for the double-'n' spelling, and the shared lookahead cannot tell them
        // apart.
        EnterRule_MILLENIA();
        EnterRule("mMILLENIA", 41);
        TraceIn("mMILLENIA", 41);
        try
        {
            int _type = MILLENIA;
            int _channel = DefaultTokenChannel;
            // The initial 3 is replaced or abandoned.
            int alt87 = 3;
            try { DebugEnterDecision(87, false);
            int LA87_0 = input.LA(1);

            // 109 selects "millenia".
            if ((LA87_0 == 109))
            {
                alt87 = 1;
            }
            else if ((LA87_0 == 77))
            {
                // After 77, the second letter is compared with 105 and 73.
                int LA87_2 = input.LA(2);

                if ((LA87_2 == 105))
                {
                    alt87 = 2;
                }
                else if ((LA87_2 == 73))
                {
                    alt87 = 3;
                }
                else
                {
                    NoViableAltException nvae_d87s2 =
                        new NoViableAltException("", 87, 2, input, 2);

                    DebugRecognitionException(nvae_d87s2);
                    throw nvae_d87s2;
                }
            }
            else
            {
                // The first character was not 'm' or 'M'.
                NoViableAltException nvae_d87s0 =
                    new NoViableAltException("", 87, 0, input, 1);

                DebugRecognitionException(nvae_d87s0);
                throw nvae_d87s0;
            }
            } finally { DebugExitDecision(87); }
            // Example: "Millennia" picks alternative 2, then Match("Millenia") fails at the
            // seventh character, where 'n' is not 'i'.
            switch (alt87)
            {
                case 1:
                    DebugEnterAlt(1);
                    {
                    DebugLocation(366, 3);
                    	Match("millenia"); 


                    }
                    break;
                case 2:
                    DebugEnterAlt(2);
                    {
                    DebugLocation(367, 3);
                    	Match("Millenia"); 


                    }
                    break;
                case 3:
                    DebugEnterAlt(3);
                    {
                    DebugLocation(368, 3);
                    	Match("MILLENIA"); 


                    }
                    break;

            }
            // Stored only after all eight letters matched.
            state.type = _type;
            state.channel = _channel;
        }
        finally
        {
            // Exit hooks for rule index 41.
            TraceOut("mMILLENIA", 41);
            LeaveRule("mMILLENIA", 41);
            LeaveRule_MILLENIA();
        }
    }
    // $ANTLR end "MILLENIA"

    partial void EnterRule_MILLENIUM();
    /// <summary>
    /// Entry and exit hooks for MILLENIUM.
    /// </summary>
    partial void LeaveRule_MILLENIUM();

    // $ANTLR start "MILLENIUM"
    [GrammarRule("MILLENIUM")]
    private void mMILLENIUM()
    {
        // Matches MILLENIUM, the single-'n' spelling, with rule index 42. Its checks are the same
        // as those of the other words beginning "Mi".
        EnterRule_MILLENIUM();
        EnterRule("mMILLENIUM", 42);
        TraceIn("mMILLENIUM", 42);
        try
        {
            int _type = MILLENIUM;
            int _channel = DefaultTokenChannel;
            // The placeholder is never used.
            int alt88 = 3;
            try { DebugEnterDecision(88, false);
            int LA88_0 = input.LA(1);

            // Lowercase 'm' selects "millenium".
            if ((LA88_0 == 109))
            {
                alt88 = 1;
            }
            else if ((LA88_0 == 77))
            {
                // For 'M', the second letter, 105 or 73, decides the spelling.
                int LA88_2 = input.LA(2);

                if ((LA88_2 == 105))
                {
                    alt88 = 2;
                }
                else if ((LA88_2 == 73))
                {
                    alt88 = 3;
                }
                else
                {
                    // An invalid second letter fails in state 2 of decision 88.
                    NoViableAltException nvae_d88s2 =
                        new NoViableAltException("", 88, 2, input, 2);

                    DebugRecognitionException(nvae_d88s2);
                    throw nvae_d88s2;
                }
            }
            else
            {
                // An invalid first letter fails in state 0.
                NoViableAltException nvae_d88s0 =
                    new NoViableAltException("", 88, 0, input, 1);

                DebugRecognitionException(nvae_d88s0);
                throw nvae_d88s0;
            }
            } finally { DebugExitDecision(88); }
            // Example: "MILLENIUM" gives 77 then 73, alternative 3, and Match consumes nine
            // letters.
            switch (alt88)
            {
                case 1:
                    DebugEnterAlt(1);
                    {
                    DebugLocation(374, 3);
                    	Match("millenium"); 


                    }
                    break;
                case 2:
                    DebugEnterAlt(2);
                    {
                    DebugLocation(375, 3);
                    	Match("Millenium"); 


                    }
                    break;
                case 3:
                    DebugEnterAlt(3);
                    {
                    DebugLocation(376, 3);
                    	Match("MILLENIUM"); 


                    }
                    break;

            }
            // Assigned after a complete match.
            state.type = _type;
            state.channel = _channel;
        }
        finally
        {
            // Exit hooks for rule index 42.
            TraceOut("mMILLENIUM", 42);
            LeaveRule("mMILLENIUM", 42);
            LeaveRule_MILLENIUM();
        }
    }
    // $ANTLR end "MILLENIUM"

    partial void EnterRule_MILLENNIA();
    /// <summary>
    /// Entry and exit hooks for MILLENNIA.
    /// </summary>
    partial void LeaveRule_MILLENNIA();

    // $ANTLR start "MILLENNIA"
    [GrammarRule("MILLENNIA")]
    private void mMILLENNIA()
    {
        // Matches MILLENNIA, the double-'n' spelling, with rule index 43. The single-'n' form is
        // handled by mMILLENIA, not here.
        EnterRule_MILLENNIA();
        EnterRule("mMILLENNIA", 43);
        TraceIn("mMILLENNIA", 43);
        try
        {
            int _type = MILLENNIA;
            int _channel = DefaultTokenChannel;
            // The initial alternative is never kept.
            int alt89 = 3;
            try { DebugEnterDecision(89, false);
            int LA89_0 = input.LA(1);

            // 109 selects "millennia".
            if ((LA89_0 == 109))
            {
                alt89 = 1;
            }
            else if ((LA89_0 == 77))
            {
                // After 77, the code checks for 105 or 73.
                int LA89_2 = input.LA(2);

                if ((LA89_2 == 105))
                {
                    alt89 = 2;
                }
                else if ((LA89_2 == 73))
                {
                    alt89 = 3;
                }
                else
                {
                    // An uppercase M with a bad second letter fails here.
                    NoViableAltException nvae_d89s2 =
                        new NoViableAltException("", 89, 2, input, 2);

                    DebugRecognitionException(nvae_d89s2);
                    throw nvae_d89s2;
                }
            }
            else
            {
                // A bad first letter fails here without consuming input.
                NoViableAltException nvae_d89s0 =
                    new NoViableAltException("", 89, 0, input, 1);

                DebugRecognitionException(nvae_d89s0);
                throw nvae_d89s0;
            }
            } finally { DebugExitDecision(89); }
            // Example: "Millennia" gives 77 then 105, alternative 2, and Match consumes nine
            // characters.
            switch (alt89)
            {
                case 1:
                    DebugEnterAlt(1);
                    {
                    DebugLocation(382, 3);
                    	Match("millennia"); 


                    }
                    break;
                case 2:
                    DebugEnterAlt(2);
                    {
                    DebugLocation(383, 3);
                    	Match("Millennia"); 


                    }
                    break;
                case 3:
                    DebugEnterAlt(3);
                    {
                    DebugLocation(384, 3);
                    	Match("MILLENNIA"); 


                    }
                    break;

            }
            // Set only after the nine-letter match.
            state.type = _type;
            state.channel = _channel;
        }
        finally
        {
            // Exit hooks for rule index 43.
            TraceOut("mMILLENNIA", 43);
            LeaveRule("mMILLENNIA", 43);
            LeaveRule_MILLENNIA();
        }
    }
    // $ANTLR end "MILLENNIA"

    partial void EnterRule_MILLENNIUM();
    /// <summary>
    /// Entry and exit hooks for MILLENNIUM.
    /// </summary>
    partial void LeaveRule_MILLENNIUM();

    // $ANTLR start "MILLENNIUM"
    [GrammarRule("MILLENNIUM")]
    private void mMILLENNIUM()
    {
        // Matches MILLENNIUM, the double-'n' spelling, with rule index 44. It is the longest
        // literal among the "Mi" words, at ten letters.
        EnterRule_MILLENNIUM();
        EnterRule("mMILLENNIUM", 44);
        TraceIn("mMILLENNIUM", 44);
        try
        {
            int _type = MILLENNIUM;
            int _channel = DefaultTokenChannel;
            // The placeholder is overwritten or the rule throws.
            int alt90 = 3;
            try { DebugEnterDecision(90, false);
            int LA90_0 = input.LA(1);

            // Lowercase 'm' selects "millennium".
            if ((LA90_0 == 109))
            {
                alt90 = 1;
            }
            else if ((LA90_0 == 77))
            {
                // For 'M', the second letter, 105 or 73, decides the spelling.
                int LA90_2 = input.LA(2);

                if ((LA90_2 == 105))
                {
                    alt90 = 2;
                }
                else if ((LA90_2 == 73))
                {
                    alt90 = 3;
                }
                else
                {
                    // An invalid second letter after 'M' fails in state 2.
                    NoViableAltException nvae_d90s2 =
                        new NoViableAltException("", 90, 2, input, 2);

                    DebugRecognitionException(nvae_d90s2);
                    throw nvae_d90s2;
                }
            }
            else
            {
                // An invalid first letter fails in state 0.
                NoViableAltException nvae_d90s0 =
                    new NoViableAltException("", 90, 0, input, 1);

                DebugRecognitionException(nvae_d90s0);
                throw nvae_d90s0;
            }
            } finally { DebugExitDecision(90); }
            // Example: "MILLENNIA" selects alternative 3, and Match("MILLENNIUM") fails at the
            // ninth letter, where 'A' is not 'U'.
            switch (alt90)
            {
                case 1:
                    DebugEnterAlt(1);
                    {
                    DebugLocation(390, 3);
                    	Match("millennium"); 


                    }
                    break;
                case 2:
                    DebugEnterAlt(2);
                    {
                    DebugLocation(391, 3);
                    	Match("Millennium"); 


                    }
                    break;
                case 3:
                    DebugEnterAlt(3);
                    {
                    DebugLocation(392, 3);
                    	Match("MILLENNIUM"); 


                    }
                    break;

            }
            // Stored after all ten letters matched.
            state.type = _type;
            state.channel = _channel;
        }
        finally
        {
            // Exit hooks for rule index 44.
            TraceOut("mMILLENNIUM", 44);
            LeaveRule("mMILLENNIUM", 44);
            LeaveRule_MILLENNIUM();
        }
    }
    // $ANTLR end "MILLENNIUM"

    partial void EnterRule_ML();
    /// <summary>
    /// Entry and exit hooks for ML.
    /// </summary>
    partial void LeaveRule_ML();

    // $ANTLR start "ML"
    [GrammarRule("ML")]
    private void mML()
    {
        // Matches ML as "ml", "Ml" or "ML" with rule index 45. Here the second-letter check after
        // a capital M is on 'l' (108) or 'L' (76), not on 'i'.
        EnterRule_ML();
        EnterRule("mML", 45);
        TraceIn("mML", 45);
        try
        {
            int _type = ML;
            int _channel = DefaultTokenChannel;
            // The initial 3 is never used.
            int alt91 = 3;
            try { DebugEnterDecision(91, false);
            int LA91_0 = input.LA(1);

            // Lowercase 'm' (109) selects "ml".
            if ((LA91_0 == 109))
            {
                alt91 = 1;
            }
            else if ((LA91_0 == 77))
            {
                // After 'M' (77), the code compares the second letter with 108 and 76.
                int LA91_2 = input.LA(2);

                if ((LA91_2 == 108))
                {
                    alt91 = 2;
                }
                else if ((LA91_2 == 76))
                {
                    alt91 = 3;
                }
                else
                {
                    // Example: "Mil" fails here because 105 is neither 108 nor 76.
                    NoViableAltException nvae_d91s2 =
                        new NoViableAltException("", 91, 2, input, 2);

                    DebugRecognitionException(nvae_d91s2);
                    throw nvae_d91s2;
                }
            }
            else
            {
                // The first character was not 'm' or 'M'.
                NoViableAltException nvae_d91s0 =
                    new NoViableAltException("", 91, 0, input, 1);

                DebugRecognitionException(nvae_d91s0);
                throw nvae_d91s0;
            }
            } finally { DebugExitDecision(91); }
            // Example: "Ml" gives 77 then 108, alternative 2, and Match consumes two characters.
            switch (alt91)
            {
                case 1:
                    DebugEnterAlt(1);
                    {
                    DebugLocation(398, 3);
                    	Match("ml"); 


                    }
                    break;
                case 2:
                    DebugEnterAlt(2);
                    {
                    DebugLocation(399, 3);
                    	Match("Ml"); 


                    }
                    break;
                case 3:
                    DebugEnterAlt(3);
                    {
                    DebugLocation(400, 3);
                    	Match("ML"); 


                    }
                    break;

            }
            // Assigned after the two-letter match.
            state.type = _type;
            state.channel = _channel;
        }
        finally
        {
            // Exit hooks for rule index 45.
            TraceOut("mML", 45);
            LeaveRule("mML", 45);
            LeaveRule_ML();
        }
    }
    // $ANTLR end "ML"

    partial void EnterRule_MON();
    /// <summary>
    /// Entry and exit hooks for MON.
    /// </summary>
    partial void LeaveRule_MON();

    // $ANTLR start "MON"
    [GrammarRule("MON")]
    private void mMON()
    {
        // Matches MON with rule index 46. After a capital M, the second letter must be 'o' (111)
        // or 'O' (79); MONDAY uses the same checks, so on "Monday" this rule consumes "Mon" and
        // leaves "day".
        EnterRule_MON();
        EnterRule("mMON", 46);
        TraceIn("mMON", 46);
        try
        {
            int _type = MON;
            int _channel = DefaultTokenChannel;
            // The placeholder is always replaced.
            int alt92 = 3;
            try { DebugEnterDecision(92, false);
            int LA92_0 = input.LA(1);

            // 109 selects "mon".
            if ((LA92_0 == 109))
            {
                alt92 = 1;
            }
            else if ((LA92_0 == 77))
            {
                // After 77, the second letter is compared with 111 and 79.
                int LA92_2 = input.LA(2);

                if ((LA92_2 == 111))
                {
                    alt92 = 2;
                }
                else if ((LA92_2 == 79))
                {
                    alt92 = 3;
                }
                else
                {
                    // Example: "May" fails here because 97 is neither 111 nor 79.
                    NoViableAltException nvae_d92s2 =
                        new NoViableAltException("", 92, 2, input, 2);

                    DebugRecognitionException(nvae_d92s2);
                    throw nvae_d92s2;
                }
            }
            else
            {
                // The first letter was neither 'm' nor 'M'.
                NoViableAltException nvae_d92s0 =
                    new NoViableAltException("", 92, 0, input, 1);

                DebugRecognitionException(nvae_d92s0);
                throw nvae_d92s0;
            }
            } finally { DebugExitDecision(92); }
            // Example: "MON" gives 77 then 79, which selects alternative 3.
            switch (alt92)
            {
                case 1:
                    DebugEnterAlt(1);
                    {
                    DebugLocation(406, 3);
                    	Match("mon"); 


                    }
                    break;
                case 2:
                    DebugEnterAlt(2);
                    {
                    DebugLocation(407, 3);
                    	Match("Mon"); 


                    }
                    break;
                case 3:
                    DebugEnterAlt(3);
                    {
                    DebugLocation(408, 3);
                    	Match("MON"); 


                    }
                    break;

            }
            // Stored only after a successful match.
            state.type = _type;
            state.channel = _channel;
        }
        finally
        {
            // Exit hooks for rule index 46.
            TraceOut("mMON", 46);
            LeaveRule("mMON", 46);
            LeaveRule_MON();
        }
    }
    // $ANTLR end "MON"

    partial void EnterRule_MONDAY();
    /// <summary>
    /// Entry and exit hooks for MONDAY.
    /// </summary>
    partial void LeaveRule_MONDAY();

    // $ANTLR start "MONDAY"
    [GrammarRule("MONDAY")]
    private void mMONDAY()
    {
        // Matches MONDAY with rule index 47, using the same 'm'/'M' and 'o'/'O' checks as MON; the
        // trailing "day" is enforced only by Match.
        EnterRule_MONDAY();
        EnterRule("mMONDAY", 47);
        TraceIn("mMONDAY", 47);
        try
        {
            int _type = MONDAY;
            int _channel = DefaultTokenChannel;
            // The initial alternative is never kept.
            int alt93 = 3;
            try { DebugEnterDecision(93, false);
            int LA93_0 = input.LA(1);

            // Lowercase 'm' commits to "monday".
            if ((LA93_0 == 109))
            {
                alt93 = 1;
            }
            else if ((LA93_0 == 77))
            {
                // For 'M', the second letter, 111 or 79, picks "Monday" or "MONDAY".
                int LA93_2 = input.LA(2);

                if ((LA93_2 == 111))
                {
                    alt93 = 2;
                }
                else if ((LA93_2 == 79))
                {
                    alt93 = 3;
                }
                else
                {
                    // An uppercase M followed by a letter other than o or O fails in state 2 of
                    // decision 93.
                    NoViableAltException nvae_d93s2 =
                        new NoViableAltException("", 93, 2, input, 2);

                    DebugRecognitionException(nvae_d93s2);
                    throw nvae_d93s2;
                }
            }
            else
            {
                // Any other first character fails in state 0, with nothing consumed.
                NoViableAltException nvae_d93s0 =
                    new NoViableAltException("", 93, 0, input, 1);

                DebugRecognitionException(nvae_d93s0);
                throw nvae_d93s0;
            }
            } finally { DebugExitDecision(93); }
            // Example: "Monday" gives 77 then 111, alternative 2, and Match consumes six
            // characters. "MONday" picks alternative 3 and fails at the fourth letter.
            switch (alt93)
            {
                case 1:
                    DebugEnterAlt(1);
                    {
                    DebugLocation(414, 3);
                    	Match("monday"); 


                    }
                    break;
                case 2:
                    DebugEnterAlt(2);
                    {
                    DebugLocation(415, 3);
                    	Match("Monday"); 


                    }
                    break;
                case 3:
                    DebugEnterAlt(3);
                    {
                    DebugLocation(416, 3);
                    	Match("MONDAY"); 


                    }
                    break;

            }
            // The MONDAY type and default channel are published only after the full word matched.
            state.type = _type;
            state.channel = _channel;
        }
        finally
        {
            // Exit hooks for rule index 47, run on success and on failure alike.
            TraceOut("mMONDAY", 47);
            LeaveRule("mMONDAY", 47);
            LeaveRule_MONDAY();
        }
    }
    // $ANTLR end "MONDAY"
}
}
