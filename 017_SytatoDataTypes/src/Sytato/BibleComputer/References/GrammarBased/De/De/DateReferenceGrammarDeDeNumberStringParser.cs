using System;
using System.CodeDom.Compiler;
using Antlr.Runtime;

namespace Sytato.BibleComputer.References.GrammarBased.De.De
{
    [GeneratedCode("ANTLR", "3.5.0.2")]
    [CLSCompliant(false)]
    internal class DateReferenceGrammarDeDeNumberStringParser : global::Antlr.Runtime.Parser
    {
        internal static readonly string[] tokenNames = new string[] {
            "<invalid>",
            "<EOR>",
            "<DOWN>",
            "<UP>",
            "AND",
            "CATCH_ALL",
            "EIGHT",
            "EIGHTEEN",
            "EIGHTEENTH",
            "EIGHTEENTH_N",
            "EIGHTEENTH_S",
            "EIGHTEEN_THOUSAND",
            "EIGHTH",
            "EIGHTH_N",
            "EIGHTH_S",
            "EIGHTIETH",
            "EIGHTIETH_N",
            "EIGHTIETH_S",
            "EIGHTY",
            "EIGHT_HUNDRED",
            "EIGHT_THOUSAND",
            "EIGHT_THOUSANDS",
            "ELEVEN",
            "ELEVENTH",
            "FIFTEEN",
            "FIFTEENTH",
            "FIFTEENTH_N",
            "FIFTEENTH_S",
            "FIFTEEN_THOUSAND",
            "FIFTH",
            "FIFTH_N",
            "FIFTH_S",
            "FIFTIETH",
            "FIFTIETH_N",
            "FIFTIETH_S",
            "FIFTY",
            "FIRST",
            "FIRST_N",
            "FIRST_S",
            "FIVE",
            "FIVE_HUNDRED",
            "FIVE_THOUSAND",
            "FIVE_THOUSANDS",
            "FORTY",
            "FOUR",
            "FOURTEEN",
            "FOURTEENTH",
            "FOURTEENTH_N",
            "FOURTEENTH_S",
            "FOURTEEN_THOUSAND",
            "FOURTH",
            "FOURTH_N",
            "FOURTH_S",
            "FOURTIETH",
            "FOURTIETH_N",
            "FOURTIETH_S",
            "FOUR_HUNDRED",
            "FOUR_THOUSAND",
            "FOUR_THOUSANDS",
            "HUNDRED",
            "LETTER_E",
            "LETTER_N",
            "LETTER_S",
            "NINE",
            "NINETEEN",
            "NINETEENTH",
            "NINETEENTH_N",
            "NINETEENTH_S",
            "NINETEEN_THOUSAND",
            "NINETIETH",
            "NINETIETH_N",
            "NINETIETH_S",
            "NINETY",
            "NINE_HUNDRED",
            "NINE_THOUSAND",
            "NINE_THOUSANDS",
            "NINTH",
            "NINTH_N",
            "NINTH_S",
            "ONE",
            "ONE_HUNDRED",
            "ONE_THOUSAND",
            "ONE_THOUSANDS",
            "SECOND",
            "SECOND_N",
            "SECOND_S",
            "SEVEN",
            "SEVENTEEN",
            "SEVENTEENTH",
            "SEVENTEENTH_N",
            "SEVENTEENTH_S",
            "SEVENTEEN_THOUSAND",
            "SEVENTH",
            "SEVENTH_N",
            "SEVENTH_S",
            "SEVENTIETH",
            "SEVENTIETH_N",
            "SEVENTIETH_S",
            "SEVENTY",
            "SEVEN_HUNDRED",
            "SEVEN_THOUSAND",
            "SEVEN_THOUSANDS",
            "SIX",
            "SIXTEEN",
            "SIXTEENTH",
            "SIXTEENTH_N",
            "SIXTEENTH_S",
            "SIXTEEN_THOUSAND",
            "SIXTH",
            "SIXTH_N",
            "SIXTH_S",
            "SIXTIETH",
            "SIXTIETH_N",
            "SIXTIETH_S",
            "SIXTY",
            "SIX_HUNDRED",
            "SIX_THOUSAND",
            "SIX_THOUSANDS",
            "TEN",
            "TENHUNDRED",
            "TENTH",
            "THIRD",
            "THIRD_N",
            "THIRD_S",
            "THIRTEEN",
            "THIRTEENTH",
            "THIRTEENTH_N",
            "THIRTEENTH_S",
            "THIRTEEN_THOUSAND",
            "THIRTIETH",
            "THIRTIETH_N",
            "THIRTIETH_S",
            "THIRTY",
            "THOUSAND",
            "THOUSANDS",
            "THREE",
            "THREE_HUNDRED",
            "THREE_THOUSAND",
            "THREE_THOUSANDS",
            "TWELFTH",
            "TWELVE",
            "TWENTIETH",
            "TWENTIETH_N",
            "TWENTIETH_S",
            "TWENTY",
            "TWO",
            "TWO_HUNDRED",
            "TWO_THOUSAND",
            "TWO_THOUSANDS",
            "'EN'",
            "'en'"
        };

        #region Tokens

        public const int EOF=-1;
        public const int AND=4;
        public const int CATCH_ALL=5;
        public const int EIGHT=6;
        public const int EIGHTEEN=7;
        public const int EIGHTEENTH=8;
        public const int EIGHTEENTH_N=9;
        public const int EIGHTEENTH_S=10;
        public const int EIGHTEEN_THOUSAND=11;
        public const int EIGHTH=12;
        public const int EIGHTH_N=13;
        public const int EIGHTH_S=14;
        public const int EIGHTIETH=15;
        public const int EIGHTIETH_N=16;
        public const int EIGHTIETH_S=17;
        public const int EIGHTY=18;
        public const int EIGHT_HUNDRED=19;
        public const int EIGHT_THOUSAND=20;
        public const int EIGHT_THOUSANDS=21;
        public const int ELEVEN=22;
        public const int ELEVENTH=23;
        public const int FIFTEEN=24;
        public const int FIFTEENTH=25;
        public const int FIFTEENTH_N=26;
        public const int FIFTEENTH_S=27;
        public const int FIFTEEN_THOUSAND=28;
        public const int FIFTH=29;
        public const int FIFTH_N=30;
        public const int FIFTH_S=31;
        public const int FIFTIETH=32;
        public const int FIFTIETH_N=33;
        public const int FIFTIETH_S=34;
        public const int FIFTY=35;
        public const int FIRST=36;
        public const int FIRST_N=37;
        public const int FIRST_S=38;
        public const int FIVE=39;
        public const int FIVE_HUNDRED=40;
        public const int FIVE_THOUSAND=41;
        public const int FIVE_THOUSANDS=42;
        public const int FORTY=43;
        public const int FOUR=44;
        public const int FOURTEEN=45;
        public const int FOURTEENTH=46;
        public const int FOURTEENTH_N=47;
        public const int FOURTEENTH_S=48;
        public const int FOURTEEN_THOUSAND=49;
        public const int FOURTH=50;
        public const int FOURTH_N=51;
        public const int FOURTH_S=52;
        public const int FOURTIETH=53;
        public const int FOURTIETH_N=54;
        public const int FOURTIETH_S=55;
        public const int FOUR_HUNDRED=56;
        public const int FOUR_THOUSAND=57;
        public const int FOUR_THOUSANDS=58;
        public const int HUNDRED=59;
        public const int LETTER_E=60;
        public const int LETTER_N=61;
        public const int LETTER_S=62;
        public const int NINE=63;
        public const int NINETEEN=64;
        public const int NINETEENTH=65;
        public const int NINETEENTH_N=66;
        public const int NINETEENTH_S=67;
        public const int NINETEEN_THOUSAND=68;
        public const int NINETIETH=69;
        public const int NINETIETH_N=70;
        public const int NINETIETH_S=71;
        public const int NINETY=72;
        public const int NINE_HUNDRED=73;
        public const int NINE_THOUSAND=74;
        public const int NINE_THOUSANDS=75;
        public const int NINTH=76;
        public const int NINTH_N=77;
        public const int NINTH_S=78;
        public const int ONE=79;
        public const int ONE_HUNDRED=80;
        public const int ONE_THOUSAND=81;
        public const int ONE_THOUSANDS=82;
        public const int SECOND=83;
        public const int SECOND_N=84;
        public const int SECOND_S=85;
        public const int SEVEN=86;
        public const int SEVENTEEN=87;
        public const int SEVENTEENTH=88;
        public const int SEVENTEENTH_N=89;
        public const int SEVENTEENTH_S=90;
        public const int SEVENTEEN_THOUSAND=91;
        public const int SEVENTH=92;
        public const int SEVENTH_N=93;
        public const int SEVENTH_S=94;
        public const int SEVENTIETH=95;
        public const int SEVENTIETH_N=96;
        public const int SEVENTIETH_S=97;
        public const int SEVENTY=98;
        public const int SEVEN_HUNDRED=99;
        public const int SEVEN_THOUSAND=100;
        public const int SEVEN_THOUSANDS=101;
        public const int SIX=102;
        public const int SIXTEEN=103;
        public const int SIXTEENTH=104;
        public const int SIXTEENTH_N=105;
        public const int SIXTEENTH_S=106;
        public const int SIXTEEN_THOUSAND=107;
        public const int SIXTH=108;
        public const int SIXTH_N=109;
        public const int SIXTH_S=110;
        public const int SIXTIETH=111;
        public const int SIXTIETH_N=112;
        public const int SIXTIETH_S=113;
        public const int SIXTY=114;
        public const int SIX_HUNDRED=115;
        public const int SIX_THOUSAND=116;
        public const int SIX_THOUSANDS=117;
        public const int TEN=118;
        public const int TENHUNDRED=119;
        public const int TENTH=120;
        public const int THIRD=121;
        public const int THIRD_N=122;
        public const int THIRD_S=123;
        public const int THIRTEEN=124;
        public const int THIRTEENTH=125;
        public const int THIRTEENTH_N=126;
        public const int THIRTEENTH_S=127;
        public const int THIRTEEN_THOUSAND=128;
        public const int THIRTIETH=129;
        public const int THIRTIETH_N=130;
        public const int THIRTIETH_S=131;
        public const int THIRTY=132;
        public const int THOUSAND=133;
        public const int THOUSANDS=134;
        public const int THREE=135;
        public const int THREE_HUNDRED=136;
        public const int THREE_THOUSAND=137;
        public const int THREE_THOUSANDS=138;
        public const int TWELFTH=139;
        public const int TWELVE=140;
        public const int TWENTIETH=141;
        public const int TWENTIETH_N=142;
        public const int TWENTIETH_S=143;
        public const int TWENTY=144;
        public const int TWO=145;
        public const int TWO_HUNDRED=146;
        public const int TWO_THOUSAND=147;
        public const int TWO_THOUSANDS=148;
        public const int T__149=149;
        public const int T__150=150;

        #endregion Tokens

        #region Constructors

        public DateReferenceGrammarDeDeNumberStringParser(global::Antlr.Runtime.ITokenStream input)
            : this(input, new global::Antlr.Runtime.RecognizerSharedState()) {
        }

        public DateReferenceGrammarDeDeNumberStringParser(global::Antlr.Runtime.ITokenStream input, global::Antlr.Runtime.RecognizerSharedState state)
            : base(input, state) {
        }

        #endregion Constructors

        #region Properties

        public override string[] TokenNames {
            get {
                return tokenNames;
            }
        }

        #endregion Properties

        #region Entry Methods

        public int Parse() {
            return parse();
        }

        #endregion Entry Methods

        #region Rule Methods

        #region Rule "parse"

        [GrammarRule("parse")]
        private int parse() {
            int number = default(int);

            try {
                // Alternative Prediction.
                int alt5 = 5;

                try {
                    switch (input.LA(1)) {
                        case EIGHTEEN_THOUSAND:
                        case EIGHT_THOUSAND:
                        case FIFTEEN_THOUSAND:
                        case FIVE_THOUSAND:
                        case FOURTEEN_THOUSAND:
                        case FOUR_THOUSAND:
                        case NINETEEN_THOUSAND:
                        case NINE_THOUSAND:
                        case ONE_THOUSAND:
                        case SEVENTEEN_THOUSAND:
                        case SEVEN_THOUSAND:
                        case SIXTEEN_THOUSAND:
                        case SIX_THOUSAND:
                        case THIRTEEN_THOUSAND:
                        case THOUSAND:
                        case THREE_THOUSAND:
                        case TWO_THOUSAND: {
                            alt5 = 1;
                        }
                        break;
                        case ONE: {
                            alt5 = PredictAfterDigit(2, 15);
                        }
                        break;
                        case THREE: {
                            alt5 = PredictAfterDigit(3, 17);
                        }
                        break;
                        case TWO: {
                            alt5 = PredictAfterDigit(4, 18);
                        }
                        break;
                        case FOUR: {
                            alt5 = PredictAfterDigit(5, 19);
                        }
                        break;
                        case FIVE: {
                            alt5 = PredictAfterDigit(6, 20);
                        }
                        break;
                        case SIX: {
                            alt5 = PredictAfterDigit(7, 21);
                        }
                        break;
                        case SEVEN: {
                            alt5 = PredictAfterDigit(8, 22);
                        }
                        break;
                        case EIGHT: {
                            alt5 = PredictAfterDigit(9, 23);
                        }
                        break;
                        case NINE: {
                            alt5 = PredictAfterDigit(10, 24);
                        }
                        break;
                        case EIGHT_THOUSANDS:
                        case FIVE_THOUSANDS:
                        case FOUR_THOUSANDS:
                        case NINE_THOUSANDS:
                        case ONE_THOUSANDS:
                        case SEVEN_THOUSANDS:
                        case SIX_THOUSANDS:
                        case THREE_THOUSANDS:
                        case TWO_THOUSANDS: {
                            alt5 = 2;
                        }
                        break;
                        case EIGHT_HUNDRED:
                        case FIVE_HUNDRED:
                        case FOUR_HUNDRED:
                        case HUNDRED:
                        case NINE_HUNDRED:
                        case ONE_HUNDRED:
                        case SEVEN_HUNDRED:
                        case SIX_HUNDRED:
                        case THREE_HUNDRED:
                        case TWO_HUNDRED: {
                            alt5 = 3;
                        }
                        break;
                        case EIGHTEEN:
                        case EIGHTY:
                        case ELEVEN:
                        case FIFTEEN:
                        case FIFTY:
                        case FORTY:
                        case FOURTEEN:
                        case NINETEEN:
                        case NINETY:
                        case SEVENTEEN:
                        case SEVENTY:
                        case SIXTEEN:
                        case SIXTY:
                        case TEN:
                        case THIRTEEN:
                        case THIRTY:
                        case TWELVE:
                        case TWENTY: {
                            alt5 = 4;
                        }
                        break;
                        case EIGHTEENTH:
                        case EIGHTEENTH_N:
                        case EIGHTEENTH_S:
                        case EIGHTH:
                        case EIGHTH_N:
                        case EIGHTH_S:
                        case EIGHTIETH:
                        case EIGHTIETH_N:
                        case EIGHTIETH_S:
                        case ELEVENTH:
                        case FIFTEENTH:
                        case FIFTEENTH_N:
                        case FIFTEENTH_S:
                        case FIFTH:
                        case FIFTH_N:
                        case FIFTH_S:
                        case FIFTIETH:
                        case FIFTIETH_N:
                        case FIFTIETH_S:
                        case FIRST:
                        case FIRST_N:
                        case FIRST_S:
                        case FOURTEENTH:
                        case FOURTEENTH_N:
                        case FOURTEENTH_S:
                        case FOURTH:
                        case FOURTH_N:
                        case FOURTH_S:
                        case FOURTIETH:
                        case FOURTIETH_N:
                        case FOURTIETH_S:
                        case NINETEENTH:
                        case NINETEENTH_N:
                        case NINETEENTH_S:
                        case NINETIETH:
                        case NINETIETH_N:
                        case NINETIETH_S:
                        case NINTH:
                        case NINTH_N:
                        case NINTH_S:
                        case SECOND:
                        case SECOND_N:
                        case SECOND_S:
                        case SEVENTEENTH:
                        case SEVENTEENTH_N:
                        case SEVENTEENTH_S:
                        case SEVENTH:
                        case SEVENTH_N:
                        case SEVENTH_S:
                        case SEVENTIETH:
                        case SEVENTIETH_N:
                        case SEVENTIETH_S:
                        case SIXTEENTH:
                        case SIXTEENTH_N:
                        case SIXTEENTH_S:
                        case SIXTH:
                        case SIXTH_N:
                        case SIXTH_S:
                        case SIXTIETH:
                        case SIXTIETH_N:
                        case SIXTIETH_S:
                        case TENTH:
                        case THIRD:
                        case THIRD_N:
                        case THIRD_S:
                        case THIRTEENTH:
                        case THIRTEENTH_N:
                        case THIRTEENTH_S:
                        case THIRTIETH:
                        case THIRTIETH_N:
                        case THIRTIETH_S:
                        case TWELFTH:
                        case TWENTIETH:
                        case TWENTIETH_N:
                        case TWENTIETH_S: {
                            alt5 = 5;
                        }
                        break;
                        default: {
                            NoViableAltException nvae =
                                new NoViableAltException("", 1, 0, input, 1);

                            throw nvae;
                        }
                    }
                } finally {}

                switch (alt5) {
                case 1: {
                    PushFollow(Follow._four_digit_thousands_in_parse58);
                    int four_digit_thousands1 = four_digit_thousands();
                    PopFollow();

                    number = four_digit_thousands1;
                }
                break;
                case 2: {
                    PushFollow(Follow._thousands_plural_in_parse69);
                    int thousands_plural2 = thousands_plural();
                    PopFollow();

                    number = thousands_plural2;
                }
                break;
                case 3: {
                    PushFollow(Follow._hundreds_in_parse80);
                    int hundreds3 = hundreds();
                    PopFollow();

                    number = hundreds3;
                }
                break;
                case 4: {
                    PushFollow(Follow._units_in_parse91);
                    int units4 = units();
                    PopFollow();

                    number = units4;
                }
                break;
                case 5: {
                    PushFollow(Follow._ordinal_in_parse102);
                    int ordinal5 = ordinal();
                    PopFollow();

                    number = ordinal5;
                }
                break;
                }
            }
            catch (RecognitionException e) {
                ReportError(e);
                Recover(input, e);
            }
            finally {
            }
            return number;
        }

        private int PredictAfterDigit(int secondTokenState, int endingState) {
            int LA5_2 = input.LA(2);
            if (LA5_2 == EOF) {
                return 4;
            }
            if (LA5_2 == AND) {
                int LA5_16 = input.LA(3);
                if (LA5_16 == EIGHTY||LA5_16 == FIFTY||LA5_16 == FORTY||LA5_16 == NINETY||
                    LA5_16 == SEVENTY||LA5_16 == SIXTY||LA5_16 == THIRTY||LA5_16 == TWENTY) {
                    return 4;
                }
                if ((LA5_16 >= EIGHTEENTH && LA5_16 <= EIGHTEENTH_S)||(LA5_16 >= EIGHTIETH && LA5_16 <= EIGHTIETH_S)||LA5_16 == ELEVENTH||
                    (LA5_16 >= FIFTEENTH && LA5_16 <= FIFTEENTH_S)||(LA5_16 >= FIFTIETH && LA5_16 <= FIFTIETH_S)||
                    (LA5_16 >= FOURTEENTH && LA5_16 <= FOURTEENTH_S)||(LA5_16 >= FOURTIETH && LA5_16 <= FOURTIETH_S)||
                    (LA5_16 >= NINETEENTH && LA5_16 <= NINETEENTH_S)||(LA5_16 >= NINETIETH && LA5_16 <= NINETIETH_S)||
                    (LA5_16 >= SEVENTEENTH && LA5_16 <= SEVENTEENTH_S)||(LA5_16 >= SEVENTIETH && LA5_16 <= SEVENTIETH_S)||
                    (LA5_16 >= SIXTEENTH && LA5_16 <= SIXTEENTH_S)||(LA5_16 >= SIXTIETH && LA5_16 <= SIXTIETH_S)||LA5_16 == TENTH||
                    (LA5_16 >= THIRTEENTH && LA5_16 <= THIRTEENTH_S)||(LA5_16 >= THIRTIETH && LA5_16 <= THIRTIETH_S)||LA5_16 == TWELFTH||
                    (LA5_16 >= TWENTIETH && LA5_16 <= TWENTIETH_S)) {
                    return 5;
                }
                NoViableAltException nvae =
                    new NoViableAltException("", 1, 16, input, 3);

                throw nvae;
            }
            if (LA5_2 == THOUSANDS) {
                return 2;
            }
            if ((LA5_2 >= LETTER_E && LA5_2 <= LETTER_S)||(LA5_2 >= T__149 && LA5_2 <= T__150)) {
                int LA5_3 = input.LA(3);
                if (LA5_3 == THOUSANDS) {
                    return 2;
                }
                if (LA5_3 == EOF) {
                    return 4;
                }
                NoViableAltException nvae =
                    new NoViableAltException("", 1, endingState, input, 3);

                throw nvae;
            }
            {
                NoViableAltException nvae =
                    new NoViableAltException("", 1, secondTokenState, input, 2);

                throw nvae;
            }
        }

        #endregion Rule parse

        #region Rule "ordinal"

        [GrammarRule("ordinal")]
        private int ordinal() {
            int number = default(int);

            int single_number_root6 = default(int);

            try {
                // Alternative Prediction.
                int alt1 = 3;

                try {
                    switch (input.LA(1)) {
                        case EIGHTH:
                        case EIGHTH_N:
                        case EIGHTH_S:
                        case FIFTH:
                        case FIFTH_N:
                        case FIFTH_S:
                        case FIRST:
                        case FIRST_N:
                        case FIRST_S:
                        case FOURTH:
                        case FOURTH_N:
                        case FOURTH_S:
                        case NINTH:
                        case NINTH_N:
                        case NINTH_S:
                        case SECOND:
                        case SECOND_N:
                        case SECOND_S:
                        case SEVENTH:
                        case SEVENTH_N:
                        case SEVENTH_S:
                        case SIXTH:
                        case SIXTH_N:
                        case SIXTH_S:
                        case THIRD:
                        case THIRD_N:
                        case THIRD_S: {
                            alt1 = 1;
                        }
                        break;
                        case EIGHTEENTH:
                        case EIGHTEENTH_N:
                        case EIGHTEENTH_S:
                        case EIGHTIETH:
                        case EIGHTIETH_N:
                        case EIGHTIETH_S:
                        case ELEVENTH:
                        case FIFTEENTH:
                        case FIFTEENTH_N:
                        case FIFTEENTH_S:
                        case FIFTIETH:
                        case FIFTIETH_N:
                        case FIFTIETH_S:
                        case FOURTEENTH:
                        case FOURTEENTH_N:
                        case FOURTEENTH_S:
                        case FOURTIETH:
                        case FOURTIETH_N:
                        case FOURTIETH_S:
                        case NINETEENTH:
                        case NINETEENTH_N:
                        case NINETEENTH_S:
                        case NINETIETH:
                        case NINETIETH_N:
                        case NINETIETH_S:
                        case SEVENTEENTH:
                        case SEVENTEENTH_N:
                        case SEVENTEENTH_S:
                        case SEVENTIETH:
                        case SEVENTIETH_N:
                        case SEVENTIETH_S:
                        case SIXTEENTH:
                        case SIXTEENTH_N:
                        case SIXTEENTH_S:
                        case SIXTIETH:
                        case SIXTIETH_N:
                        case SIXTIETH_S:
                        case TENTH:
                        case THIRTEENTH:
                        case THIRTEENTH_N:
                        case THIRTEENTH_S:
                        case THIRTIETH:
                        case THIRTIETH_N:
                        case THIRTIETH_S:
                        case TWELFTH:
                        case TWENTIETH:
                        case TWENTIETH_N:
                        case TWENTIETH_S: {
                            alt1 = 2;
                        }
                        break;
                        case EIGHT:
                        case FIVE:
                        case FOUR:
                        case NINE:
                        case ONE:
                        case SEVEN:
                        case SIX:
                        case THREE:
                        case TWO: {
                            alt1 = 3;
                        }
                        break;
                        default: {
                            NoViableAltException nvae =
                                new NoViableAltException("", 2, 0, input, 1);

                            throw nvae;
                        }
                    }
                } finally {}

                switch (alt1) {
                case 1: {
                    PushFollow(Follow._one_digit_ordinal_in_ordinal123);
                    int one_digit_ordinal6 = one_digit_ordinal();
                    PopFollow();

                    number = one_digit_ordinal6;
                }
                break;
                case 2: {
                    PushFollow(Follow._two_digit_ordinal_in_ordinal134);
                    int two_digit_ordinal7 = two_digit_ordinal();
                    PopFollow();

                    number = two_digit_ordinal7;
                }
                break;
                case 3: {
                    PushFollow(Follow._single_number_root_in_ordinal145);
                    single_number_root6 = single_number_root();
                    PopFollow();

                    Match(input, AND, Follow._AND_in_ordinal147);

                    PushFollow(Follow._two_digit_ordinal_in_ordinal153);
                    int two_digit_ordinal8 = two_digit_ordinal();
                    PopFollow();

                    number = two_digit_ordinal8 + single_number_root6;
                }
                break;
                }
            }
            catch (RecognitionException e) {
                ReportError(e);
                Recover(input, e);
            }
            finally {
            }
            return number;
        }

        #endregion Rule ordinal

        #region Rule "cardinal_decile"

        [GrammarRule("cardinal_decile")]
        private int cardinal_decile() {
            int number = default(int);

            try {
                // Alternative Prediction.
                int alt8 = 8;

                try {
                    switch (input.LA(1)) {
                        case TWENTY: {
                            alt8 = 1;
                        }
                        break;
                        case THIRTY: {
                            alt8 = 2;
                        }
                        break;
                        case FORTY: {
                            alt8 = 3;
                        }
                        break;
                        case FIFTY: {
                            alt8 = 4;
                        }
                        break;
                        case SIXTY: {
                            alt8 = 5;
                        }
                        break;
                        case SEVENTY: {
                            alt8 = 6;
                        }
                        break;
                        case EIGHTY: {
                            alt8 = 7;
                        }
                        break;
                        case NINETY: {
                            alt8 = 8;
                        }
                        break;
                        default: {
                            NoViableAltException nvae =
                                new NoViableAltException("", 5, 0, input, 1);

                            throw nvae;
                        }
                    }
                } finally {}

                switch (alt8) {
                case 1: {
                    Match(input,TWENTY,Follow._TWENTY_in_cardinal_decile240);
                    number = 20;
                }
                break;
                case 2: {
                    Match(input,THIRTY,Follow._THIRTY_in_cardinal_decile247);
                    number = 30;
                }
                break;
                case 3: {
                    Match(input,FORTY,Follow._FORTY_in_cardinal_decile254);
                    number = 40;
                }
                break;
                case 4: {
                    Match(input,FIFTY,Follow._FIFTY_in_cardinal_decile261);
                    number = 50;
                }
                break;
                case 5: {
                    Match(input,SIXTY,Follow._SIXTY_in_cardinal_decile268);
                    number = 60;
                }
                break;
                case 6: {
                    Match(input,SEVENTY,Follow._SEVENTY_in_cardinal_decile275);
                    number = 70;
                }
                break;
                case 7: {
                    Match(input,EIGHTY,Follow._EIGHTY_in_cardinal_decile282);
                    number = 80;
                }
                break;
                case 8: {
                    Match(input,NINETY,Follow._NINETY_in_cardinal_decile289);
                    number = 90;
                }
                break;
                }
            }
            catch (RecognitionException e) {
                ReportError(e);
                Recover(input, e);
            }
            finally {
            }
            return number;
        }

        #endregion Rule cardinal_decile

        #region Rule "four_digit_thousands"

        [GrammarRule("four_digit_thousands")]
        private int four_digit_thousands() {
            int number = default(int);

            int units_with_hundred9 = default(int);

            int units10 = default(int);

            int thousands_teen11 = default(int);

            try {
                // Alternative Prediction.
                int alt20 = 20;

                try {
                    switch (input.LA(1)) {
                        case ONE_THOUSAND: {
                            alt20 = PredictThousandAlt(1, 10, 1);
                        }
                        break;
                        case TWO_THOUSAND: {
                            alt20 = PredictThousandAlt(2, 11, 2);
                        }
                        break;
                        case FOUR_THOUSAND: {
                            alt20 = PredictThousandAlt(3, 13, 3);
                        }
                        break;
                        case THREE_THOUSAND: {
                            alt20 = PredictThousandAlt(4, 12, 4);
                        }
                        break;
                        case FIVE_THOUSAND: {
                            alt20 = PredictThousandAlt(5, 14, 5);
                        }
                        break;
                        case SIX_THOUSAND: {
                            alt20 = PredictThousandAlt(6, 15, 6);
                        }
                        break;
                        case SEVEN_THOUSAND: {
                            alt20 = PredictThousandAlt(7, 16, 7);
                        }
                        break;
                        case EIGHT_THOUSAND: {
                            alt20 = PredictThousandAlt(8, 17, 8);
                        }
                        break;
                        case NINE_THOUSAND: {
                            alt20 = PredictThousandAlt(9, 18, 9);
                        }
                        break;
                        case THOUSAND: {
                            alt20 = 1;
                        }
                        break;
                        case THIRTEEN_THOUSAND: {
                            alt20 = PredictTeenThousandAlt(11);
                        }
                        break;
                        case FOURTEEN_THOUSAND: {
                            alt20 = PredictTeenThousandAlt(12);
                        }
                        break;
                        case FIFTEEN_THOUSAND: {
                            alt20 = PredictTeenThousandAlt(13);
                        }
                        break;
                        case SIXTEEN_THOUSAND: {
                            alt20 = PredictTeenThousandAlt(14);
                        }
                        break;
                        case SEVENTEEN_THOUSAND: {
                            alt20 = PredictTeenThousandAlt(15);
                        }
                        break;
                        case EIGHTEEN_THOUSAND: {
                            alt20 = PredictTeenThousandAlt(16);
                        }
                        break;
                        case NINETEEN_THOUSAND: {
                            alt20 = PredictTeenThousandAlt(17);
                        }
                        break;
                        default: {
                            NoViableAltException nvae =
                                new NoViableAltException("", 6, 0, input, 1);

                            throw nvae;
                        }
                    }
                } finally {}

                switch (alt20) {
                case 1: {
                    if (input.LA(1) == ONE_THOUSAND||input.LA(1) == THOUSAND) {
                        input.Consume();
                        state.errorRecovery = false;
                    } else {
                        MismatchedSetException mse = new MismatchedSetException(null, input);
                        throw mse;
                    }
                    number = 1000;
                }
                break;
                case 2: {
                    Match(input,TWO_THOUSAND,Follow._TWO_THOUSAND_in_four_digit_thousands320);
                    number = 2000;
                }
                break;
                case 3: {
                    Match(input,FOUR_THOUSAND,Follow._FOUR_THOUSAND_in_four_digit_thousands327);
                    number = 4000;
                }
                break;
                case 4: {
                    Match(input,THREE_THOUSAND,Follow._THREE_THOUSAND_in_four_digit_thousands334);
                    number = 3000;
                }
                break;
                case 5: {
                    Match(input,FIVE_THOUSAND,Follow._FIVE_THOUSAND_in_four_digit_thousands341);
                    number = 5000;
                }
                break;
                case 6: {
                    Match(input,SIX_THOUSAND,Follow._SIX_THOUSAND_in_four_digit_thousands348);
                    number = 6000;
                }
                break;
                case 7: {
                    Match(input,SEVEN_THOUSAND,Follow._SEVEN_THOUSAND_in_four_digit_thousands355);
                    number = 7000;
                }
                break;
                case 8: {
                    Match(input,EIGHT_THOUSAND,Follow._EIGHT_THOUSAND_in_four_digit_thousands362);
                    number = 8000;
                }
                break;
                case 9: {
                    Match(input,NINE_THOUSAND,Follow._NINE_THOUSAND_in_four_digit_thousands369);
                    number = 9000;
                }
                break;
                case 10: {
                    Match(input,ONE_THOUSAND,Follow._ONE_THOUSAND_in_four_digit_thousands376);

                    PushFollow(Follow._units_with_hundred_in_four_digit_thousands382);
                    units_with_hundred9 = units_with_hundred();
                    PopFollow();

                    number = 1000 + units_with_hundred9;
                }
                break;
                case 11: {
                    Match(input,TWO_THOUSAND,Follow._TWO_THOUSAND_in_four_digit_thousands390);

                    PushFollow(Follow._units_with_hundred_in_four_digit_thousands396);
                    units_with_hundred9 = units_with_hundred();
                    PopFollow();

                    number = 2000 + units_with_hundred9;
                }
                break;
                case 12: {
                    Match(input,THREE_THOUSAND,Follow._THREE_THOUSAND_in_four_digit_thousands404);

                    PushFollow(Follow._units_with_hundred_in_four_digit_thousands410);
                    units_with_hundred9 = units_with_hundred();
                    PopFollow();

                    number = 3000 + units_with_hundred9;
                }
                break;
                case 13: {
                    Match(input,FOUR_THOUSAND,Follow._FOUR_THOUSAND_in_four_digit_thousands418);

                    PushFollow(Follow._units_with_hundred_in_four_digit_thousands424);
                    units_with_hundred9 = units_with_hundred();
                    PopFollow();

                    number = 4000 + units_with_hundred9;
                }
                break;
                case 14: {
                    Match(input,FIVE_THOUSAND,Follow._FIVE_THOUSAND_in_four_digit_thousands432);

                    PushFollow(Follow._units_with_hundred_in_four_digit_thousands438);
                    units_with_hundred9 = units_with_hundred();
                    PopFollow();

                    number = 5000 + units_with_hundred9;
                }
                break;
                case 15: {
                    Match(input,SIX_THOUSAND,Follow._SIX_THOUSAND_in_four_digit_thousands446);

                    PushFollow(Follow._units_with_hundred_in_four_digit_thousands452);
                    units_with_hundred9 = units_with_hundred();
                    PopFollow();

                    number = 6000 + units_with_hundred9;
                }
                break;
                case 16: {
                    Match(input,SEVEN_THOUSAND,Follow._SEVEN_THOUSAND_in_four_digit_thousands460);

                    PushFollow(Follow._units_with_hundred_in_four_digit_thousands466);
                    units_with_hundred9 = units_with_hundred();
                    PopFollow();

                    number = 7000 + units_with_hundred9;
                }
                break;
                case 17: {
                    Match(input,EIGHT_THOUSAND,Follow._EIGHT_THOUSAND_in_four_digit_thousands474);

                    PushFollow(Follow._units_with_hundred_in_four_digit_thousands480);
                    units_with_hundred9 = units_with_hundred();
                    PopFollow();

                    number = 8000 + units_with_hundred9;
                }
                break;
                case 18: {
                    Match(input,NINE_THOUSAND,Follow._NINE_THOUSAND_in_four_digit_thousands488);

                    PushFollow(Follow._units_with_hundred_in_four_digit_thousands494);
                    units_with_hundred9 = units_with_hundred();
                    PopFollow();

                    number = 9000 + units_with_hundred9;
                }
                break;
                case 19: {
                    PushFollow(Follow._thousands_teen_in_four_digit_thousands506);
                    int thousands_teen10 = thousands_teen();
                    PopFollow();

                    number = thousands_teen10;
                }
                break;
                case 20: {
                    PushFollow(Follow._thousands_teen_in_four_digit_thousands517);
                    thousands_teen11 = thousands_teen();
                    PopFollow();

                    PushFollow(Follow._units_in_four_digit_thousands523);
                    units10 = units();
                    PopFollow();

                    number = thousands_teen11 + units10;
                }
                break;
                }
            }
            catch (RecognitionException e) {
                ReportError(e);
                Recover(input, e);
            }
            finally {
            }
            return number;
        }

        private int PredictThousandAlt(int altAlone, int altWithHundred, int stateNumber) {
            int LA20_1 = input.LA(2);
            if (LA20_1 == EOF) {
                return altAlone;
            }
            if (LA20_1 == EIGHT_HUNDRED||LA20_1 == FIVE_HUNDRED||LA20_1 == FOUR_HUNDRED||LA20_1 == HUNDRED||
                LA20_1 == NINE_HUNDRED||LA20_1 == ONE_HUNDRED||LA20_1 == SEVEN_HUNDRED||LA20_1 == SIX_HUNDRED||
                LA20_1 == THREE_HUNDRED||LA20_1 == TWO_HUNDRED) {
                return altWithHundred;
            }
            NoViableAltException nvae =
                new NoViableAltException("", 6, stateNumber, input, 2);

            throw nvae;
        }

        private int PredictTeenThousandAlt(int stateNumber) {
            int LA20_11 = input.LA(2);
            if (LA20_11 == EOF) {
                return 19;
            }
            if (IsUnitsStart(LA20_11)) {
                return 20;
            }
            NoViableAltException nvae =
                new NoViableAltException("", 6, stateNumber, input, 2);

            throw nvae;
        }

        private static bool IsUnitsStart(int LA) {
            return (LA >= EIGHT && LA <= EIGHTEEN)||LA == EIGHTY||LA == ELEVEN||LA == FIFTEEN||LA == FIFTY||LA == FIVE||
                (LA >= FORTY && LA <= FOURTEEN)||(LA >= NINE && LA <= NINETEEN)||LA == NINETY||LA == ONE||
                (LA >= SEVEN && LA <= SEVENTEEN)||LA == SEVENTY||(LA >= SIX && LA <= SIXTEEN)||LA == SIXTY||
                LA == TEN||LA == THIRTEEN||LA == THIRTY||LA == THREE||LA == TWELVE||(LA >= TWENTY && LA <= TWO);
        }

        #endregion Rule four_digit_thousands

        #region Rule "hundreds"

        [GrammarRule("hundreds")]
        private int hundreds() {
            int number = default(int);

            int units13 = default(int);

            try {
                // Alternative Prediction.
                int alt3 = 3;

                try {
                    switch (input.LA(1)) {
                        case HUNDRED: {
                            alt3 = 1;
                        }
                        break;
                        case ONE_HUNDRED: {
                            alt3 = PredictHundredAlt(2);
                        }
                        break;
                        case TWO_HUNDRED: {
                            alt3 = PredictHundredAlt(3);
                        }
                        break;
                        case THREE_HUNDRED: {
                            alt3 = PredictHundredAlt(4);
                        }
                        break;
                        case FOUR_HUNDRED: {
                            alt3 = PredictHundredAlt(5);
                        }
                        break;
                        case FIVE_HUNDRED: {
                            alt3 = PredictHundredAlt(6);
                        }
                        break;
                        case SIX_HUNDRED: {
                            alt3 = PredictHundredAlt(7);
                        }
                        break;
                        case SEVEN_HUNDRED: {
                            alt3 = PredictHundredAlt(8);
                        }
                        break;
                        case EIGHT_HUNDRED: {
                            alt3 = PredictHundredAlt(9);
                        }
                        break;
                        case NINE_HUNDRED: {
                            alt3 = PredictHundredAlt(10);
                        }
                        break;
                        default: {
                            NoViableAltException nvae =
                                new NoViableAltException("", 7, 0, input, 1);

                            throw nvae;
                        }
                    }
                } finally {}

                switch (alt3) {
                case 1: {
                    Match(input,HUNDRED,Follow._HUNDRED_in_hundreds540);
                    number = 100;
                }
                break;
                case 2: {
                    PushFollow(Follow._one_to_nine_hundred_in_hundreds551);
                    int one_to_nine_hundred14 = one_to_nine_hundred();
                    PopFollow();

                    number = one_to_nine_hundred14;
                }
                break;
                case 3: {
                    PushFollow(Follow._one_to_nine_hundred_in_hundreds562);
                    int one_to_nine_hundred12 = one_to_nine_hundred();
                    PopFollow();

                    PushFollow(Follow._units_in_hundreds568);
                    units13 = units();
                    PopFollow();

                    number = one_to_nine_hundred12 + units13;
                }
                break;
                }
            }
            catch (RecognitionException e) {
                ReportError(e);
                Recover(input, e);
            }
            finally {
            }
            return number;
        }

        private int PredictHundredAlt(int stateNumber) {
            int LA3_2 = input.LA(2);
            if (LA3_2 == EOF) {
                return 2;
            }
            if (IsUnitsStart(LA3_2)) {
                return 3;
            }
            NoViableAltException nvae =
                new NoViableAltException("", 7, stateNumber, input, 2);

            throw nvae;
        }

        #endregion Rule hundreds

        #region Rule "units_with_hundred"

        [GrammarRule("units_with_hundred")]
        private int units_with_hundred() {
            int number = default(int);

            try {
                PushFollow(Follow._hundreds_in_units_with_hundred589);
                int hundreds15 = hundreds();
                PopFollow();

                number = hundreds15;
            }
            catch (RecognitionException e) {
                ReportError(e);
                Recover(input, e);
            }
            finally {
            }
            return number;
        }

        #endregion Rule units_with_hundred

        #region Rule "units"

        [GrammarRule("units")]
        private int units() {
            int number = default(int);

            try {
                // Alternative Prediction.
                int alt11 = 3;

                try {
                    switch (input.LA(1)) {
                        case ONE: {
                            alt11 = PredictUnitsDigitAlt(1);
                        }
                        break;
                        case THREE: {
                            alt11 = PredictUnitsDigitAlt(2);
                        }
                        break;
                        case TWO: {
                            alt11 = PredictUnitsDigitAlt(3);
                        }
                        break;
                        case FOUR: {
                            alt11 = PredictUnitsDigitAlt(4);
                        }
                        break;
                        case FIVE: {
                            alt11 = PredictUnitsDigitAlt(5);
                        }
                        break;
                        case SIX: {
                            alt11 = PredictUnitsDigitAlt(6);
                        }
                        break;
                        case SEVEN: {
                            alt11 = PredictUnitsDigitAlt(7);
                        }
                        break;
                        case EIGHT: {
                            alt11 = PredictUnitsDigitAlt(8);
                        }
                        break;
                        case NINE: {
                            alt11 = PredictUnitsDigitAlt(9);
                        }
                        break;
                        case EIGHTEEN:
                        case ELEVEN:
                        case FIFTEEN:
                        case FOURTEEN:
                        case NINETEEN:
                        case SEVENTEEN:
                        case SIXTEEN:
                        case TEN:
                        case THIRTEEN:
                        case TWELVE: {
                            alt11 = 2;
                        }
                        break;
                        case EIGHTY:
                        case FIFTY:
                        case FORTY:
                        case NINETY:
                        case SEVENTY:
                        case SIXTY:
                        case THIRTY:
                        case TWENTY: {
                            alt11 = 3;
                        }
                        break;
                        default: {
                            NoViableAltException nvae =
                                new NoViableAltException("", 8, 0, input, 1);

                            throw nvae;
                        }
                    }
                } finally {}

                switch (alt11) {
                case 1: {
                    PushFollow(Follow._one_to_nine_in_units610);
                    int one_to_nine16 = one_to_nine();
                    PopFollow();

                    number = one_to_nine16;
                }
                break;
                case 2: {
                    PushFollow(Follow._ten_to_nineteen_in_units621);
                    int ten_to_nineteen17 = ten_to_nineteen();
                    PopFollow();

                    number = ten_to_nineteen17;
                }
                break;
                case 3: {
                    PushFollow(Follow._twenty_one_to_ninety_nine_in_units632);
                    int twenty_one_to_ninety_nine18 = twenty_one_to_ninety_nine();
                    PopFollow();

                    number = twenty_one_to_ninety_nine18;
                }
                break;
                }
            }
            catch (RecognitionException e) {
                ReportError(e);
                Recover(input, e);
            }
            finally {
            }
            return number;
        }

        private int PredictUnitsDigitAlt(int stateNumber) {
            int LA11_1 = input.LA(2);
            if (LA11_1 == EOF||(LA11_1 >= LETTER_E && LA11_1 <= LETTER_S)||(LA11_1 >= T__149 && LA11_1 <= T__150)) {
                return 1;
            }
            if (LA11_1 == AND) {
                return 3;
            }
            NoViableAltException nvae =
                new NoViableAltException("", 8, stateNumber, input, 2);

            throw nvae;
        }

        #endregion Rule units

        #region Rule "thousands_teen"

        [GrammarRule("thousands_teen")]
        private int thousands_teen() {
            int number = default(int);

            try {
                // Alternative Prediction.
                int alt12 = 7;

                try {
                    switch (input.LA(1)) {
                        case THIRTEEN_THOUSAND: {
                            alt12 = 1;
                        }
                        break;
                        case FOURTEEN_THOUSAND: {
                            alt12 = 2;
                        }
                        break;
                        case FIFTEEN_THOUSAND: {
                            alt12 = 3;
                        }
                        break;
                        case SIXTEEN_THOUSAND: {
                            alt12 = 4;
                        }
                        break;
                        case SEVENTEEN_THOUSAND: {
                            alt12 = 5;
                        }
                        break;
                        case EIGHTEEN_THOUSAND: {
                            alt12 = 6;
                        }
                        break;
                        case NINETEEN_THOUSAND: {
                            alt12 = 7;
                        }
                        break;
                        default: {
                            NoViableAltException nvae =
                                new NoViableAltException("", 9, 0, input, 1);

                            throw nvae;
                        }
                    }
                } finally {}

                switch (alt12) {
                case 1: {
                    Match(input,THIRTEEN_THOUSAND,Follow._THIRTEEN_THOUSAND_in_thousands_teen649);
                    number = 1300;
                }
                break;
                case 2: {
                    Match(input,FOURTEEN_THOUSAND,Follow._FOURTEEN_THOUSAND_in_thousands_teen656);
                    number = 1400;
                }
                break;
                case 3: {
                    Match(input,FIFTEEN_THOUSAND,Follow._FIFTEEN_THOUSAND_in_thousands_teen663);
                    number = 1500;
                }
                break;
                case 4: {
                    Match(input,SIXTEEN_THOUSAND,Follow._SIXTEEN_THOUSAND_in_thousands_teen670);
                    number = 1600;
                }
                break;
                case 5: {
                    Match(input,SEVENTEEN_THOUSAND,Follow._SEVENTEEN_THOUSAND_in_thousands_teen677);
                    number = 1700;
                }
                break;
                case 6: {
                    Match(input,EIGHTEEN_THOUSAND,Follow._EIGHTEEN_THOUSAND_in_thousands_teen684);
                    number = 1800;
                }
                break;
                case 7: {
                    Match(input,NINETEEN_THOUSAND,Follow._NINETEEN_THOUSAND_in_thousands_teen691);
                    number = 1900;
                }
                break;
                }
            }
            catch (RecognitionException e) {
                ReportError(e);
                Recover(input, e);
            }
            finally {
            }
            return number;
        }

        #endregion Rule thousands_teen

        #region Rule "thousands_plural"

        [GrammarRule("thousands_plural")]
        private int thousands_plural() {
            int number = default(int);

            int one_to_nine19 = default(int);

            try {
                // Alternative Prediction.
                int alt15 = 10;

                try {
                    switch (input.LA(1)) {
                        case EIGHT:
                        case FIVE:
                        case FOUR:
                        case NINE:
                        case ONE:
                        case SEVEN:
                        case SIX:
                        case THREE:
                        case TWO: {
                            alt15 = 1;
                        }
                        break;
                        case ONE_THOUSANDS: {
                            alt15 = 2;
                        }
                        break;
                        case TWO_THOUSANDS: {
                            alt15 = 3;
                        }
                        break;
                        case THREE_THOUSANDS: {
                            alt15 = 4;
                        }
                        break;
                        case FOUR_THOUSANDS: {
                            alt15 = 5;
                        }
                        break;
                        case FIVE_THOUSANDS: {
                            alt15 = 6;
                        }
                        break;
                        case SIX_THOUSANDS: {
                            alt15 = 7;
                        }
                        break;
                        case SEVEN_THOUSANDS: {
                            alt15 = 8;
                        }
                        break;
                        case EIGHT_THOUSANDS: {
                            alt15 = 9;
                        }
                        break;
                        case NINE_THOUSANDS: {
                            alt15 = 10;
                        }
                        break;
                        default: {
                            NoViableAltException nvae =
                                new NoViableAltException("", 10, 0, input, 1);

                            throw nvae;
                        }
                    }
                } finally {}

                switch (alt15) {
                case 1: {
                    PushFollow(Follow._one_to_nine_in_thousands_plural712);
                    one_to_nine19 = one_to_nine();
                    PopFollow();

                    Match(input,THOUSANDS,Follow._THOUSANDS_in_thousands_plural714);
                    number = one_to_nine19 * 1000;
                }
                break;
                case 2: {
                    Match(input,ONE_THOUSANDS,Follow._ONE_THOUSANDS_in_thousands_plural723);
                    number = 1000;
                }
                break;
                case 3: {
                    Match(input,TWO_THOUSANDS,Follow._TWO_THOUSANDS_in_thousands_plural730);
                    number = 2000;
                }
                break;
                case 4: {
                    Match(input,THREE_THOUSANDS,Follow._THREE_THOUSANDS_in_thousands_plural737);
                    number = 3000;
                }
                break;
                case 5: {
                    Match(input,FOUR_THOUSANDS,Follow._FOUR_THOUSANDS_in_thousands_plural744);
                    number = 4000;
                }
                break;
                case 6: {
                    Match(input,FIVE_THOUSANDS,Follow._FIVE_THOUSANDS_in_thousands_plural751);
                    number = 5000;
                }
                break;
                case 7: {
                    Match(input,SIX_THOUSANDS,Follow._SIX_THOUSANDS_in_thousands_plural758);
                    number = 6000;
                }
                break;
                case 8: {
                    Match(input,SEVEN_THOUSANDS,Follow._SEVEN_THOUSANDS_in_thousands_plural765);
                    number = 7000;
                }
                break;
                case 9: {
                    Match(input,EIGHT_THOUSANDS,Follow._EIGHT_THOUSANDS_in_thousands_plural772);
                    number = 8000;
                }
                break;
                case 10: {
                    Match(input,NINE_THOUSANDS,Follow._NINE_THOUSANDS_in_thousands_plural779);
                    number = 9000;
                }
                break;
                }
            }
            catch (RecognitionException e) {
                ReportError(e);
                Recover(input, e);
            }
            finally {
            }
            return number;
        }

        #endregion Rule thousands_plural

        #region Rule "one_to_nine_hundred"

        [GrammarRule("one_to_nine_hundred")]
        private int one_to_nine_hundred() {
            int number = default(int);

            try {
                // Alternative Prediction.
                int alt16 = 9;

                try {
                    switch (input.LA(1)) {
                        case ONE_HUNDRED: {
                            alt16 = 1;
                        }
                        break;
                        case TWO_HUNDRED: {
                            alt16 = 2;
                        }
                        break;
                        case THREE_HUNDRED: {
                            alt16 = 3;
                        }
                        break;
                        case FOUR_HUNDRED: {
                            alt16 = 4;
                        }
                        break;
                        case FIVE_HUNDRED: {
                            alt16 = 5;
                        }
                        break;
                        case SIX_HUNDRED: {
                            alt16 = 6;
                        }
                        break;
                        case SEVEN_HUNDRED: {
                            alt16 = 7;
                        }
                        break;
                        case EIGHT_HUNDRED: {
                            alt16 = 8;
                        }
                        break;
                        case NINE_HUNDRED: {
                            alt16 = 9;
                        }
                        break;
                        default: {
                            NoViableAltException nvae =
                                new NoViableAltException("", 11, 0, input, 1);

                            throw nvae;
                        }
                    }
                } finally {}

                switch (alt16) {
                case 1: {
                    Match(input,ONE_HUNDRED,Follow._ONE_HUNDRED_in_one_to_nine_hundred796);
                    number = 100;
                }
                break;
                case 2: {
                    Match(input,TWO_HUNDRED,Follow._TWO_HUNDRED_in_one_to_nine_hundred803);
                    number = 200;
                }
                break;
                case 3: {
                    Match(input,THREE_HUNDRED,Follow._THREE_HUNDRED_in_one_to_nine_hundred810);
                    number = 300;
                }
                break;
                case 4: {
                    Match(input,FOUR_HUNDRED,Follow._FOUR_HUNDRED_in_one_to_nine_hundred817);
                    number = 400;
                }
                break;
                case 5: {
                    Match(input,FIVE_HUNDRED,Follow._FIVE_HUNDRED_in_one_to_nine_hundred824);
                    number = 500;
                }
                break;
                case 6: {
                    Match(input,SIX_HUNDRED,Follow._SIX_HUNDRED_in_one_to_nine_hundred831);
                    number = 600;
                }
                break;
                case 7: {
                    Match(input,SEVEN_HUNDRED,Follow._SEVEN_HUNDRED_in_one_to_nine_hundred838);
                    number = 700;
                }
                break;
                case 8: {
                    Match(input,EIGHT_HUNDRED,Follow._EIGHT_HUNDRED_in_one_to_nine_hundred845);
                    number = 800;
                }
                break;
                case 9: {
                    Match(input,NINE_HUNDRED,Follow._NINE_HUNDRED_in_one_to_nine_hundred852);
                    number = 900;
                }
                break;
                }
            }
            catch (RecognitionException e) {
                ReportError(e);
                Recover(input, e);
            }
            finally {
            }
            return number;
        }

        #endregion Rule one_to_nine_hundred

        #region Rule "twenty_one_to_ninety_nine"

        [GrammarRule("twenty_one_to_ninety_nine")]
        private int twenty_one_to_ninety_nine() {
            int number = default(int);

            int single_number_root20 = default(int);

            try {
                // Alternative Prediction.
                int alt19 = 2;

                try {
                    switch (input.LA(1)) {
                        case EIGHT:
                        case FIVE:
                        case FOUR:
                        case NINE:
                        case ONE:
                        case SEVEN:
                        case SIX:
                        case THREE:
                        case TWO: {
                            alt19 = 1;
                        }
                        break;
                        case EIGHTY:
                        case FIFTY:
                        case FORTY:
                        case NINETY:
                        case SEVENTY:
                        case SIXTY:
                        case THIRTY:
                        case TWENTY: {
                            alt19 = 2;
                        }
                        break;
                        default: {
                            NoViableAltException nvae =
                                new NoViableAltException("", 12, 0, input, 1);

                            throw nvae;
                        }
                    }
                } finally {}

                switch (alt19) {
                case 1: {
                    PushFollow(Follow._single_number_root_in_twenty_one_to_ninety_nine874);
                    single_number_root20 = single_number_root();
                    PopFollow();

                    Match(input,AND,Follow._AND_in_twenty_one_to_ninety_nine876);

                    PushFollow(Follow._cardinal_decile_in_twenty_one_to_ninety_nine882);
                    int cardinal_decile21 = cardinal_decile();
                    PopFollow();

                    number = cardinal_decile21 + single_number_root20;
                }
                break;
                case 2: {
                    PushFollow(Follow._cardinal_decile_in_twenty_one_to_ninety_nine893);
                    int cardinal_decile22 = cardinal_decile();
                    PopFollow();

                    number = cardinal_decile22;
                }
                break;
                }
            }
            catch (RecognitionException e) {
                ReportError(e);
                Recover(input, e);
            }
            finally {
            }
            return number;
        }

        #endregion Rule twenty_one_to_ninety_nine

        #region Rule "ten_to_nineteen"

        [GrammarRule("ten_to_nineteen")]
        private int ten_to_nineteen() {
            int number = default(int);

            try {
                // Alternative Prediction.
                int alt21 = 10;

                try {
                    switch (input.LA(1)) {
                        case TEN: {
                            alt21 = 1;
                        }
                        break;
                        case ELEVEN: {
                            alt21 = 2;
                        }
                        break;
                        case TWELVE: {
                            alt21 = 3;
                        }
                        break;
                        case THIRTEEN: {
                            alt21 = 4;
                        }
                        break;
                        case FOURTEEN: {
                            alt21 = 5;
                        }
                        break;
                        case FIFTEEN: {
                            alt21 = 6;
                        }
                        break;
                        case SIXTEEN: {
                            alt21 = 7;
                        }
                        break;
                        case SEVENTEEN: {
                            alt21 = 8;
                        }
                        break;
                        case EIGHTEEN: {
                            alt21 = 9;
                        }
                        break;
                        case NINETEEN: {
                            alt21 = 10;
                        }
                        break;
                        default: {
                            NoViableAltException nvae =
                                new NoViableAltException("", 13, 0, input, 1);

                            throw nvae;
                        }
                    }
                } finally {}

                switch (alt21) {
                case 1: {
                    Match(input,TEN,Follow._TEN_in_ten_to_nineteen910);
                    number = 10;
                }
                break;
                case 2: {
                    Match(input,ELEVEN,Follow._ELEVEN_in_ten_to_nineteen917);
                    number = 11;
                }
                break;
                case 3: {
                    Match(input,TWELVE,Follow._TWELVE_in_ten_to_nineteen924);
                    number = 12;
                }
                break;
                case 4: {
                    Match(input,THIRTEEN,Follow._THIRTEEN_in_ten_to_nineteen931);
                    number = 13;
                }
                break;
                case 5: {
                    Match(input,FOURTEEN,Follow._FOURTEEN_in_ten_to_nineteen938);
                    number = 14;
                }
                break;
                case 6: {
                    Match(input,FIFTEEN,Follow._FIFTEEN_in_ten_to_nineteen945);
                    number = 15;
                }
                break;
                case 7: {
                    Match(input,SIXTEEN,Follow._SIXTEEN_in_ten_to_nineteen952);
                    number = 16;
                }
                break;
                case 8: {
                    Match(input,SEVENTEEN,Follow._SEVENTEEN_in_ten_to_nineteen959);
                    number = 17;
                }
                break;
                case 9: {
                    Match(input,EIGHTEEN,Follow._EIGHTEEN_in_ten_to_nineteen966);
                    number = 18;
                }
                break;
                case 10: {
                    Match(input,NINETEEN,Follow._NINETEEN_in_ten_to_nineteen973);
                    number = 19;
                }
                break;
                }
            }
            catch (RecognitionException e) {
                ReportError(e);
                Recover(input, e);
            }
            finally {
            }
            return number;
        }

        #endregion Rule ten_to_nineteen

        #region Rule "one_to_nine"

        [GrammarRule("one_to_nine")]
        private int one_to_nine() {
            int number = default(int);

            try {
                // Alternative Prediction.
                int alt32 = 9;

                try {
                    switch (input.LA(1)) {
                        case ONE: {
                            alt32 = 1;
                        }
                        break;
                        case THREE: {
                            alt32 = 2;
                        }
                        break;
                        case TWO: {
                            alt32 = 3;
                        }
                        break;
                        case FOUR: {
                            alt32 = 4;
                        }
                        break;
                        case FIVE: {
                            alt32 = 5;
                        }
                        break;
                        case SIX: {
                            alt32 = 6;
                        }
                        break;
                        case SEVEN: {
                            alt32 = 7;
                        }
                        break;
                        case EIGHT: {
                            alt32 = 8;
                        }
                        break;
                        case NINE: {
                            alt32 = 9;
                        }
                        break;
                        default: {
                            NoViableAltException nvae =
                                new NoViableAltException("", 32, 0, input, 1);

                            throw nvae;
                        }
                    }
                } finally {}

                switch (alt32) {
                case 1: {
                    Match(input,ONE,Follow._ONE_in_one_to_nine1080);
                    OptionalNumberEnding(Follow._number_ending_without_ten_in_one_to_nine1082);
                    number = 1;
                }
                break;
                case 2: {
                    Match(input,THREE,Follow._THREE_in_one_to_nine1090);
                    OptionalNumberEnding(Follow._number_ending_without_ten_in_one_to_nine1092);
                    number = 3;
                }
                break;
                case 3: {
                    Match(input,TWO,Follow._TWO_in_one_to_nine1100);
                    OptionalNumberEnding(Follow._number_ending_without_ten_in_one_to_nine1102);
                    number = 2;
                }
                break;
                case 4: {
                    Match(input,FOUR,Follow._FOUR_in_one_to_nine1110);
                    OptionalNumberEnding(Follow._number_ending_without_ten_in_one_to_nine1112);
                    number = 4;
                }
                break;
                case 5: {
                    Match(input,FIVE,Follow._FIVE_in_one_to_nine1120);
                    OptionalNumberEnding(Follow._number_ending_without_ten_in_one_to_nine1122);
                    number = 5;
                }
                break;
                case 6: {
                    Match(input,SIX,Follow._SIX_in_one_to_nine1130);
                    OptionalNumberEnding(Follow._number_ending_without_ten_in_one_to_nine1132);
                    number = 6;
                }
                break;
                case 7: {
                    Match(input,SEVEN,Follow._SEVEN_in_one_to_nine1140);
                    OptionalNumberEnding(Follow._number_ending_without_ten_in_one_to_nine1142);
                    number = 7;
                }
                break;
                case 8: {
                    Match(input,EIGHT,Follow._EIGHT_in_one_to_nine1150);
                    OptionalNumberEnding(Follow._number_ending_without_ten_in_one_to_nine1152);
                    number = 8;
                }
                break;
                case 9: {
                    Match(input,NINE,Follow._NINE_in_one_to_nine1160);
                    OptionalNumberEnding(Follow._number_ending_without_ten_in_one_to_nine1162);
                    number = 9;
                }
                break;
                }
            }
            catch (RecognitionException e) {
                ReportError(e);
                Recover(input, e);
            }
            finally {
            }
            return number;
        }

        private void OptionalNumberEnding(global::Antlr.Runtime.BitSet follow) {
            int LA32_1 = input.LA(1);
            if ((LA32_1 >= LETTER_E && LA32_1 <= LETTER_S)||(LA32_1 >= T__149 && LA32_1 <= T__150)) {
                PushFollow(follow);
                number_ending_without_ten();
                PopFollow();
            }
        }

        #endregion Rule one_to_nine

        #region Rule "two_digit_ordinal"

        [GrammarRule("two_digit_ordinal")]
        private int two_digit_ordinal() {
            int number = default(int);

            try {
                // Alternative Prediction.
                int alt33 = 18;

                try {
                    switch (input.LA(1)) {
                        case TENTH: {
                            alt33 = 1;
                        }
                        break;
                        case ELEVENTH: {
                            alt33 = 2;
                        }
                        break;
                        case TWELFTH: {
                            alt33 = 3;
                        }
                        break;
                        case THIRTEENTH:
                        case THIRTEENTH_N:
                        case THIRTEENTH_S: {
                            alt33 = 4;
                        }
                        break;
                        case FOURTEENTH:
                        case FOURTEENTH_N:
                        case FOURTEENTH_S: {
                            alt33 = 5;
                        }
                        break;
                        case FIFTEENTH:
                        case FIFTEENTH_N:
                        case FIFTEENTH_S: {
                            alt33 = 6;
                        }
                        break;
                        case SIXTEENTH:
                        case SIXTEENTH_N:
                        case SIXTEENTH_S: {
                            alt33 = 7;
                        }
                        break;
                        case SEVENTEENTH:
                        case SEVENTEENTH_N:
                        case SEVENTEENTH_S: {
                            alt33 = 8;
                        }
                        break;
                        case EIGHTEENTH:
                        case EIGHTEENTH_N:
                        case EIGHTEENTH_S: {
                            alt33 = 9;
                        }
                        break;
                        case NINETEENTH:
                        case NINETEENTH_N:
                        case NINETEENTH_S: {
                            alt33 = 10;
                        }
                        break;
                        case TWENTIETH:
                        case TWENTIETH_N:
                        case TWENTIETH_S: {
                            alt33 = 11;
                        }
                        break;
                        case THIRTIETH:
                        case THIRTIETH_N:
                        case THIRTIETH_S: {
                            alt33 = 12;
                        }
                        break;
                        case FOURTIETH:
                        case FOURTIETH_N:
                        case FOURTIETH_S: {
                            alt33 = 13;
                        }
                        break;
                        case FIFTIETH:
                        case FIFTIETH_N:
                        case FIFTIETH_S: {
                            alt33 = 14;
                        }
                        break;
                        case SIXTIETH:
                        case SIXTIETH_N:
                        case SIXTIETH_S: {
                            alt33 = 15;
                        }
                        break;
                        case SEVENTIETH:
                        case SEVENTIETH_N:
                        case SEVENTIETH_S: {
                            alt33 = 16;
                        }
                        break;
                        case EIGHTIETH:
                        case EIGHTIETH_N:
                        case EIGHTIETH_S: {
                            alt33 = 17;
                        }
                        break;
                        case NINETIETH:
                        case NINETIETH_N:
                        case NINETIETH_S: {
                            alt33 = 18;
                        }
                        break;
                        default: {
                            NoViableAltException nvae =
                                new NoViableAltException("", 33, 0, input, 1);

                            throw nvae;
                        }
                    }
                } finally {}

                switch (alt33) {
                case 1: {
                    Match(input,TENTH,Follow._TENTH_in_two_digit_ordinal1180);
                    number = 10;
                }
                break;
                case 2: {
                    Match(input,ELEVENTH,Follow._ELEVENTH_in_two_digit_ordinal1187);
                    number = 11;
                }
                break;
                case 3: {
                    Match(input,TWELFTH,Follow._TWELFTH_in_two_digit_ordinal1194);
                    number = 12;
                }
                break;
                case 4: {
                    MatchRange(THIRTEENTH, THIRTEENTH_S);
                    number = 13;
                }
                break;
                case 5: {
                    MatchRange(FOURTEENTH, FOURTEENTH_S);
                    number = 14;
                }
                break;
                case 6: {
                    MatchRange(FIFTEENTH, FIFTEENTH_S);
                    number = 15;
                }
                break;
                case 7: {
                    MatchRange(SIXTEENTH, SIXTEENTH_S);
                    number = 16;
                }
                break;
                case 8: {
                    MatchRange(SEVENTEENTH, SEVENTEENTH_S);
                    number = 17;
                }
                break;
                case 9: {
                    MatchRange(EIGHTEENTH, EIGHTEENTH_S);
                    number = 18;
                }
                break;
                case 10: {
                    MatchRange(NINETEENTH, NINETEENTH_S);
                    number = 19;
                }
                break;
                case 11: {
                    MatchRange(TWENTIETH, TWENTIETH_S);
                    number = 20;
                }
                break;
                case 12: {
                    MatchRange(THIRTIETH, THIRTIETH_S);
                    number = 30;
                }
                break;
                case 13: {
                    MatchRange(FOURTIETH, FOURTIETH_S);
                    number = 40;
                }
                break;
                case 14: {
                    MatchRange(FIFTIETH, FIFTIETH_S);
                    number = 50;
                }
                break;
                case 15: {
                    MatchRange(SIXTIETH, SIXTIETH_S);
                    number = 60;
                }
                break;
                case 16: {
                    MatchRange(SEVENTIETH, SEVENTIETH_S);
                    number = 70;
                }
                break;
                case 17: {
                    MatchRange(EIGHTIETH, EIGHTIETH_S);
                    number = 80;
                }
                break;
                case 18: {
                    MatchRange(NINETIETH, NINETIETH_S);
                    number = 90;
                }
                break;
                }
            }
            catch (RecognitionException e) {
                ReportError(e);
                Recover(input, e);
            }
            finally {
            }
            return number;
        }

        private void MatchRange(int first, int last) {
            if ((input.LA(1) >= first && input.LA(1) <= last)) {
                input.Consume();
                state.errorRecovery = false;
            } else {
                MismatchedSetException mse = new MismatchedSetException(null, input);
                throw mse;
            }
        }

        #endregion Rule two_digit_ordinal

        #region Rule "one_digit_ordinal"

        [GrammarRule("one_digit_ordinal")]
        private int one_digit_ordinal() {
            int number = default(int);

            try {
                // Alternative Prediction.
                int alt34 = 9;

                try {
                    switch (input.LA(1)) {
                        case FIRST:
                        case FIRST_N:
                        case FIRST_S: {
                            alt34 = 1;
                        }
                        break;
                        case SECOND:
                        case SECOND_N:
                        case SECOND_S: {
                            alt34 = 2;
                        }
                        break;
                        case THIRD:
                        case THIRD_N:
                        case THIRD_S: {
                            alt34 = 3;
                        }
                        break;
                        case FOURTH:
                        case FOURTH_N:
                        case FOURTH_S: {
                            alt34 = 4;
                        }
                        break;
                        case FIFTH:
                        case FIFTH_N:
                        case FIFTH_S: {
                            alt34 = 5;
                        }
                        break;
                        case SIXTH:
                        case SIXTH_N:
                        case SIXTH_S: {
                            alt34 = 6;
                        }
                        break;
                        case SEVENTH:
                        case SEVENTH_N:
                        case SEVENTH_S: {
                            alt34 = 7;
                        }
                        break;
                        case EIGHTH:
                        case EIGHTH_N:
                        case EIGHTH_S: {
                            alt34 = 8;
                        }
                        break;
                        case NINTH:
                        case NINTH_N:
                        case NINTH_S: {
                            alt34 = 9;
                        }
                        break;
                        default: {
                            NoViableAltException nvae =
                                new NoViableAltException("", 34, 0, input, 1);

                            throw nvae;
                        }
                    }
                } finally {}

                switch (alt34) {
                case 1: {
                    MatchRange(FIRST, FIRST_S);
                    number = 1;
                }
                break;
                case 2: {
                    MatchRange(SECOND, SECOND_S);
                    number = 2;
                }
                break;
                case 3: {
                    MatchRange(THIRD, THIRD_S);
                    number = 3;
                }
                break;
                case 4: {
                    MatchRange(FOURTH, FOURTH_S);
                    number = 4;
                }
                break;
                case 5: {
                    MatchRange(FIFTH, FIFTH_S);
                    number = 5;
                }
                break;
                case 6: {
                    MatchRange(SIXTH, SIXTH_S);
                    number = 6;
                }
                break;
                case 7: {
                    MatchRange(SEVENTH, SEVENTH_S);
                    number = 7;
                }
                break;
                case 8: {
                    MatchRange(EIGHTH, EIGHTH_S);
                    number = 8;
                }
                break;
                case 9: {
                    MatchRange(NINTH, NINTH_S);
                    number = 9;
                }
                break;
                }
            }
            catch (RecognitionException e) {
                ReportError(e);
                Recover(input, e);
            }
            finally {
            }
            return number;
        }

        #endregion Rule one_digit_ordinal

        #region Rule "single_number_root"

        [GrammarRule("single_number_root")]
        private int single_number_root() {
            int number = default(int);

            try {
                // Alternative Prediction.
                int alt36 = 9;

                try {
                    switch (input.LA(1)) {
                        case ONE: {
                            alt36 = 1;
                        }
                        break;
                        case TWO: {
                            alt36 = 2;
                        }
                        break;
                        case THREE: {
                            alt36 = 3;
                        }
                        break;
                        case FOUR: {
                            alt36 = 4;
                        }
                        break;
                        case FIVE: {
                            alt36 = 5;
                        }
                        break;
                        case SIX: {
                            alt36 = 6;
                        }
                        break;
                        case SEVEN: {
                            alt36 = 7;
                        }
                        break;
                        case EIGHT: {
                            alt36 = 8;
                        }
                        break;
                        case NINE: {
                            alt36 = 9;
                        }
                        break;
                        default: {
                            NoViableAltException nvae =
                                new NoViableAltException("", 36, 0, input, 1);

                            throw nvae;
                        }
                    }
                } finally {}

                switch (alt36) {
                case 1: {
                    Match(input,ONE,Follow._ONE_in_single_number_root1716);
                    number = 1;
                }
                break;
                case 2: {
                    Match(input,TWO,Follow._TWO_in_single_number_root1723);
                    number = 2;
                }
                break;
                case 3: {
                    Match(input,THREE,Follow._THREE_in_single_number_root1730);
                    number = 3;
                }
                break;
                case 4: {
                    Match(input,FOUR,Follow._FOUR_in_single_number_root1737);
                    number = 4;
                }
                break;
                case 5: {
                    Match(input,FIVE,Follow._FIVE_in_single_number_root1744);
                    number = 5;
                }
                break;
                case 6: {
                    Match(input,SIX,Follow._SIX_in_single_number_root1751);
                    number = 6;
                }
                break;
                case 7: {
                    Match(input,SEVEN,Follow._SEVEN_in_single_number_root1758);
                    number = 7;
                }
                break;
                case 8: {
                    Match(input,EIGHT,Follow._EIGHT_in_single_number_root1765);
                    number = 8;
                }
                break;
                case 9: {
                    Match(input,NINE,Follow._NINE_in_single_number_root1772);
                    number = 9;
                }
                break;
                }
            }
            catch (RecognitionException e) {
                ReportError(e);
                Recover(input, e);
            }
            finally {
            }
            return number;
        }

        #endregion Rule single_number_root

        #region Rule "number_ending_without_ten"

        [GrammarRule("number_ending_without_ten")]
        private void number_ending_without_ten() {
            try {
                if ((input.LA(1) >= LETTER_E && input.LA(1) <= LETTER_S)||(input.LA(1) >= T__149 && input.LA(1) <= T__150)) {
                    input.Consume();
                    state.errorRecovery = false;
                } else {
                    MismatchedSetException mse = new MismatchedSetException(null, input);
                    throw mse;
                }
            }
            catch (RecognitionException e) {
                ReportError(e);
                Recover(input, e);
            }
            finally {
            }
        }

        #endregion Rule number_ending_without_ten

        #endregion Rule Methods

        #region Follow Sets

        private static class Follow {
            public static readonly global::Antlr.Runtime.BitSet _four_digit_thousands_in_parse58 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _thousands_plural_in_parse69 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _hundreds_in_parse80 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _units_in_parse91 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _ordinal_in_parse102 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _one_digit_ordinal_in_ordinal123 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _two_digit_ordinal_in_ordinal134 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _single_number_root_in_ordinal145 = new global::Antlr.Runtime.BitSet(new ulong[]{0x10UL});
            public static readonly global::Antlr.Runtime.BitSet _AND_in_ordinal147 = new global::Antlr.Runtime.BitSet(new ulong[]{63543006300702464UL,16213951532683493614UL,59406UL});
            public static readonly global::Antlr.Runtime.BitSet _two_digit_ordinal_in_ordinal153 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _one_to_nine_in_two_or_one_digit_cardinal174 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _two_digit_cardinal_in_two_or_one_digit_cardinal185 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _tens_cardinal_in_two_digit_cardinal206 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _cardinal_decile_in_two_digit_cardinal220 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _TWENTY_in_cardinal_decile240 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _THIRTY_in_cardinal_decile247 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _FORTY_in_cardinal_decile254 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _FIFTY_in_cardinal_decile261 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _SIXTY_in_cardinal_decile268 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _SEVENTY_in_cardinal_decile275 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _EIGHTY_in_cardinal_decile282 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _NINETY_in_cardinal_decile289 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _set_in_four_digit_thousands307 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _TWO_THOUSAND_in_four_digit_thousands320 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _FOUR_THOUSAND_in_four_digit_thousands327 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _THREE_THOUSAND_in_four_digit_thousands334 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _FIVE_THOUSAND_in_four_digit_thousands341 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _SIX_THOUSAND_in_four_digit_thousands348 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _SEVEN_THOUSAND_in_four_digit_thousands355 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _EIGHT_THOUSAND_in_four_digit_thousands362 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _NINE_THOUSAND_in_four_digit_thousands369 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _ONE_THOUSAND_in_four_digit_thousands376 = new global::Antlr.Runtime.BitSet(new ulong[]{648519445853503488UL,2251834173489664UL,262400UL});
            public static readonly global::Antlr.Runtime.BitSet _units_with_hundred_in_four_digit_thousands382 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _TWO_THOUSAND_in_four_digit_thousands390 = new global::Antlr.Runtime.BitSet(new ulong[]{648519445853503488UL,2251834173489664UL,262400UL});
            public static readonly global::Antlr.Runtime.BitSet _units_with_hundred_in_four_digit_thousands396 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _THREE_THOUSAND_in_four_digit_thousands404 = new global::Antlr.Runtime.BitSet(new ulong[]{648519445853503488UL,2251834173489664UL,262400UL});
            public static readonly global::Antlr.Runtime.BitSet _units_with_hundred_in_four_digit_thousands410 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _FOUR_THOUSAND_in_four_digit_thousands418 = new global::Antlr.Runtime.BitSet(new ulong[]{648519445853503488UL,2251834173489664UL,262400UL});
            public static readonly global::Antlr.Runtime.BitSet _units_with_hundred_in_four_digit_thousands424 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _FIVE_THOUSAND_in_four_digit_thousands432 = new global::Antlr.Runtime.BitSet(new ulong[]{648519445853503488UL,2251834173489664UL,262400UL});
            public static readonly global::Antlr.Runtime.BitSet _units_with_hundred_in_four_digit_thousands438 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _SIX_THOUSAND_in_four_digit_thousands446 = new global::Antlr.Runtime.BitSet(new ulong[]{648519445853503488UL,2251834173489664UL,262400UL});
            public static readonly global::Antlr.Runtime.BitSet _units_with_hundred_in_four_digit_thousands452 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _SEVEN_THOUSAND_in_four_digit_thousands460 = new global::Antlr.Runtime.BitSet(new ulong[]{648519445853503488UL,2251834173489664UL,262400UL});
            public static readonly global::Antlr.Runtime.BitSet _units_with_hundred_in_four_digit_thousands466 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _EIGHT_THOUSAND_in_four_digit_thousands474 = new global::Antlr.Runtime.BitSet(new ulong[]{648519445853503488UL,2251834173489664UL,262400UL});
            public static readonly global::Antlr.Runtime.BitSet _units_with_hundred_in_four_digit_thousands480 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _NINE_THOUSAND_in_four_digit_thousands488 = new global::Antlr.Runtime.BitSet(new ulong[]{648519445853503488UL,2251834173489664UL,262400UL});
            public static readonly global::Antlr.Runtime.BitSet _units_with_hundred_in_four_digit_thousands494 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _thousands_teen_in_four_digit_thousands506 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _thousands_teen_in_four_digit_thousands517 = new global::Antlr.Runtime.BitSet(new ulong[]{9223434193642717376UL,1172062644849377537UL,200848UL});
            public static readonly global::Antlr.Runtime.BitSet _units_in_four_digit_thousands523 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _HUNDRED_in_hundreds540 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _one_to_nine_hundred_in_hundreds551 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _one_to_nine_hundred_in_hundreds562 = new global::Antlr.Runtime.BitSet(new ulong[]{9223434193642717376UL,1172062644849377537UL,200848UL});
            public static readonly global::Antlr.Runtime.BitSet _units_in_hundreds568 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _hundreds_in_units_with_hundred589 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _one_to_nine_in_units610 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _ten_to_nineteen_in_units621 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _twenty_one_to_ninety_nine_in_units632 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _THIRTEEN_THOUSAND_in_thousands_teen649 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _FOURTEEN_THOUSAND_in_thousands_teen656 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _FIFTEEN_THOUSAND_in_thousands_teen663 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _SIXTEEN_THOUSAND_in_thousands_teen670 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _SEVENTEEN_THOUSAND_in_thousands_teen677 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _EIGHTEEN_THOUSAND_in_thousands_teen684 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _NINETEEN_THOUSAND_in_thousands_teen691 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _one_to_nine_in_thousands_plural712 = new global::Antlr.Runtime.BitSet(new ulong[]{0x0UL,0x0UL,0x40UL});
            public static readonly global::Antlr.Runtime.BitSet _THOUSANDS_in_thousands_plural714 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _ONE_THOUSANDS_in_thousands_plural723 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _TWO_THOUSANDS_in_thousands_plural730 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _THREE_THOUSANDS_in_thousands_plural737 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _FOUR_THOUSANDS_in_thousands_plural744 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _FIVE_THOUSANDS_in_thousands_plural751 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _SIX_THOUSANDS_in_thousands_plural758 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _SEVEN_THOUSANDS_in_thousands_plural765 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _EIGHT_THOUSANDS_in_thousands_plural772 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _NINE_THOUSANDS_in_thousands_plural779 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _ONE_HUNDRED_in_one_to_nine_hundred796 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _TWO_HUNDRED_in_one_to_nine_hundred803 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _THREE_HUNDRED_in_one_to_nine_hundred810 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _FOUR_HUNDRED_in_one_to_nine_hundred817 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _FIVE_HUNDRED_in_one_to_nine_hundred824 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _SIX_HUNDRED_in_one_to_nine_hundred831 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _SEVEN_HUNDRED_in_one_to_nine_hundred838 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _EIGHT_HUNDRED_in_one_to_nine_hundred845 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _NINE_HUNDRED_in_one_to_nine_hundred852 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _single_number_root_in_twenty_one_to_ninety_nine874 = new global::Antlr.Runtime.BitSet(new ulong[]{0x10UL});
            public static readonly global::Antlr.Runtime.BitSet _AND_in_twenty_one_to_ninety_nine876 = new global::Antlr.Runtime.BitSet(new ulong[]{8830453022720UL,1125917086712064UL,65552UL});
            public static readonly global::Antlr.Runtime.BitSet _cardinal_decile_in_twenty_one_to_ninety_nine882 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _cardinal_decile_in_twenty_one_to_ninety_nine893 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _TEN_in_ten_to_nineteen910 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _ELEVEN_in_ten_to_nineteen917 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _TWELVE_in_ten_to_nineteen924 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _THIRTEEN_in_ten_to_nineteen931 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _FOURTEEN_in_ten_to_nineteen938 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _FIFTEEN_in_ten_to_nineteen945 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _SIXTEEN_in_ten_to_nineteen952 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _SEVENTEEN_in_ten_to_nineteen959 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _EIGHTEEN_in_ten_to_nineteen966 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _NINETEEN_in_ten_to_nineteen973 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _TWO_in_two_to_nine990 = new global::Antlr.Runtime.BitSet(new ulong[]{8070450532247928834UL,0x0UL,6291456UL});
            public static readonly global::Antlr.Runtime.BitSet _number_ending_without_ten_in_two_to_nine992 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _THREE_in_two_to_nine1000 = new global::Antlr.Runtime.BitSet(new ulong[]{8070450532247928834UL,0x0UL,6291456UL});
            public static readonly global::Antlr.Runtime.BitSet _number_ending_without_ten_in_two_to_nine1002 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _FOUR_in_two_to_nine1010 = new global::Antlr.Runtime.BitSet(new ulong[]{8070450532247928834UL,0x0UL,6291456UL});
            public static readonly global::Antlr.Runtime.BitSet _number_ending_without_ten_in_two_to_nine1012 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _FIVE_in_two_to_nine1020 = new global::Antlr.Runtime.BitSet(new ulong[]{8070450532247928834UL,0x0UL,6291456UL});
            public static readonly global::Antlr.Runtime.BitSet _number_ending_without_ten_in_two_to_nine1022 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _SIX_in_two_to_nine1030 = new global::Antlr.Runtime.BitSet(new ulong[]{8070450532247928834UL,0x0UL,6291456UL});
            public static readonly global::Antlr.Runtime.BitSet _number_ending_without_ten_in_two_to_nine1032 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _SEVEN_in_two_to_nine1040 = new global::Antlr.Runtime.BitSet(new ulong[]{8070450532247928834UL,0x0UL,6291456UL});
            public static readonly global::Antlr.Runtime.BitSet _number_ending_without_ten_in_two_to_nine1042 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _EIGHT_in_two_to_nine1050 = new global::Antlr.Runtime.BitSet(new ulong[]{8070450532247928834UL,0x0UL,6291456UL});
            public static readonly global::Antlr.Runtime.BitSet _number_ending_without_ten_in_two_to_nine1052 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _NINE_in_two_to_nine1060 = new global::Antlr.Runtime.BitSet(new ulong[]{8070450532247928834UL,0x0UL,6291456UL});
            public static readonly global::Antlr.Runtime.BitSet _number_ending_without_ten_in_two_to_nine1062 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _ONE_in_one_to_nine1080 = new global::Antlr.Runtime.BitSet(new ulong[]{8070450532247928834UL,0x0UL,6291456UL});
            public static readonly global::Antlr.Runtime.BitSet _number_ending_without_ten_in_one_to_nine1082 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _THREE_in_one_to_nine1090 = new global::Antlr.Runtime.BitSet(new ulong[]{8070450532247928834UL,0x0UL,6291456UL});
            public static readonly global::Antlr.Runtime.BitSet _number_ending_without_ten_in_one_to_nine1092 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _TWO_in_one_to_nine1100 = new global::Antlr.Runtime.BitSet(new ulong[]{8070450532247928834UL,0x0UL,6291456UL});
            public static readonly global::Antlr.Runtime.BitSet _number_ending_without_ten_in_one_to_nine1102 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _FOUR_in_one_to_nine1110 = new global::Antlr.Runtime.BitSet(new ulong[]{8070450532247928834UL,0x0UL,6291456UL});
            public static readonly global::Antlr.Runtime.BitSet _number_ending_without_ten_in_one_to_nine1112 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _FIVE_in_one_to_nine1120 = new global::Antlr.Runtime.BitSet(new ulong[]{8070450532247928834UL,0x0UL,6291456UL});
            public static readonly global::Antlr.Runtime.BitSet _number_ending_without_ten_in_one_to_nine1122 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _SIX_in_one_to_nine1130 = new global::Antlr.Runtime.BitSet(new ulong[]{8070450532247928834UL,0x0UL,6291456UL});
            public static readonly global::Antlr.Runtime.BitSet _number_ending_without_ten_in_one_to_nine1132 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _SEVEN_in_one_to_nine1140 = new global::Antlr.Runtime.BitSet(new ulong[]{8070450532247928834UL,0x0UL,6291456UL});
            public static readonly global::Antlr.Runtime.BitSet _number_ending_without_ten_in_one_to_nine1142 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _EIGHT_in_one_to_nine1150 = new global::Antlr.Runtime.BitSet(new ulong[]{8070450532247928834UL,0x0UL,6291456UL});
            public static readonly global::Antlr.Runtime.BitSet _number_ending_without_ten_in_one_to_nine1152 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _NINE_in_one_to_nine1160 = new global::Antlr.Runtime.BitSet(new ulong[]{8070450532247928834UL,0x0UL,6291456UL});
            public static readonly global::Antlr.Runtime.BitSet _number_ending_without_ten_in_one_to_nine1162 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _TENTH_in_two_digit_ordinal1180 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _ELEVENTH_in_two_digit_ordinal1187 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _TWELFTH_in_two_digit_ordinal1194 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _set_in_two_digit_ordinal1201 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _set_in_two_digit_ordinal1218 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _set_in_two_digit_ordinal1235 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _set_in_two_digit_ordinal1252 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _set_in_two_digit_ordinal1269 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _set_in_two_digit_ordinal1286 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _set_in_two_digit_ordinal1303 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _set_in_two_digit_ordinal1320 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _set_in_two_digit_ordinal1337 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _set_in_two_digit_ordinal1354 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _set_in_two_digit_ordinal1371 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _set_in_two_digit_ordinal1388 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _set_in_two_digit_ordinal1405 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _set_in_two_digit_ordinal1422 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _set_in_two_digit_ordinal1439 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _set_in_one_digit_ordinal1466 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _set_in_one_digit_ordinal1483 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _set_in_one_digit_ordinal1500 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _set_in_one_digit_ordinal1517 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _set_in_one_digit_ordinal1535 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _set_in_one_digit_ordinal1553 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _set_in_one_digit_ordinal1571 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _set_in_one_digit_ordinal1589 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _set_in_one_digit_ordinal1607 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _TEN_in_tens_cardinal1635 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _ELEVEN_in_tens_cardinal1642 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _TWELVE_in_tens_cardinal1649 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _THIRTEEN_in_tens_cardinal1656 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _FOURTEEN_in_tens_cardinal1663 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _FIFTEEN_in_tens_cardinal1670 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _SIXTEEN_in_tens_cardinal1677 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _SEVENTEEN_in_tens_cardinal1684 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _EIGHTEEN_in_tens_cardinal1691 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _NINETEEN_in_tens_cardinal1698 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _ONE_in_single_number_root1716 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _TWO_in_single_number_root1723 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _THREE_in_single_number_root1730 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _FOUR_in_single_number_root1737 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _FIVE_in_single_number_root1744 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _SIX_in_single_number_root1751 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _SEVEN_in_single_number_root1758 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _EIGHT_in_single_number_root1765 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
            public static readonly global::Antlr.Runtime.BitSet _NINE_in_single_number_root1772 = new global::Antlr.Runtime.BitSet(new ulong[]{0x2UL});
        }

        #endregion Follow Sets
    }
}
