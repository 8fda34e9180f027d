/*
 * Declares, inside the parser class, one public static readonly BitSet for each element-in-rule
 * position named by its field, grouped by the rule named after "_in_". The groups run from date
 * and date_range through basic_date_point, the time and modifier rules, months, years and the
 * number-word rules, down to about. In the ANTLR 3 runtime, a parser pushes such a set onto its
 * follow stack before it descends into a subrule, and passes one to Match when it consumes a
 * token. On a mismatch, recovery reads these sets to decide whether to drop a token, assume a
 * missing one, or skip input until it can resynchronize.
 */
using Antlr.Runtime;
using Hashtable = System.Collections.Hashtable;

namespace Sytato.DataTypes.Date
{
	using Antlr.Runtime;

	internal partial class DateReferenceGrammarEnUsParser : DateReferenceGrammarParserBase
	{
	    #region Nested type: Follow

	    private static partial class Follow
	    {
	        /// <summary>
	        /// Fields named _in_date name the four elements that rule refers to. A set of this kind
	        /// is pushed onto the follow stack just before the named subrule is called and popped
	        /// when it returns. While the subrule runs, an error deep inside it can union every set
	        /// still on the stack to learn which tokens the enclosing rules could accept next.
	        /// Because these fields are static, one object per position is shared by every parser
	        /// instance and thread, and readonly fixes only the reference, not the bits inside.
	        /// </summary>
	        public static readonly BitSet _date_point_in_date117;
	        public static readonly BitSet _special_date_point_in_date130;
	        public static readonly BitSet _date_range_in_date143;
	        /// <summary>
	        /// Although ordinal has its own fields much further down, this set describes what may
	        /// follow an ordinal when date calls it. It does not describe anything inside ordinal.
	        /// A follow set always belongs to the caller's position, never to the callee.
	        /// </summary>
	        public static readonly BitSet _ordinal_in_date156;
	        /// <summary>
	        /// The date_range names repeat leading elements such as FROM, BETWEEN, THE,
	        /// modifier_prefix and full_month. The same element name, WS above all, appears many
	        /// times, and only the numeric suffix tells those fields apart. Each set belongs to one
	        /// position in the rule, so the WS after BETWEEN and the WS after AND are separate
	        /// objects even though both match the same token type. Passing one in place of the
	        /// other would change which tokens recovery accepts at that spot.
	        /// </summary>
	        public static readonly BitSet _FROM_in_date_range176;
	        /// <summary>
	        /// Token sets like this one are the third argument of Match. If the next token is not
	        /// the expected one but the token after it is, recovery drops the stray token and
	        /// matches. Otherwise, if the current token is a member of this set, recovery assumes
	        /// the expected token was missing, conjures it, and carries on. Only when neither test
	        /// passes is a mismatch raised.
	        /// </summary>
	        public static readonly BitSet _WS_in_date_range178;
	        /// <summary>
	        /// The two date_point sets, 186 and 194, sit on either side of
	        /// _range_separator_in_date_range188. Each must be pushed only around its own call. If
	        /// they were swapped, a failure inside the first date_point would resynchronize against
	        /// what may follow the second.
	        /// </summary>
	        public static readonly BitSet _date_point_in_date_range186;
	        public static readonly BitSet _range_separator_in_date_range188;
	        public static readonly BitSet _date_point_in_date_range194;
	        public static readonly BitSet _BETWEEN_in_date_range203;
	        public static readonly BitSet _WS_in_date_range205;
	        public static readonly BitSet _full_month_in_date_range211;
	        public static readonly BitSet _WS_in_date_range213;
	        public static readonly BitSet _AND_in_date_range215;
	        public static readonly BitSet _WS_in_date_range217;
	        public static readonly BitSet _full_month_in_date_range223;
	        public static readonly BitSet _COMMA_in_date_range225;
	        public static readonly BitSet _WS_in_date_range228;
	        /// <summary>
	        /// qualified_year is referenced from date_range under many suffixes (234, 280, 288,
	        /// 321, 376 and more). Each call site pushes its own set. An error inside
	        /// qualified_year is therefore recovered against the context of the call that was
	        /// active, not against one shared year-wide set.
	        /// </summary>
	        public static readonly BitSet _qualified_year_in_date_range234;
	        public static readonly BitSet _BETWEEN_in_date_range243;
	        public static readonly BitSet _WS_in_date_range245;
	        public static readonly BitSet _date_point_in_date_range251;
	        public static readonly BitSet _WS_in_date_range253;
	        public static readonly BitSet _AND_in_date_range255;
	        public static readonly BitSet _WS_in_date_range257;
	        public static readonly BitSet _date_point_in_date_range263;
	        public static readonly BitSet _BETWEEN_in_date_range272;
	        public static readonly BitSet _WS_in_date_range274;
	        public static readonly BitSet _qualified_year_in_date_range280;
	        public static readonly BitSet _range_separator_in_date_range282;
	        public static readonly BitSet _qualified_year_in_date_range288;
	        public static readonly BitSet _BETWEEN_in_date_range297;
	        public static readonly BitSet _WS_in_date_range299;
	        public static readonly BitSet _THE_in_date_range301;
	        public static readonly BitSet _WS_in_date_range303;
	        public static readonly BitSet _ordinal_in_date_range309;
	        public static readonly BitSet _WS_in_date_range311;
	        public static readonly BitSet _AND_in_date_range313;
	        public static readonly BitSet _WS_in_date_range315;
	        public static readonly BitSet _qualified_year_in_date_range321;
	        /// <summary>
	        /// For a rule reference such as modifier_prefix, the parser pushes this set before the
	        /// call and pops it after the call returns. The push and the pop must stay paired. A
	        /// missing pop would leave a stale set on the stack, and every later recovery would
	        /// union it in.
	        /// </summary>
	        public static readonly BitSet _modifier_prefix_in_date_range334;
	        public static readonly BitSet _THE_in_date_range338;
	        public static readonly BitSet _WS_in_date_range340;
	        public static readonly BitSet _ordinal_in_date_range348;
	        public static readonly BitSet _WS_in_date_range350;
	        public static readonly BitSet _to_in_date_range352;
	        public static readonly BitSet _WS_in_date_range354;
	        public static readonly BitSet _ordinal_in_date_range360;
	        public static readonly BitSet _WS_in_date_range362;
	        public static readonly BitSet _full_month_in_date_range368;
	        public static readonly BitSet _WS_in_date_range370;
	        public static readonly BitSet _qualified_year_in_date_range376;
	        public static readonly BitSet _FROM_in_date_range386;
	        public static readonly BitSet _WS_in_date_range388;
	        public static readonly BitSet _modifier_prefix_in_date_range396;
	        public static readonly BitSet _THE_in_date_range400;
	        public static readonly BitSet _WS_in_date_range402;
	        public static readonly BitSet _ordinal_in_date_range410;
	        public static readonly BitSet _range_separator_in_date_range413;
	        /// <summary>
	        /// The DASH set and the _to_ set at 417 and 421 are separate fields. One name is
	        /// upper-case and one is lower-case, and each is bound to its own position next to
	        /// _range_separator_in_date_range413.
	        /// </summary>
	        public static readonly BitSet _DASH_in_date_range417;
	        public static readonly BitSet _WS_in_date_range419;
	        public static readonly BitSet _to_in_date_range421;
	        public static readonly BitSet _WS_in_date_range423;
	        public static readonly BitSet _modifier_prefix_in_date_range430;
	        public static readonly BitSet _qualified_year_in_date_range437;
	        public static readonly BitSet _modifier_prefix_in_date_range450;
	        public static readonly BitSet _THE_in_date_range454;
	        public static readonly BitSet _WS_in_date_range456;
	        public static readonly BitSet _ordinal_in_date_range464;
	        public static readonly BitSet _WS_in_date_range466;
	        public static readonly BitSet _AND_in_date_range468;
	        public static readonly BitSet _WS_in_date_range470;
	        public static readonly BitSet _modifier_prefix_in_date_range476;
	        public static readonly BitSet _qualified_year_in_date_range483;
	        public static readonly BitSet _modifier_prefix_in_date_range496;
	        public static readonly BitSet _THE_in_date_range500;
	        public static readonly BitSet _WS_in_date_range502;
	        public static readonly BitSet _ordinal_in_date_range510;
	        public static readonly BitSet _WS_in_date_range512;
	        public static readonly BitSet _AND_in_date_range514;
	        public static readonly BitSet _WS_in_date_range516;
	        public static readonly BitSet _ordinal_in_date_range522;
	        public static readonly BitSet _full_month_in_date_range528;
	        public static readonly BitSet _qualified_year_in_date_range534;
	        public static readonly BitSet _modifier_prefix_in_date_range547;
	        public static readonly BitSet _full_month_in_date_range554;
	        public static readonly BitSet _range_separator_in_date_range556;
	        public static readonly BitSet _full_month_in_date_range562;
	        public static readonly BitSet _COMMA_in_date_range564;
	        public static readonly BitSet _WS_in_date_range567;
	        public static readonly BitSet _qualified_year_in_date_range573;
	        public static readonly BitSet _full_month_in_date_range586;
	        public static readonly BitSet _WS_in_date_range588;
	        public static readonly BitSet _day_of_month_in_date_range594;
	        public static readonly BitSet _range_separator_in_date_range596;
	        public static readonly BitSet _day_of_month_in_date_range602;
	        public static readonly BitSet _COMMA_in_date_range604;
	        public static readonly BitSet _WS_in_date_range607;
	        public static readonly BitSet _qualified_year_in_date_range613;
	        public static readonly BitSet _THE_in_date_range623;
	        public static readonly BitSet _WS_in_date_range625;
	        public static readonly BitSet _day_of_month_in_date_range633;
	        public static readonly BitSet _WS_in_date_range635;
	        public static readonly BitSet _AND_in_date_range637;
	        public static readonly BitSet _WS_in_date_range639;
	        public static readonly BitSet _day_of_month_in_date_range645;
	        public static readonly BitSet _WS_in_date_range647;
	        public static readonly BitSet _full_month_in_date_range653;
	        public static readonly BitSet _WS_in_date_range655;
	        public static readonly BitSet _qualified_year_in_date_range661;
	        public static readonly BitSet _THE_in_date_range672;
	        public static readonly BitSet _WS_in_date_range674;
	        /// <summary>
	        /// Two year_word sets exist here, 678 and 710, each after a THE and a WS set. year_word
	        /// has its own set element further down (_set_in_year_word4748). These two describe
	        /// only what may follow year_word when date_range calls it.
	        /// </summary>
	        public static readonly BitSet _year_word_in_date_range678;
	        public static readonly BitSet _qualified_year_in_date_range685;
	        public static readonly BitSet _range_separator_in_date_range687;
	        public static readonly BitSet _qualified_year_in_date_range693;
	        public static readonly BitSet _THE_in_date_range704;
	        public static readonly BitSet _WS_in_date_range706;
	        public static readonly BitSet _year_word_in_date_range710;
	        public static readonly BitSet _WS_in_date_range712;
	        public static readonly BitSet _qualified_year_in_date_range720;
	        public static readonly BitSet _WS_in_date_range722;
	        public static readonly BitSet _AND_in_date_range724;
	        public static readonly BitSet _WS_in_date_range726;
	        public static readonly BitSet _qualified_year_in_date_range732;
	        /// <summary>
	        /// Only two fields carry _in_date_point: modifier_prefix755, then basic_date_point762.
	        /// For example, when date calls date_point and date_point calls basic_date_point, the
	        /// follow stack holds at least _date_point_in_date117 and then
	        /// _basic_date_point_in_date_point762. A resynchronizing failure inside
	        /// basic_date_point then skips tokens until one is a member of their union.
	        /// </summary>
	        public static readonly BitSet _modifier_prefix_in_date_point755;
	        public static readonly BitSet _basic_date_point_in_date_point762;
	        /// <summary>
	        /// basic_date_point has the longest run of fields in the class: 208 consecutive
	        /// declarations, from time783 to non_date_after_number_with_whitespace1760. Its many
	        /// WS, COMMA, OF and THE sets differ only in suffix. A new element added to this rule
	        /// needs its own field rather than reuse of a neighbour's, because a neighbour's set
	        /// was built for a different position.
	        /// </summary>
	        public static readonly BitSet _time_in_basic_date_point783;
	        public static readonly BitSet _WS_in_basic_date_point785;
	        public static readonly BitSet _ON_in_basic_date_point787;
	        public static readonly BitSet _WS_in_basic_date_point789;
	        public static readonly BitSet _full_month_in_basic_date_point795;
	        public static readonly BitSet _WS_in_basic_date_point797;
	        public static readonly BitSet _day_of_month_in_basic_date_point803;
	        public static readonly BitSet _COMMA_in_basic_date_point805;
	        public static readonly BitSet _WS_in_basic_date_point808;
	        public static readonly BitSet _qualified_year_in_basic_date_point814;
	        public static readonly BitSet _full_month_in_basic_date_point827;
	        public static readonly BitSet _WS_in_basic_date_point829;
	        public static readonly BitSet _day_of_month_in_basic_date_point835;
	        public static readonly BitSet _COMMA_in_basic_date_point837;
	        public static readonly BitSet _WS_in_basic_date_point840;
	        public static readonly BitSet _qualified_year_in_basic_date_point846;
	        public static readonly BitSet _WS_in_basic_date_point848;
	        /// <summary>
	        /// AT appears here and again in spaced_modifier (2017) with separate sets. The tokens
	        /// allowed after AT can differ between the two rules, so sharing one set would make one
	        /// of them recover against the wrong context.
	        /// </summary>
	        public static readonly BitSet _AT_in_basic_date_point850;
	        public static readonly BitSet _WS_in_basic_date_point852;
	        public static readonly BitSet _time_in_basic_date_point858;
	        public static readonly BitSet _full_month_in_basic_date_point871;
	        public static readonly BitSet _WS_in_basic_date_point873;
	        public static readonly BitSet _day_of_month_in_basic_date_point879;
	        public static readonly BitSet _COMMA_in_basic_date_point881;
	        public static readonly BitSet _WS_in_basic_date_point884;
	        public static readonly BitSet _qualified_year_in_basic_date_point890;
	        public static readonly BitSet _WS_in_basic_date_point892;
	        public static readonly BitSet _specific_time_in_basic_date_point898;
	        public static readonly BitSet _day_of_week_in_basic_date_point907;
	        public static readonly BitSet _COMMA_in_basic_date_point909;
	        public static readonly BitSet _WS_in_basic_date_point911;
	        public static readonly BitSet _full_month_in_basic_date_point917;
	        public static readonly BitSet _WS_in_basic_date_point919;
	        public static readonly BitSet _day_of_month_in_basic_date_point925;
	        public static readonly BitSet _COMMA_in_basic_date_point927;
	        public static readonly BitSet _WS_in_basic_date_point930;
	        public static readonly BitSet _qualified_year_in_basic_date_point936;
	        public static readonly BitSet _full_month_in_basic_date_point949;
	        public static readonly BitSet _WS_in_basic_date_point951;
	        public static readonly BitSet _day_of_month_in_basic_date_point957;
	        public static readonly BitSet _COMMA_in_basic_date_point959;
	        public static readonly BitSet _WS_in_basic_date_point962;
	        public static readonly BitSet _qualified_year_in_basic_date_point968;
	        public static readonly BitSet _THE_in_basic_date_point978;
	        public static readonly BitSet _WS_in_basic_date_point980;
	        public static readonly BitSet _day_of_month_in_basic_date_point988;
	        public static readonly BitSet _WS_in_basic_date_point990;
	        public static readonly BitSet _full_month_in_basic_date_point996;
	        public static readonly BitSet _WS_in_basic_date_point998;
	        public static readonly BitSet _qualified_year_in_basic_date_point1004;
	        public static readonly BitSet _full_month_in_basic_date_point1017;
	        public static readonly BitSet _WS_in_basic_date_point1020;
	        public static readonly BitSet _OF_in_basic_date_point1022;
	        public static readonly BitSet _COMMA_in_basic_date_point1026;
	        public static readonly BitSet _WS_in_basic_date_point1029;
	        public static readonly BitSet _qualified_year_in_basic_date_point1035;
	        public static readonly BitSet _day_of_week_in_basic_date_point1045;
	        public static readonly BitSet _COMMA_in_basic_date_point1047;
	        public static readonly BitSet _WS_in_basic_date_point1049;
	        public static readonly BitSet _full_month_in_basic_date_point1057;
	        public static readonly BitSet _WS_in_basic_date_point1059;
	        public static readonly BitSet _qualified_year_in_basic_date_point1065;
	        public static readonly BitSet _full_month_in_basic_date_point1078;
	        public static readonly BitSet _WS_in_basic_date_point1080;
	        public static readonly BitSet _day_of_month_in_basic_date_point1086;
	        public static readonly BitSet _WS_in_basic_date_point1088;
	        public static readonly BitSet _OF_in_basic_date_point1090;
	        public static readonly BitSet _WS_in_basic_date_point1092;
	        public static readonly BitSet _qualified_year_in_basic_date_point1098;
	        public static readonly BitSet _THE_in_basic_date_point1108;
	        public static readonly BitSet _WS_in_basic_date_point1110;
	        /// <summary>
	        /// _season_in_basic_date_point1118 is pushed before season is called. season then
	        /// pushes its own sets (4317 onward) for its inner references. While basic_season is
	        /// being parsed, the stack therefore holds both layers, and an exact follow computation
	        /// can walk from the inner set out to this one.
	        /// </summary>
	        public static readonly BitSet _season_in_basic_date_point1118;
	        public static readonly BitSet _WS_in_basic_date_point1121;
	        public static readonly BitSet _OF_in_basic_date_point1123;
	        public static readonly BitSet _WS_in_basic_date_point1127;
	        public static readonly BitSet _qualified_year_in_basic_date_point1133;
	        public static readonly BitSet _THE_in_basic_date_point1143;
	        public static readonly BitSet _WS_in_basic_date_point1145;
	        public static readonly BitSet _ordinal_in_basic_date_point1153;
	        public static readonly BitSet _WS_in_basic_date_point1155;
	        public static readonly BitSet _QUARTER_in_basic_date_point1157;
	        public static readonly BitSet _WS_in_basic_date_point1160;
	        public static readonly BitSet _OF_in_basic_date_point1162;
	        public static readonly BitSet _WS_in_basic_date_point1166;
	        public static readonly BitSet _qualified_year_in_basic_date_point1172;
	        public static readonly BitSet _THE_in_basic_date_point1182;
	        public static readonly BitSet _WS_in_basic_date_point1184;
	        public static readonly BitSet _LAST_in_basic_date_point1188;
	        public static readonly BitSet _WS_in_basic_date_point1190;
	        public static readonly BitSet _QUARTER_in_basic_date_point1192;
	        public static readonly BitSet _WS_in_basic_date_point1195;
	        public static readonly BitSet _OF_in_basic_date_point1197;
	        public static readonly BitSet _WS_in_basic_date_point1201;
	        public static readonly BitSet _qualified_year_in_basic_date_point1207;
	        public static readonly BitSet _THE_in_basic_date_point1217;
	        public static readonly BitSet _WS_in_basic_date_point1219;
	        public static readonly BitSet _ordinal_in_basic_date_point1227;
	        public static readonly BitSet _WS_in_basic_date_point1229;
	        public static readonly BitSet _HALF_in_basic_date_point1231;
	        public static readonly BitSet _WS_in_basic_date_point1234;
	        public static readonly BitSet _OF_in_basic_date_point1236;
	        public static readonly BitSet _WS_in_basic_date_point1240;
	        public static readonly BitSet _qualified_year_in_basic_date_point1246;
	        public static readonly BitSet _THE_in_basic_date_point1256;
	        public static readonly BitSet _WS_in_basic_date_point1258;
	        /// <summary>
	        /// A _set_ field names a set element rather than a single token or rule reference. In
	        /// ANTLR 3, such an element matches any one of several token types at that position.
	        /// Here it sits between THE and WS sets at 1256 and 1268, and a second one appears at
	        /// 1613.
	        /// </summary>
	        public static readonly BitSet _set_in_basic_date_point1262;
	        public static readonly BitSet _WS_in_basic_date_point1268;
	        public static readonly BitSet _HALF_in_basic_date_point1270;
	        public static readonly BitSet _WS_in_basic_date_point1273;
	        public static readonly BitSet _OF_in_basic_date_point1275;
	        public static readonly BitSet _WS_in_basic_date_point1279;
	        public static readonly BitSet _qualified_year_in_basic_date_point1285;
	        public static readonly BitSet _THE_in_basic_date_point1295;
	        public static readonly BitSet _WS_in_basic_date_point1297;
	        public static readonly BitSet _ordinal_in_basic_date_point1305;
	        /// <summary>
	        /// uncertainty_separator is called from basic_date_point at 1308, 1314, 1374, 1422,
	        /// 1462, 1491, 1523 and 1634. The rule's own WS, SLASH and OR sets, 4454 to 4469, apply
	        /// inside it. These fields apply after it returns, one per call site.
	        /// </summary>
	        public static readonly BitSet _uncertainty_separator_in_basic_date_point1308;
	        public static readonly BitSet _DASH_in_basic_date_point1312;
	        public static readonly BitSet _uncertainty_separator_in_basic_date_point1314;
	        public static readonly BitSet _DASH_in_basic_date_point1318;
	        public static readonly BitSet _OR_in_basic_date_point1320;
	        public static readonly BitSet _WS_in_basic_date_point1322;
	        public static readonly BitSet _modifier_prefix_in_basic_date_point1330;
	        public static readonly BitSet _qualified_year_in_basic_date_point1338;
	        public static readonly BitSet _full_month_in_basic_date_point1351;
	        public static readonly BitSet _WS_in_basic_date_point1353;
	        public static readonly BitSet _day_of_month_in_basic_date_point1359;
	        public static readonly BitSet _COMMA_in_basic_date_point1361;
	        public static readonly BitSet _WS_in_basic_date_point1364;
	        public static readonly BitSet _qualified_year_in_basic_date_point1370;
	        public static readonly BitSet _uncertainty_separator_in_basic_date_point1374;
	        public static readonly BitSet _full_month_in_basic_date_point1380;
	        public static readonly BitSet _WS_in_basic_date_point1382;
	        public static readonly BitSet _day_of_month_in_basic_date_point1388;
	        public static readonly BitSet _COMMA_in_basic_date_point1390;
	        public static readonly BitSet _WS_in_basic_date_point1393;
	        public static readonly BitSet _qualified_year_in_basic_date_point1399;
	        public static readonly BitSet _full_month_in_basic_date_point1412;
	        public static readonly BitSet _WS_in_basic_date_point1414;
	        public static readonly BitSet _day_of_month_in_basic_date_point1420;
	        public static readonly BitSet _uncertainty_separator_in_basic_date_point1422;
	        public static readonly BitSet _day_of_month_in_basic_date_point1428;
	        public static readonly BitSet _COMMA_in_basic_date_point1430;
	        public static readonly BitSet _WS_in_basic_date_point1433;
	        public static readonly BitSet _qualified_year_in_basic_date_point1439;
	        public static readonly BitSet _full_month_in_basic_date_point1452;
	        public static readonly BitSet _WS_in_basic_date_point1454;
	        public static readonly BitSet _qualified_year_in_basic_date_point1460;
	        public static readonly BitSet _uncertainty_separator_in_basic_date_point1462;
	        public static readonly BitSet _full_month_in_basic_date_point1468;
	        public static readonly BitSet _WS_in_basic_date_point1470;
	        public static readonly BitSet _qualified_year_in_basic_date_point1476;
	        public static readonly BitSet _full_month_in_basic_date_point1489;
	        public static readonly BitSet _uncertainty_separator_in_basic_date_point1491;
	        public static readonly BitSet _full_month_in_basic_date_point1497;
	        public static readonly BitSet _COMMA_in_basic_date_point1499;
	        public static readonly BitSet _WS_in_basic_date_point1502;
	        public static readonly BitSet _qualified_year_in_basic_date_point1508;
	        public static readonly BitSet _qualified_year_in_basic_date_point1521;
	        public static readonly BitSet _uncertainty_separator_in_basic_date_point1523;
	        public static readonly BitSet _qualified_year_in_basic_date_point1529;
	        public static readonly BitSet _THE_in_basic_date_point1539;
	        public static readonly BitSet _WS_in_basic_date_point1541;
	        public static readonly BitSet _ordinal_in_basic_date_point1549;
	        public static readonly BitSet _WS_in_basic_date_point1551;
	        public static readonly BitSet _decade_in_basic_date_point1553;
	        public static readonly BitSet _WS_in_basic_date_point1555;
	        public static readonly BitSet _OF_in_basic_date_point1557;
	        public static readonly BitSet _WS_in_basic_date_point1559;
	        public static readonly BitSet _qualified_year_in_basic_date_point1565;
	        public static readonly BitSet _THE_in_basic_date_point1575;
	        public static readonly BitSet _WS_in_basic_date_point1577;
	        public static readonly BitSet _LAST_in_basic_date_point1581;
	        public static readonly BitSet _WS_in_basic_date_point1583;
	        public static readonly BitSet _decade_in_basic_date_point1585;
	        public static readonly BitSet _WS_in_basic_date_point1587;
	        public static readonly BitSet _OF_in_basic_date_point1589;
	        public static readonly BitSet _WS_in_basic_date_point1591;
	        public static readonly BitSet _qualified_year_in_basic_date_point1597;
	        public static readonly BitSet _THE_in_basic_date_point1607;
	        public static readonly BitSet _WS_in_basic_date_point1609;
	        public static readonly BitSet _set_in_basic_date_point1613;
	        public static readonly BitSet _WS_in_basic_date_point1619;
	        public static readonly BitSet _OF_in_basic_date_point1622;
	        public static readonly BitSet _WS_in_basic_date_point1624;
	        public static readonly BitSet _qualified_year_in_basic_date_point1632;
	        public static readonly BitSet _uncertainty_separator_in_basic_date_point1634;
	        public static readonly BitSet _qualified_year_in_basic_date_point1640;
	        /// <summary>
	        /// number is referenced at 1653, 1676, 1734 and 1751. number's own sets (3273 to 3312)
	        /// cover its four token alternatives, while these describe what may follow a number at
	        /// each place in basic_date_point.
	        /// </summary>
	        public static readonly BitSet _number_in_basic_date_point1653;
	        public static readonly BitSet _LETTER_H_in_basic_date_point1655;
	        public static readonly BitSet _WS_in_basic_date_point1657;
	        public static readonly BitSet _qualified_year_in_basic_date_point1663;
	        public static readonly BitSet _number_in_basic_date_point1676;
	        public static readonly BitSet _LETTER_Q_in_basic_date_point1678;
	        public static readonly BitSet _WS_in_basic_date_point1680;
	        public static readonly BitSet _qualified_year_in_basic_date_point1686;
	        public static readonly BitSet _qualified_year_in_basic_date_point1699;
	        public static readonly BitSet _THE_in_basic_date_point1709;
	        public static readonly BitSet _WS_in_basic_date_point1711;
	        public static readonly BitSet _year_word_in_basic_date_point1715;
	        public static readonly BitSet _WS_in_basic_date_point1717;
	        public static readonly BitSet _qualified_year_in_basic_date_point1723;
	        public static readonly BitSet _number_in_basic_date_point1734;
	        public static readonly BitSet _separated_number_in_basic_date_point1738;
	        /// <summary>
	        /// The last two basic_date_point references name
	        /// non_date_after_number_without_whitespace and non_date_after_number_with_whitespace.
	        /// Only the second is preceded by a WS set (1758), so the two calls are entered from
	        /// different token positions.
	        /// </summary>
	        public static readonly BitSet _non_date_after_number_without_whitespace_in_basic_date_point1741;
	        public static readonly BitSet _number_in_basic_date_point1751;
	        public static readonly BitSet _separated_number_in_basic_date_point1755;
	        public static readonly BitSet _WS_in_basic_date_point1758;
	        public static readonly BitSet _non_date_after_number_with_whitespace_in_basic_date_point1760;
	        /// <summary>
	        /// time has two sets, specific_time1783 and number1796. specific_time is also
	        /// referenced from basic_date_point (898) and special_date_point (2883), and each of
	        /// those three call sites has its own set. Recovery inside specific_time therefore
	        /// depends on which rule called it.
	        /// </summary>
	        public static readonly BitSet _specific_time_in_time1783;
	        public static readonly BitSet _number_in_time1796;
	        /// <summary>
	        /// The specific_time sets run as number, then optional COLON and number pairs, then WS
	        /// and twelve_hour_period. The COLON sets at 1843, 1876 and 1884 are distinct, since
	        /// each sits at its own place between number references.
	        /// </summary>
	        public static readonly BitSet _number_in_specific_time1819;
	        public static readonly BitSet _WS_in_specific_time1821;
	        public static readonly BitSet _twelve_hour_period_in_specific_time1828;
	        public static readonly BitSet _number_in_specific_time1841;
	        public static readonly BitSet _COLON_in_specific_time1843;
	        public static readonly BitSet _number_in_specific_time1849;
	        public static readonly BitSet _WS_in_specific_time1852;
	        public static readonly BitSet _twelve_hour_period_in_specific_time1859;
	        public static readonly BitSet _number_in_specific_time1874;
	        public static readonly BitSet _COLON_in_specific_time1876;
	        public static readonly BitSet _number_in_specific_time1882;
	        public static readonly BitSet _COLON_in_specific_time1884;
	        public static readonly BitSet _number_in_specific_time1890;
	        public static readonly BitSet _WS_in_specific_time1893;
	        public static readonly BitSet _twelve_hour_period_in_specific_time1900;
	        /// <summary>
	        /// twelve_hour_period names two lower-case elements, am and pm, each with one set. The
	        /// am and pm rules further down hold the token-level sets (4599 to 4632) used while
	        /// matching inside them.
	        /// </summary>
	        public static readonly BitSet _am_in_twelve_hour_period1922;
	        public static readonly BitSet _pm_in_twelve_hour_period1929;
	        /// <summary>
	        /// day_of_month refers to number (1948) and ordinal (1959). Its callers in date_range
	        /// and basic_date_point push their own day_of_month sets, so a set here covers only
	        /// what follows inside day_of_month itself.
	        /// </summary>
	        public static readonly BitSet _number_in_day_of_month1948;
	        public static readonly BitSet _ordinal_in_day_of_month1959;
	        /// <summary>
	        /// modifier_prefix refers to adjacent_modifier and spaced_modifier. Only the spaced
	        /// branch has a WS set after it (1993), so after spaced_modifier returns, a mismatch
	        /// where WS is expected is judged against _WS_in_modifier_prefix1993.
	        /// </summary>
	        public static readonly BitSet _adjacent_modifier_in_modifier_prefix1980;
	        public static readonly BitSet _spaced_modifier_in_modifier_prefix1991;
	        public static readonly BitSet _WS_in_modifier_prefix1993;
	        /// <summary>
	        /// spaced_modifier is the largest modifier group: about, AT and LEAST, THE with EARLY,
	        /// MIDDLE, MID, late and end, plus IN, OF and VERY. about appears twice (2010 and 2175)
	        /// and EARLY three times, each with its own set. Recovery at one EARLY never consults
	        /// another EARLY's set.
	        /// </summary>
	        public static readonly BitSet _about_in_spaced_modifier2010;
	        public static readonly BitSet _AT_in_spaced_modifier2017;
	        public static readonly BitSet _WS_in_spaced_modifier2019;
	        public static readonly BitSet _LEAST_in_spaced_modifier2021;
	        public static readonly BitSet _THE_in_spaced_modifier2029;
	        public static readonly BitSet _WS_in_spaced_modifier2031;
	        public static readonly BitSet _EARLY_in_spaced_modifier2035;
	        public static readonly BitSet _EARLY_in_spaced_modifier2042;
	        public static readonly BitSet _WS_in_spaced_modifier2044;
	        public static readonly BitSet _IN_in_spaced_modifier2046;
	        public static readonly BitSet _VERY_in_spaced_modifier2053;
	        public static readonly BitSet _WS_in_spaced_modifier2055;
	        public static readonly BitSet _EARLY_in_spaced_modifier2057;
	        public static readonly BitSet _WS_in_spaced_modifier2059;
	        public static readonly BitSet _IN_in_spaced_modifier2061;
	        public static readonly BitSet _THE_in_spaced_modifier2069;
	        public static readonly BitSet _WS_in_spaced_modifier2071;
	        public static readonly BitSet _BEGINNING_in_spaced_modifier2075;
	        public static readonly BitSet _WS_in_spaced_modifier2077;
	        public static readonly BitSet _OF_in_spaced_modifier2079;
	        public static readonly BitSet _THE_in_spaced_modifier2087;
	        public static readonly BitSet _WS_in_spaced_modifier2089;
	        public static readonly BitSet _MIDDLE_in_spaced_modifier2093;
	        public static readonly BitSet _THE_in_spaced_modifier2101;
	        public static readonly BitSet _WS_in_spaced_modifier2103;
	        public static readonly BitSet _MIDDLE_in_spaced_modifier2107;
	        public static readonly BitSet _WS_in_spaced_modifier2109;
	        public static readonly BitSet _OF_in_spaced_modifier2111;
	        public static readonly BitSet _THE_in_spaced_modifier2119;
	        public static readonly BitSet _WS_in_spaced_modifier2121;
	        public static readonly BitSet _MID_in_spaced_modifier2125;
	        public static readonly BitSet _THE_in_spaced_modifier2133;
	        public static readonly BitSet _WS_in_spaced_modifier2135;
	        /// <summary>
	        /// late (2139 and 2146) and end (2164 and 2183) are lower-case names referenced like
	        /// rules. Their sets are pushed around calls, while the upper-case names beside them
	        /// are matched directly through Match.
	        /// </summary>
	        public static readonly BitSet _late_in_spaced_modifier2139;
	        public static readonly BitSet _late_in_spaced_modifier2146;
	        public static readonly BitSet _WS_in_spaced_modifier2148;
	        public static readonly BitSet _IN_in_spaced_modifier2150;
	        public static readonly BitSet _THE_in_spaced_modifier2158;
	        public static readonly BitSet _WS_in_spaced_modifier2160;
	        public static readonly BitSet _end_in_spaced_modifier2164;
	        public static readonly BitSet _WS_in_spaced_modifier2166;
	        public static readonly BitSet _OF_in_spaced_modifier2168;
	        public static readonly BitSet _about_in_spaced_modifier2175;
	        public static readonly BitSet _WS_in_spaced_modifier2177;
	        public static readonly BitSet _THE_in_spaced_modifier2179;
	        public static readonly BitSet _WS_in_spaced_modifier2181;
	        public static readonly BitSet _end_in_spaced_modifier2183;
	        public static readonly BitSet _WS_in_spaced_modifier2185;
	        public static readonly BitSet _OF_in_spaced_modifier2187;
	        /// <summary>
	        /// MID appears in both spaced_modifier (2125) and adjacent_modifier (2211). Only the
	        /// adjacent one has a DASH set after it (2213). The two MID sets are not
	        /// interchangeable, because they describe different continuations.
	        /// </summary>
	        public static readonly BitSet _THE_in_adjacent_modifier2205;
	        public static readonly BitSet _WS_in_adjacent_modifier2207;
	        public static readonly BitSet _MID_in_adjacent_modifier2211;
	        public static readonly BitSet _DASH_in_adjacent_modifier2213;
	        /// <summary>
	        /// full_month pairs most long month names with a short form followed by a PERIOD set.
	        /// Every PERIOD field here is separate, one per short form. MAY has no short form or
	        /// PERIOD set, and September has two short forms, SEP and SEPT, each with its own
	        /// PERIOD.
	        /// </summary>
	        public static readonly BitSet _JANUARY_in_full_month2232;
	        public static readonly BitSet _JAN_in_full_month2236;
	        public static readonly BitSet _PERIOD_in_full_month2238;
	        public static readonly BitSet _FEBRUARY_in_full_month2248;
	        public static readonly BitSet _FEB_in_full_month2252;
	        public static readonly BitSet _PERIOD_in_full_month2254;
	        public static readonly BitSet _MARCH_in_full_month2264;
	        public static readonly BitSet _MAR_in_full_month2268;
	        public static readonly BitSet _PERIOD_in_full_month2270;
	        public static readonly BitSet _APRIL_in_full_month2280;
	        public static readonly BitSet _APR_in_full_month2284;
	        public static readonly BitSet _PERIOD_in_full_month2286;
	        public static readonly BitSet _MAY_in_full_month2296;
	        public static readonly BitSet _JUNE_in_full_month2305;
	        public static readonly BitSet _JUN_in_full_month2309;
	        public static readonly BitSet _PERIOD_in_full_month2311;
	        public static readonly BitSet _JULY_in_full_month2321;
	        public static readonly BitSet _JUL_in_full_month2325;
	        public static readonly BitSet _PERIOD_in_full_month2327;
	        public static readonly BitSet _AUGUST_in_full_month2337;
	        public static readonly BitSet _AUG_in_full_month2341;
	        public static readonly BitSet _PERIOD_in_full_month2343;
	        public static readonly BitSet _SEPTEMBER_in_full_month2353;
	        public static readonly BitSet _SEP_in_full_month2357;
	        public static readonly BitSet _PERIOD_in_full_month2359;
	        /// <summary>
	        /// SEPT and SEP are distinct token names with separate PERIOD sets (2359 and 2366).
	        /// Match compares token types, so each alternative can only be recovered with the set
	        /// declared for it.
	        /// </summary>
	        public static readonly BitSet _SEPT_in_full_month2364;
	        public static readonly BitSet _PERIOD_in_full_month2366;
	        public static readonly BitSet _OCTOBER_in_full_month2376;
	        public static readonly BitSet _OCT_in_full_month2380;
	        public static readonly BitSet _PERIOD_in_full_month2382;
	        public static readonly BitSet _NOVEMBER_in_full_month2392;
	        public static readonly BitSet _NOV_in_full_month2396;
	        public static readonly BitSet _PERIOD_in_full_month2398;
	        public static readonly BitSet _DECEMBER_in_full_month2408;
	        public static readonly BitSet _DEC_in_full_month2412;
	        public static readonly BitSet _PERIOD_in_full_month2414;
	        /// <summary>
	        /// qualified_year combines bc or ad with year, separated_number or number, in both
	        /// orders. One alternative wraps bc in LEFT_PAREN and RIGHT_PAREN sets (2528 and 2532).
	        /// A missing RIGHT_PAREN can be conjured by recovery only if the current token is a
	        /// member of _RIGHT_PAREN_in_qualified_year2532.
	        /// </summary>
	        public static readonly BitSet _bc_in_qualified_year2439;
	        public static readonly BitSet _WS_in_qualified_year2441;
	        public static readonly BitSet _year_in_qualified_year2447;
	        public static readonly BitSet _year_in_qualified_year2460;
	        public static readonly BitSet _WS_in_qualified_year2462;
	        public static readonly BitSet _bc_in_qualified_year2464;
	        public static readonly BitSet _ad_in_qualified_year2473;
	        public static readonly BitSet _WS_in_qualified_year2475;
	        public static readonly BitSet _year_in_qualified_year2481;
	        public static readonly BitSet _year_in_qualified_year2494;
	        public static readonly BitSet _WS_in_qualified_year2496;
	        public static readonly BitSet _ad_in_qualified_year2498;
	        public static readonly BitSet _year_in_qualified_year2511;
	        public static readonly BitSet _year_in_qualified_year2524;
	        public static readonly BitSet _WS_in_qualified_year2526;
	        public static readonly BitSet _LEFT_PAREN_in_qualified_year2528;
	        public static readonly BitSet _bc_in_qualified_year2530;
	        public static readonly BitSet _RIGHT_PAREN_in_qualified_year2532;
	        public static readonly BitSet _separated_number_in_qualified_year2545;
	        public static readonly BitSet _WS_in_qualified_year2547;
	        public static readonly BitSet _bc_in_qualified_year2549;
	        public static readonly BitSet _bc_in_qualified_year2558;
	        public static readonly BitSet _WS_in_qualified_year2560;
	        public static readonly BitSet _separated_number_in_qualified_year2566;
	        public static readonly BitSet _separated_number_in_qualified_year2579;
	        public static readonly BitSet _WS_in_qualified_year2581;
	        public static readonly BitSet _ad_in_qualified_year2583;
	        public static readonly BitSet _ad_in_qualified_year2592;
	        public static readonly BitSet _WS_in_qualified_year2594;
	        public static readonly BitSet _separated_number_in_qualified_year2600;
	        public static readonly BitSet _separated_number_in_qualified_year2613;
	        public static readonly BitSet _bc_in_qualified_year2622;
	        public static readonly BitSet _number_in_qualified_year2628;
	        public static readonly BitSet _number_in_qualified_year2641;
	        public static readonly BitSet _bc_in_qualified_year2643;
	        public static readonly BitSet _ad_in_qualified_year2652;
	        public static readonly BitSet _number_in_qualified_year2658;
	        public static readonly BitSet _number_in_qualified_year2671;
	        public static readonly BitSet _ad_in_qualified_year2673;
	        /// <summary>
	        /// year refers to number, THE, APOSTROPHE, LETTER_S, decade, century, ordinal, DASH and
	        /// millennium. APOSTROPHE and LETTER_S appear three times each, and every occurrence
	        /// has its own set.
	        /// </summary>
	        public static readonly BitSet _number_in_year2697;
	        public static readonly BitSet _THE_in_year2707;
	        public static readonly BitSet _WS_in_year2709;
	        public static readonly BitSet _number_in_year2717;
	        public static readonly BitSet _APOSTROPHE_in_year2719;
	        public static readonly BitSet _LETTER_S_in_year2722;
	        public static readonly BitSet _WS_in_year2724;
	        public static readonly BitSet _decade_in_year2726;
	        public static readonly BitSet _THE_in_year2736;
	        public static readonly BitSet _WS_in_year2738;
	        public static readonly BitSet _number_in_year2746;
	        public static readonly BitSet _APOSTROPHE_in_year2748;
	        public static readonly BitSet _LETTER_S_in_year2751;
	        public static readonly BitSet _WS_in_year2753;
	        public static readonly BitSet _century_in_year2755;
	        public static readonly BitSet _THE_in_year2765;
	        public static readonly BitSet _WS_in_year2767;
	        public static readonly BitSet _number_in_year2775;
	        public static readonly BitSet _APOSTROPHE_in_year2777;
	        public static readonly BitSet _LETTER_S_in_year2780;
	        public static readonly BitSet _THE_in_year2790;
	        public static readonly BitSet _WS_in_year2792;
	        public static readonly BitSet _ordinal_in_year2800;
	        /// <summary>
	        /// The two DASH sets in year, 2803 and 2811, and their WS neighbours at 2807 and 2813,
	        /// are all separate. The set passed to Match for one DASH must be the one declared for
	        /// that DASH's place.
	        /// </summary>
	        public static readonly BitSet _DASH_in_year2803;
	        public static readonly BitSet _WS_in_year2807;
	        public static readonly BitSet _DASH_in_year2811;
	        public static readonly BitSet _WS_in_year2813;
	        public static readonly BitSet _century_in_year2816;
	        public static readonly BitSet _THE_in_year2826;
	        public static readonly BitSet _WS_in_year2828;
	        public static readonly BitSet _ordinal_in_year2836;
	        public static readonly BitSet _WS_in_year2838;
	        public static readonly BitSet _millennium_in_year2840;
	        /// <summary>
	        /// special_date_point has three references: modifier_prefix, special_qualified_year and
	        /// specific_time. It mirrors date_point's first two sets, but its second call goes to
	        /// special_qualified_year instead of basic_date_point.
	        /// </summary>
	        public static readonly BitSet _modifier_prefix_in_special_date_point2863;
	        public static readonly BitSet _special_qualified_year_in_special_date_point2870;
	        public static readonly BitSet _specific_time_in_special_date_point2883;
	        /// <summary>
	        /// special_qualified_year places bc or ad before or after special_year, with WS sets
	        /// between. special_year appears four times (2904, 2925, 2938, 2955), each with its own
	        /// follow set for its own call.
	        /// </summary>
	        public static readonly BitSet _special_year_in_special_qualified_year2904;
	        public static readonly BitSet _WS_in_special_qualified_year2906;
	        public static readonly BitSet _bc_in_special_qualified_year2908;
	        public static readonly BitSet _ad_in_special_qualified_year2917;
	        public static readonly BitSet _WS_in_special_qualified_year2919;
	        public static readonly BitSet _special_year_in_special_qualified_year2925;
	        public static readonly BitSet _special_year_in_special_qualified_year2938;
	        public static readonly BitSet _WS_in_special_qualified_year2940;
	        public static readonly BitSet _ad_in_special_qualified_year2942;
	        public static readonly BitSet _special_year_in_special_qualified_year2955;
	        /// <summary>
	        /// special_year refers to four_or_less_digit_cardinal, and to THE followed by
	        /// decade_in_words, century_in_words or millennium_in_words. Each THE and WS pair has
	        /// its own sets (2988 to 3030).
	        /// </summary>
	        public static readonly BitSet _four_or_less_digit_cardinal_in_special_year2978;
	        public static readonly BitSet _THE_in_special_year2988;
	        public static readonly BitSet _WS_in_special_year2990;
	        public static readonly BitSet _decade_in_words_in_special_year2998;
	        public static readonly BitSet _THE_in_special_year3008;
	        public static readonly BitSet _WS_in_special_year3010;
	        public static readonly BitSet _century_in_words_in_special_year3018;
	        public static readonly BitSet _THE_in_special_year3028;
	        public static readonly BitSet _WS_in_special_year3030;
	        public static readonly BitSet _millennium_in_words_in_special_year3038;
	        /// <summary>
	        /// millennium_in_words and century_in_words have the same shape:
	        /// two_or_one_digit_cardinal, a set element, then THOUSANDS or HUNDREDS. Their sets are
	        /// kept apart because the rule named after _in_ differs.
	        /// </summary>
	        public static readonly BitSet _two_or_one_digit_cardinal_in_millennium_in_words3061;
	        public static readonly BitSet _set_in_millennium_in_words3063;
	        public static readonly BitSet _THOUSANDS_in_millennium_in_words3071;
	        public static readonly BitSet _two_or_one_digit_cardinal_in_century_in_words3094;
	        public static readonly BitSet _set_in_century_in_words3096;
	        public static readonly BitSet _HUNDREDS_in_century_in_words3104;
	        /// <summary>
	        /// decade_in_words refers to tens_decade twice (3127 and 3162). Between them run
	        /// two_or_one_digit_cardinal, WS, DASH, WS, HUNDRED and WS sets, each at its own
	        /// position.
	        /// </summary>
	        public static readonly BitSet _tens_decade_in_decade_in_words3127;
	        public static readonly BitSet _two_or_one_digit_cardinal_in_decade_in_words3140;
	        public static readonly BitSet _WS_in_decade_in_words3143;
	        public static readonly BitSet _DASH_in_decade_in_words3147;
	        public static readonly BitSet _WS_in_decade_in_words3151;
	        public static readonly BitSet _HUNDRED_in_decade_in_words3153;
	        public static readonly BitSet _WS_in_decade_in_words3155;
	        public static readonly BitSet _tens_decade_in_decade_in_words3162;
	        /// <summary>
	        /// ordinal takes a number with ordinal_suffix and PERIOD, a one-digit or two-digit
	        /// ordinal, or cardinal_decile joined to one_digit_ordinal by WS (3226) or DASH (3245).
	        /// one_digit_ordinal is referenced three times here, so its three sets describe three
	        /// different continuations.
	        /// </summary>
	        public static readonly BitSet _number_in_ordinal3186;
	        public static readonly BitSet _ordinal_suffix_in_ordinal3188;
	        public static readonly BitSet _PERIOD_in_ordinal3190;
	        public static readonly BitSet _one_digit_ordinal_in_ordinal3202;
	        public static readonly BitSet _two_digit_ordinal_in_ordinal3213;
	        public static readonly BitSet _cardinal_decile_in_ordinal3224;
	        public static readonly BitSet _WS_in_ordinal3226;
	        public static readonly BitSet _one_digit_ordinal_in_ordinal3232;
	        public static readonly BitSet _cardinal_decile_in_ordinal3243;
	        public static readonly BitSet _DASH_in_ordinal3245;
	        public static readonly BitSet _one_digit_ordinal_in_ordinal3251;
	        /// <summary>
	        /// number has four token alternatives: ONE_DIGIT_NUMBER, TWO_DIGIT_NUMBER,
	        /// THREE_DIGIT_NUMBER and LONG_NUMBER. BitSet membership is by token type, so for each
	        /// set, Member asks only whether the next token's type is a bit in it.
	        /// </summary>
	        public static readonly BitSet _ONE_DIGIT_NUMBER_in_number3273;
	        public static readonly BitSet _TWO_DIGIT_NUMBER_in_number3286;
	        public static readonly BitSet _THREE_DIGIT_NUMBER_in_number3299;
	        public static readonly BitSet _LONG_NUMBER_in_number3312;
	        /// <summary>
	        /// four_or_less_digit_cardinal refers to three_or_less_digit_cardinal and
	        /// four_digit_cardinal. The deeper number-word rules below each add one more layer to
	        /// the follow stack while they run.
	        /// </summary>
	        public static readonly BitSet _three_or_less_digit_cardinal_in_four_or_less_digit_cardinal3335;
	        public static readonly BitSet _four_digit_cardinal_in_four_or_less_digit_cardinal3346;
	        /// <summary>
	        /// four_digit_cardinal combines three_or_less_digit_cardinal with THOUSAND and an
	        /// optional WS AND WS run. THOUSAND appears four times (3371, 3403, 3412, 3429), and
	        /// three_or_less_digit_cardinal appears four times, each with its own set.
	        /// </summary>
	        public static readonly BitSet _three_or_less_digit_cardinal_in_four_digit_cardinal3367;
	        public static readonly BitSet _WS_in_four_digit_cardinal3369;
	        public static readonly BitSet _THOUSAND_in_four_digit_cardinal3371;
	        public static readonly BitSet _WS_in_four_digit_cardinal3374;
	        public static readonly BitSet _AND_in_four_digit_cardinal3376;
	        public static readonly BitSet _WS_in_four_digit_cardinal3380;
	        public static readonly BitSet _three_or_less_digit_cardinal_in_four_digit_cardinal3386;
	        public static readonly BitSet _three_or_less_digit_cardinal_in_four_digit_cardinal3399;
	        public static readonly BitSet _WS_in_four_digit_cardinal3401;
	        public static readonly BitSet _THOUSAND_in_four_digit_cardinal3403;
	        public static readonly BitSet _THOUSAND_in_four_digit_cardinal3412;
	        public static readonly BitSet _WS_in_four_digit_cardinal3414;
	        public static readonly BitSet _three_or_less_digit_cardinal_in_four_digit_cardinal3420;
	        public static readonly BitSet _THOUSAND_in_four_digit_cardinal3429;
	        /// <summary>
	        /// three_or_less_digit_cardinal refers to two_or_one_digit_cardinal and
	        /// three_digit_cardinal, one set each. These are the sets in force after those calls
	        /// return inside this rule.
	        /// </summary>
	        public static readonly BitSet _two_or_one_digit_cardinal_in_three_or_less_digit_cardinal3452;
	        public static readonly BitSet _three_digit_cardinal_in_three_or_less_digit_cardinal3463;
	        /// <summary>
	        /// three_digit_cardinal mirrors four_digit_cardinal one level down:
	        /// two_or_one_digit_cardinal, HUNDRED, then optional WS AND WS. HUNDRED has four sets
	        /// (3488, 3520, 3550, 3567), and two_digit_cardinal appears once (3541).
	        /// </summary>
	        public static readonly BitSet _two_or_one_digit_cardinal_in_three_digit_cardinal3484;
	        public static readonly BitSet _WS_in_three_digit_cardinal3486;
	        public static readonly BitSet _HUNDRED_in_three_digit_cardinal3488;
	        public static readonly BitSet _WS_in_three_digit_cardinal3491;
	        public static readonly BitSet _AND_in_three_digit_cardinal3493;
	        public static readonly BitSet _WS_in_three_digit_cardinal3497;
	        public static readonly BitSet _two_or_one_digit_cardinal_in_three_digit_cardinal3503;
	        public static readonly BitSet _two_or_one_digit_cardinal_in_three_digit_cardinal3516;
	        public static readonly BitSet _WS_in_three_digit_cardinal3518;
	        public static readonly BitSet _HUNDRED_in_three_digit_cardinal3520;
	        public static readonly BitSet _two_or_one_digit_cardinal_in_three_digit_cardinal3533;
	        public static readonly BitSet _WS_in_three_digit_cardinal3535;
	        public static readonly BitSet _two_digit_cardinal_in_three_digit_cardinal3541;
	        public static readonly BitSet _HUNDRED_in_three_digit_cardinal3550;
	        public static readonly BitSet _WS_in_three_digit_cardinal3552;
	        public static readonly BitSet _two_or_one_digit_cardinal_in_three_digit_cardinal3558;
	        public static readonly BitSet _HUNDRED_in_three_digit_cardinal3567;
	        /// <summary>
	        /// two_or_one_digit_cardinal refers to one_digit_cardinal and two_digit_cardinal. In a
	        /// nested call such as four_digit_cardinal, then three_digit_cardinal, then this rule,
	        /// the stack holds one set from each layer. An exact follow walks outward while each
	        /// set contains the end-of-rule marker, and stops at the first set without it.
	        /// </summary>
	        public static readonly BitSet _one_digit_cardinal_in_two_or_one_digit_cardinal3590;
	        public static readonly BitSet _two_digit_cardinal_in_two_or_one_digit_cardinal3601;
	        /// <summary>
	        /// two_digit_cardinal refers to tens_cardinal, cardinal_decile twice (3635 and 3662), a
	        /// set element (3637) and one_digit_cardinal. The two cardinal_decile sets are separate
	        /// because one is followed by the set element and the other is not.
	        /// </summary>
	        public static readonly BitSet _tens_cardinal_in_two_digit_cardinal3622;
	        public static readonly BitSet _cardinal_decile_in_two_digit_cardinal3635;
	        public static readonly BitSet _set_in_two_digit_cardinal3637;
	        public static readonly BitSet _one_digit_cardinal_in_two_digit_cardinal3649;
	        public static readonly BitSet _cardinal_decile_in_two_digit_cardinal3662;
	        /// <summary>
	        /// separated_number has a set element followed by COMMA and THREE_DIGIT_NUMBER sets.
	        /// THREE_DIGIT_NUMBER is a token name also used in number (3299), but the two sets
	        /// differ because the rule named after _in_ differs.
	        /// </summary>
	        public static readonly BitSet _set_in_separated_number3691;
	        public static readonly BitSet _COMMA_in_separated_number3708;
	        public static readonly BitSet _THREE_DIGIT_NUMBER_in_separated_number3714;
	        /// <summary>
	        /// one_digit_ordinal and two_digit_ordinal give each ordinal word token its own set.
	        /// Both NINTEENTH and NINETEENTH appear as separate token names with separate sets
	        /// (3880 and 3887).
	        /// </summary>
	        public static readonly BitSet _FIRST_in_one_digit_ordinal3738;
	        public static readonly BitSet _LST_in_one_digit_ordinal3745;
	        public static readonly BitSet _SECOND_in_one_digit_ordinal3752;
	        public static readonly BitSet _THIRD_in_one_digit_ordinal3759;
	        public static readonly BitSet _FOURTH_in_one_digit_ordinal3766;
	        public static readonly BitSet _FIFTH_in_one_digit_ordinal3773;
	        public static readonly BitSet _SIXTH_in_one_digit_ordinal3780;
	        public static readonly BitSet _SEVENTH_in_one_digit_ordinal3787;
	        public static readonly BitSet _EIGHTH_in_one_digit_ordinal3794;
	        public static readonly BitSet _NINTH_in_one_digit_ordinal3801;
	        public static readonly BitSet _TENTH_in_two_digit_ordinal3817;
	        public static readonly BitSet _ELEVENTH_in_two_digit_ordinal3824;
	        public static readonly BitSet _TWELFTH_in_two_digit_ordinal3831;
	        public static readonly BitSet _THIRTEENTH_in_two_digit_ordinal3838;
	        public static readonly BitSet _FOURTEENTH_in_two_digit_ordinal3845;
	        public static readonly BitSet _FIFTEENTH_in_two_digit_ordinal3852;
	        public static readonly BitSet _SIXTEENTH_in_two_digit_ordinal3859;
	        public static readonly BitSet _SEVENTEENTH_in_two_digit_ordinal3866;
	        public static readonly BitSet _EIGHTEENTH_in_two_digit_ordinal3873;
	        public static readonly BitSet _NINTEENTH_in_two_digit_ordinal3880;
	        public static readonly BitSet _NINETEENTH_in_two_digit_ordinal3887;
	        public static readonly BitSet _TWENTIETH_in_two_digit_ordinal3894;
	        public static readonly BitSet _THIRTIETH_in_two_digit_ordinal3901;
	        public static readonly BitSet _FOURTIETH_in_two_digit_ordinal3908;
	        public static readonly BitSet _FIFTIETH_in_two_digit_ordinal3915;
	        public static readonly BitSet _SIXTIETH_in_two_digit_ordinal3922;
	        public static readonly BitSet _SEVENTIETH_in_two_digit_ordinal3929;
	        public static readonly BitSet _EIGHTIETH_in_two_digit_ordinal3936;
	        public static readonly BitSet _NINETIETH_in_two_digit_ordinal3943;
	        /// <summary>
	        /// tens_cardinal, cardinal_decile and one_digit_cardinal each hold one set per word
	        /// token: ten for tens_cardinal, eight for cardinal_decile and nine for
	        /// one_digit_cardinal. In each rule, the token alternatives are alternatives of one
	        /// choice.
	        /// </summary>
	        public static readonly BitSet _TEN_in_tens_cardinal3960;
	        public static readonly BitSet _ELEVEN_in_tens_cardinal3967;
	        public static readonly BitSet _TWELVE_in_tens_cardinal3974;
	        public static readonly BitSet _THIRTEEN_in_tens_cardinal3981;
	        public static readonly BitSet _FOURTEEN_in_tens_cardinal3988;
	        public static readonly BitSet _FIFTEEN_in_tens_cardinal3995;
	        public static readonly BitSet _SIXTEEN_in_tens_cardinal4002;
	        public static readonly BitSet _SEVENTEEN_in_tens_cardinal4009;
	        public static readonly BitSet _EIGHTEEN_in_tens_cardinal4016;
	        public static readonly BitSet _NINETEEN_in_tens_cardinal4023;
	        public static readonly BitSet _TWENTY_in_cardinal_decile4040;
	        public static readonly BitSet _THIRTY_in_cardinal_decile4047;
	        public static readonly BitSet _FORTY_in_cardinal_decile4054;
	        public static readonly BitSet _FIFTY_in_cardinal_decile4061;
	        public static readonly BitSet _SIXTY_in_cardinal_decile4068;
	        public static readonly BitSet _SEVENTY_in_cardinal_decile4075;
	        public static readonly BitSet _EIGHTY_in_cardinal_decile4082;
	        public static readonly BitSet _NINETY_in_cardinal_decile4089;
	        public static readonly BitSet _ONE_in_one_digit_cardinal4106;
	        public static readonly BitSet _TWO_in_one_digit_cardinal4113;
	        public static readonly BitSet _THREE_in_one_digit_cardinal4120;
	        public static readonly BitSet _FOUR_in_one_digit_cardinal4127;
	        public static readonly BitSet _FIVE_in_one_digit_cardinal4134;
	        public static readonly BitSet _SIX_in_one_digit_cardinal4141;
	        public static readonly BitSet _SEVEN_in_one_digit_cardinal4148;
	        public static readonly BitSet _EIGHT_in_one_digit_cardinal4155;
	        public static readonly BitSet _NINE_in_one_digit_cardinal4162;
	        /// <summary>
	        /// tens_decade has nine token sets, TENS through NINETIES. It is referenced from
	        /// decade_in_words at 3127 and 3162, and those two calls carry their own follow sets.
	        /// </summary>
	        public static readonly BitSet _TENS_in_tens_decade4179;
	        public static readonly BitSet _TWENTIES_in_tens_decade4186;
	        public static readonly BitSet _THIRTIES_in_tens_decade4193;
	        public static readonly BitSet _FORTIES_in_tens_decade4200;
	        public static readonly BitSet _FIFTIES_in_tens_decade4207;
	        public static readonly BitSet _SIXTIES_in_tens_decade4214;
	        public static readonly BitSet _SEVENTIES_in_tens_decade4221;
	        public static readonly BitSet _EIGHTIES_in_tens_decade4228;
	        public static readonly BitSet _NINETIES_in_tens_decade4235;
	        /// <summary>
	        /// season refers to basic_season twice (4317 and 4330). The second is followed by WS,
	        /// LEFT_PAREN, SOUTHERN, WS, HEMISPHERE, AUSTRAL and RIGHT_PAREN sets. The two
	        /// basic_season sets differ because only the second is followed by that parenthesized
	        /// run.
	        /// </summary>
	        public static readonly BitSet _basic_season_in_season4317;
	        public static readonly BitSet _basic_season_in_season4330;
	        public static readonly BitSet _WS_in_season4332;
	        public static readonly BitSet _LEFT_PAREN_in_season4334;
	        public static readonly BitSet _SOUTHERN_in_season4337;
	        public static readonly BitSet _WS_in_season4339;
	        public static readonly BitSet _HEMISPHERE_in_season4341;
	        public static readonly BitSet _AUSTRAL_in_season4345;
	        public static readonly BitSet _RIGHT_PAREN_in_season4348;
	        /// <summary>
	        /// basic_season has WINTER, SPRING and SUMMER token sets plus a set element (4388). The
	        /// set element matches any one of several token types at that last position.
	        /// </summary>
	        public static readonly BitSet _WINTER_in_basic_season4367;
	        public static readonly BitSet _SPRING_in_basic_season4374;
	        public static readonly BitSet _SUMMER_in_basic_season4381;
	        public static readonly BitSet _set_in_basic_season4388;
	        /// <summary>
	        /// range_separator has two shapes: WS, DASH, WS, or WS, to, WS. Callers in date_range
	        /// push their own range_separator sets, so these six sets apply only inside the
	        /// separator.
	        /// </summary>
	        public static readonly BitSet _WS_in_range_separator4428;
	        public static readonly BitSet _DASH_in_range_separator4431;
	        public static readonly BitSet _WS_in_range_separator4433;
	        public static readonly BitSet _WS_in_range_separator4439;
	        public static readonly BitSet _to_in_range_separator4441;
	        public static readonly BitSet _WS_in_range_separator4443;
	        /// <summary>
	        /// uncertainty_separator mirrors range_separator, with SLASH or OR between optional WS
	        /// sets. Each of the six sets is bound to one place, so the WS before SLASH and the WS
	        /// before OR are separate objects.
	        /// </summary>
	        public static readonly BitSet _WS_in_uncertainty_separator4454;
	        public static readonly BitSet _SLASH_in_uncertainty_separator4457;
	        public static readonly BitSet _WS_in_uncertainty_separator4459;
	        public static readonly BitSet _WS_in_uncertainty_separator4465;
	        public static readonly BitSet _OR_in_uncertainty_separator4467;
	        public static readonly BitSet _WS_in_uncertainty_separator4469;
	        /// <summary>
	        /// circa has three alternatives, CIRCA, CA with PERIOD, and LETTER_C with PERIOD, each
	        /// with its own set. The two PERIOD sets, 4489 and 4499, are distinct because they
	        /// follow different tokens.
	        /// </summary>
	        public static readonly BitSet _CIRCA_in_circa4480;
	        public static readonly BitSet _CA_in_circa4487;
	        public static readonly BitSet _PERIOD_in_circa4489;
	        public static readonly BitSet _LETTER_C_in_circa4497;
	        public static readonly BitSet _PERIOD_in_circa4499;
	        /// <summary>
	        /// ad has the most PERIOD sets of the short-form rules: after AD, LETTER_A, LETTER_D,
	        /// CE, LETTER_C and LETTER_E. The WS sets at 4520 and 4540 sit between the two letters
	        /// of a spaced form.
	        /// </summary>
	        public static readonly BitSet _AD_in_ad4509;
	        public static readonly BitSet _PERIOD_in_ad4511;
	        public static readonly BitSet _LETTER_A_in_ad4516;
	        public static readonly BitSet _PERIOD_in_ad4518;
	        public static readonly BitSet _WS_in_ad4520;
	        public static readonly BitSet _LETTER_D_in_ad4523;
	        public static readonly BitSet _PERIOD_in_ad4525;
	        public static readonly BitSet _CE_in_ad4529;
	        public static readonly BitSet _PERIOD_in_ad4531;
	        public static readonly BitSet _LETTER_C_in_ad4536;
	        public static readonly BitSet _PERIOD_in_ad4538;
	        public static readonly BitSet _WS_in_ad4540;
	        public static readonly BitSet _LETTER_E_in_ad4543;
	        public static readonly BitSet _PERIOD_in_ad4545;
	        /// <summary>
	        /// bc mirrors ad, with BC, LETTER_B, LETTER_C, LETTER_E and BCE, and a PERIOD set after
	        /// each. LETTER_C appears in circa, ad, bc and century, and every occurrence has its
	        /// own set because the rule named after _in_ differs.
	        /// </summary>
	        public static readonly BitSet _BC_in_bc4557;
	        public static readonly BitSet _PERIOD_in_bc4559;
	        public static readonly BitSet _LETTER_B_in_bc4564;
	        public static readonly BitSet _PERIOD_in_bc4566;
	        public static readonly BitSet _WS_in_bc4568;
	        public static readonly BitSet _LETTER_C_in_bc4571;
	        public static readonly BitSet _PERIOD_in_bc4573;
	        public static readonly BitSet _LETTER_E_in_bc4576;
	        public static readonly BitSet _PERIOD_in_bc4578;
	        public static readonly BitSet _BCE_in_bc4584;
	        public static readonly BitSet _PERIOD_in_bc4586;
	        /// <summary>
	        /// am and pm each have a two-letter token, or LETTER_A or LETTER_P, PERIOD, WS,
	        /// LETTER_M and PERIOD. LETTER_M appears in both with separate sets, since it follows a
	        /// different letter in each rule.
	        /// </summary>
	        public static readonly BitSet _AM_in_am4599;
	        public static readonly BitSet _LETTER_A_in_am4603;
	        public static readonly BitSet _PERIOD_in_am4605;
	        public static readonly BitSet _WS_in_am4607;
	        public static readonly BitSet _LETTER_M_in_am4610;
	        public static readonly BitSet _PERIOD_in_am4612;
	        public static readonly BitSet _PM_in_pm4619;
	        public static readonly BitSet _LETTER_P_in_pm4623;
	        public static readonly BitSet _PERIOD_in_pm4625;
	        public static readonly BitSet _WS_in_pm4627;
	        public static readonly BitSet _LETTER_M_in_pm4630;
	        public static readonly BitSet _PERIOD_in_pm4632;
	        /// <summary>
	        /// century has CENTURY, CENTURIES, CENT, CENTS and LETTER_C alternatives, with a PERIOD
	        /// set after CENT, CENTS and LETTER_C. It is referenced from year at 2755 and 2816, and
	        /// each of those calls has its own follow set.
	        /// </summary>
	        public static readonly BitSet _CENTURY_in_century4643;
	        public static readonly BitSet _CENTURIES_in_century4647;
	        public static readonly BitSet _CENT_in_century4651;
	        public static readonly BitSet _PERIOD_in_century4653;
	        public static readonly BitSet _CENTS_in_century4658;
	        public static readonly BitSet _PERIOD_in_century4660;
	        public static readonly BitSet _LETTER_C_in_century4669;
	        public static readonly BitSet _PERIOD_in_century4671;
	        /// <summary>
	        /// millennium starts with a set element, then ML, MIL and MILL, with PERIOD sets after
	        /// MIL and MILL. It is referenced from year at 2840.
	        /// </summary>
	        public static readonly BitSet _set_in_millennium4682;
	        public static readonly BitSet _ML_in_millennium4704;
	        public static readonly BitSet _MIL_in_millennium4708;
	        public static readonly BitSet _PERIOD_in_millennium4710;
	        public static readonly BitSet _MILL_in_millennium4715;
	        public static readonly BitSet _PERIOD_in_millennium4717;
	        /// <summary>
	        /// decade has DEC with PERIOD and DECADE. DEC is also a token name in full_month
	        /// (2412), but that set belongs to full_month and is not used here.
	        /// </summary>
	        public static readonly BitSet _DEC_in_decade4730;
	        public static readonly BitSet _PERIOD_in_decade4732;
	        public static readonly BitSet _DECADE_in_decade4737;
	        /// <summary>
	        /// year_word is a single set element. Its callers in date_range (678 and 710) and
	        /// basic_date_point (1715) each push their own year_word set.
	        /// </summary>
	        public static readonly BitSet _set_in_year_word4748;
	        /// <summary>
	        /// about lists eight alternatives: AROUND, ABOUT, AFTER, APPROXIMATELY, circa, NEAR,
	        /// TOWARD and TOWARDS. Seven are token names matched through Match with these sets, and
	        /// circa is lower-case and referenced like a rule. It is the only lower-case name in
	        /// this group, so only its set is pushed around a call.
	        /// </summary>
	        public static readonly BitSet _AROUND_in_about4776;
	        public static readonly BitSet _ABOUT_in_about4780;
	        public static readonly BitSet _AFTER_in_about4784;
	        public static readonly BitSet _APPROXIMATELY_in_about4788;
	        public static readonly BitSet _circa_in_about4792;
	        public static readonly BitSet _NEAR_in_about4796;
	        public static readonly BitSet _TOWARD_in_about4800;
	        public static readonly BitSet _TOWARDS_in_about4804;
	    }

	    #endregion
	}
}
