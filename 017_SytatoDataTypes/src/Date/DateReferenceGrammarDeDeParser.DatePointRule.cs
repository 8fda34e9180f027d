/*
 * Parses the date_point rule: it decides by token lookahead whether an optional modifier prefix
 * comes first, parses that prefix if so, then parses a basic date point and merges the two into
 * one result. A recognition error is reported and recovered from, and the method then returns the
 * default result.
 */
using Antlr.Runtime;

using Sytato.DataTypes.Core;

namespace Sytato.DataTypes.Date {
    internal partial class DateReferenceGrammarDeDeParser : DateReferenceGrammarParserBase {
        [GrammarRule("date_point")]
        private DatePeriodPointParseResult date_point() {
            // Stays at its default value if an error is caught before the final assignment.
            DatePeriodPointParseResult result = default(DatePeriodPointParseResult);

            // None is what reaches ConvertToModifier when no prefix is parsed.
            DateReferenceModifier modifier_prefix1 = DateReferenceModifier.None;
            try {
                // 2 means go straight to the basic date point, and 1 means parse a prefix first.
                int alt2 = 2;
                try {
                    int LA2_0 = input.LA(1);
                    switch (LA2_0) {
                        // Any of these first tokens alone is enough to choose the prefix path.
                        case 4: case 5: case 8: case 14: case 16: case 22: case 33: case 61: case 78: case 121: {
                                alt2 = 1;
                            } break;
                        // These first tokens need a deeper look before the prefix path is chosen.
                        case 34: case 56: case 57: {
                                int LA2_2 = input.LA(2);
                                int lookahead = 0;

                                // Sets lookahead to the position just after a token 121: if LA(2)
                                // is 121, check LA(3); if LA(2) is in the second list and LA(3) is
                                // 121, check LA(4); in any other case it stays 0 and no prefix is
                                // parsed.
                                switch (LA2_2) {
                                    case 121: {
                                            lookahead = 3;
                                        } break;
                                    case 63: case 69: case 72: case 73: case 123: case 124: case 125: case 126: case 127: case 128: case 129: case 130: {
                                            if (input.LA(3) == 121)
                                                lookahead = 4;
                                        } break;
                                }

                                if (lookahead != 0) {
                                    int LA2_3 = input.LA(lookahead);

                                    switch (LA2_3) {
                                        case 9: case 10: case 11: case 12: case 27: case 29: case 34:
                                        case 36: case 37: case 38: case 39: case 40: case 51: case 52:
                                        case 54: case 55: case 56: case 57: case 71: case 75: case 76: case 77:
                                        case 80: case 81: case 84: case 85: case 87: case 88: case 89: case 91:
                                        case 96: case 97: case 98: case 99: case 103: case 104: case 105: case 106:
                                        case 108: case 109: case 110: case 112: case 113: case 114: case 117: case 118:
                                        case 120: case 122: {
                                                alt2 = 1;
                                            } break;
                                        // These tokens select the prefix only when they are
                                        // followed by 121 and then by one of the listed tokens.
                                        case 25: case 30: case 31: case 107: {
                                                if (input.LA(lookahead + 1) == 121) {
                                                    switch (input.LA(lookahead + 2)) {
                                                        case 34: case 36: case 56: case 57: case 71: case 75: case 89: case 91:
                                                        case 103: case 104: case 108: case 114: case 120: case 122: {
                                                                alt2 = 1;
                                                            } break;
                                                    }
                                                }
                                            } break;
                                    }
                                }
                            } break;
                    }
                } finally {
                }

                if (alt2 == 1) {
                    // Every PushFollow here is matched by a PopFollow, so the follow-set stack
                    // that recovery relies on stays balanced.
                    PushFollow(DateReferenceGrammarDeDeParser.Follow._modifier_prefix_in_date_point182);
                    modifier_prefix1 = modifier_prefix();

                    PopFollow();
                }
                PushFollow(DateReferenceGrammarDeDeParser.Follow._basic_date_point_in_date_point189);
                DatePeriodPointParseResult basic_date_point2 = this.basic_date_point();

                PopFollow();
                // Applies the parsed modifier, or None, to the basic date point.
                result = DateReferenceParserUtility.ConvertToModifier(basic_date_point2, modifier_prefix1);
            } catch (RecognitionException re) {
                ReportError(re);
                Recover(input, re);
            } finally {
            }
            return result;
        }
    }
}
