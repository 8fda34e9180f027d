namespace Sytato.DataTypes.Date
{

using System;

[System.CodeDom.Compiler.GeneratedCode("ANTLR", "3.5.0.2")]
[CLSCompliant(false)]
internal partial class DateReferenceGrammarDeDeParser : DateReferenceGrammarParserBase
{
    internal static readonly string[] tokenNames = new string[] {
        "<invalid>", "<EOR>", "<DOWN>", "<UP>", "ABOUT", "AFTER", "AND", "APOSTROPHE", "APPROXIMATELY", "APR", "APRIL", "AUG", "AUGUST", "BCE", "BEGINNING", "BETWEEN", "CA", "CARDINAL_NUMBER", "CARDINAL_SPAN", "CATCH_ALL", "CE", "CHRIST", "CIRCA", "COLON", "COMMA", "DAS", "DASH", "DEC", "DECADE", "DECEMBER", "DER", "DES", "DIGIT", "EARLY", "END", "EXPANDED_NUMBER", "FALL", "FEB", "FEBRUARY", "FRI", "FRIDAY", "FROM", "GERMAN_SPECIFIC_UNICODE_LETTERS", "HALF", "HALFYEAR", "HOUR", "JAHRH", "JAHRHUNDERT", "JAHRHUNDERTE", "JAHRHUNDERTEN", "JAHRHUNDERTS", "JAN", "JANUARY", "JH", "JULY", "JUNE", "LAST", "LATE", "LEFT_PAREN", "LETTER_A", "LETTER_B", "LETTER_C", "LETTER_D", "LETTER_E", "LETTER_F", "LETTER_I", "LETTER_K", "LETTER_L", "LETTER_M", "LETTER_N", "LETTER_P", "LETTER_Q", "LETTER_R", "LETTER_S", "LETTER_V", "LONG_NUMBER", "MARCH", "MAY", "MIDDLE", "MILLENNIUM", "MON", "MONDAY", "NON_DATE_WORDS_AFTER_NUMBER_WITHOUT_WHITESPACE", "NON_DATE_WORDS_AFTER_NUMBER_WITH_WHITESPACE", "NOV", "NOVEMBER", "NUMBER_UNIT_WORD", "OCT", "OCTOBER", "ONE_DIGIT_NUMBER", "OR", "ORDINAL_NUMBER", "PERIOD", "PLURAL_NUMBER", "QUARTER", "RIGHT_PAREN", "SAT", "SATURDAY", "SEPT", "SEPTEMBER", "SLASH", "SOUTHERNHEMISPHERE", "SPECIFIC_YEAR", "SPRING", "SUMMER", "SUN", "SUNDAY", "THE", "THREE_DIGIT_NUMBER", "THU", "THURSDAY", "TO", "TUE", "TUESDAY", "TWO_DIGIT_NUMBER", "UNKNOWN_WORD", "UP_TO", "WED", "WEDNESDAY", "WHITESPACE", "WINTER", "WS", "YEARS", "'E'", "'EN'", "'ER'", "'ES'", "'Er'", "'en'", "'er'", "'es'"
    };

    protected sealed class date_scope
    {
        public date_scope(DateReferenceGrammarDeDeParser grammar)
        {
            {}
        }
    public int? score;
    public bool isYearQualified;
    public bool failDetect;
    public DateReference context;
    }

    private partial class DFA1 : Antlr.Runtime.DFA
    {
        private static readonly string[] DFA1_transitionS;
        private static readonly short[] DFA1_eot;
        private static readonly short[] DFA1_eof;
        private static readonly char[] DFA1_min;
        private static readonly char[] DFA1_max;
        private static readonly short[] DFA1_accept;
        private static readonly short[] DFA1_special;
        private static readonly short[][] DFA1_transition;
    }
}

}
