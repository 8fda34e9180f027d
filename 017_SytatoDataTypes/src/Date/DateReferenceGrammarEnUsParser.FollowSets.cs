/*
 * Defines, in a private nested class of the partial parser DateReferenceGrammarEnUsParser, one
 * static read-only Antlr.Runtime BitSet per grammar position, each listing the token types allowed
 * right after that position. In the ANTLR 3 runtime such follow sets are passed to Match and
 * PushFollow. On a syntax error the recognizer combines the stacked sets to choose tokens to
 * resynchronise on, or to decide whether one token can be skipped or assumed. The sets are built
 * once, when the nested class is initialised, and every parser instance shares the same objects.
 * No call order is involved; the data is fixed at initialisation.
 */
namespace   Sytato.DataTypes.Date {
using Antlr.Runtime;

internal partial class DateReferenceGrammarEnUsParser : DateReferenceGrammarParserBase
{
	/// <summary>
	/// Private and static, so only code inside DateReferenceGrammarEnUsParser can name these sets,
	/// and no instance of Follow is ever created. The field initialisers run as a type initialiser
	/// no later than the first field access, so the first parse pays for building all the arrays.
	/// readonly fixes each reference but not the BitSet contents: an Antlr.Runtime BitSet is
	/// mutable, so an in-place change to one of these objects would show up for every parser that
	/// shares it.
	/// </summary>
	private static class Follow
	{
		/// <summary>
		/// Each name reads as element, then _in_, then rule, then a position number that tells
		/// repeated uses of one element apart. Bit b of word w stands for token type 64*w + b. The
		/// value 0x2 sets only bit 1, which is the end-of-rule token type in the ANTLR 3 runtime:
		/// the element here can end the rule, so recovery has to look at what the calling rule
		/// expects next.
		/// </summary>
		public static readonly BitSet _date_point_in_date117 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _special_date_point_in_date130 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _date_range_in_date143 = new BitSet(new ulong[]{0x0000000000000002UL});
		/// <summary>
		/// All four date fields hold the end-of-rule bit alone, so in each of them the sub-rule is
		/// the last element of its alternative and recovery falls back wholly on the caller's
		/// follow set.
		/// </summary>
		public static readonly BitSet _ordinal_in_date156 = new BitSet(new ulong[]{0x0000000000000002UL});
		/// <summary>
		/// Four words cover token types 0 to 255, but only bit 18 of the fourth word is set
		/// (0x40000, or 262144), called the last-word bit below. After this element exactly one
		/// token type is expected, so a mismatch here offers recovery no other token to consider.
		/// </summary>
		public static readonly BitSet _FROM_in_date_range176 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		/// <summary>
		/// A wide set with bits in all four words: any token that can open the element after this
		/// WS-named position is accepted. The same four values are built again for
		/// _range_separator_in_date_range188, _WS_in_date_range245 and _WS_in_date_range257, but
		/// each new BitSet is its own object, so changing one would leave the others alone.
		/// </summary>
		public static readonly BitSet _WS_in_date_range178 = new BitSet(new ulong[]{5683380726842391664UL,15186278131347484734UL,4095633768222296307UL,1762719UL});
		/// <summary>
		/// Two bits: bit 34 of the first word (0x400000000, or 17179869184) and the last-word bit.
		/// No end-of-rule bit is present, so the same date_point sub-rule cannot finish the rule at
		/// position 186, unlike at 194.
		/// </summary>
		public static readonly BitSet _date_point_in_date_range186 = new BitSet(new ulong[]{0x0000000400000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		public static readonly BitSet _range_separator_in_date_range188 = new BitSet(new ulong[]{5683380726842391664UL,15186278131347484734UL,4095633768222296307UL,1762719UL});
		/// <summary>
		/// End-of-rule only: at position 194 the date point closes the alternative. The trailing
		/// numbers are what let the two date_point positions in this alternative carry different
		/// sets.
		/// </summary>
		public static readonly BitSet _date_point_in_date_range194 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _BETWEEN_in_date_range203 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		/// <summary>
		/// A three-word array: with no fourth word, no token type from 192 to 255 is in the set.
		/// These exact values recur in _WS_in_date_range217, _ordinal_in_date_range522,
		/// _WS_in_basic_date_point789 and others, and in each of these the next field is named for
		/// a full_month element.
		/// </summary>
		public static readonly BitSet _WS_in_date_range205 = new BitSet(new ulong[]{6755571239852032UL,15393163046912UL,14680304UL});
		/// <summary>
		/// The full_month at 211 needs the last-word bit alone, whereas the one at 223 also accepts
		/// 2^33; only the later position may be followed by that second token.
		/// </summary>
		public static readonly BitSet _full_month_in_date_range211 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		/// <summary>
		/// {256UL} is written in decimal but equals 0x100, bit 8 of the first word, the same set as
		/// _WS_in_date_range253 and _WS_in_date_range311. The notation differs, the set does not.
		/// One word is enough because higher words would be all zero.
		/// </summary>
		public static readonly BitSet _WS_in_date_range213 = new BitSet(new ulong[]{256UL});
		public static readonly BitSet _AND_in_date_range215 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		public static readonly BitSet _WS_in_date_range217 = new BitSet(new ulong[]{6755571239852032UL,15393163046912UL,14680304UL});
		/// <summary>
		/// 8589934592 is 2^33, bit 33 of the first word, and 262144 is the last-word bit, so two
		/// tokens may follow the full_month at 223; the next two fields are named COMMA and WS. The
		/// same four values reappear in _full_month_in_date_range562 and in many day_of_month
		/// fields of basic_date_point.
		/// </summary>
		public static readonly BitSet _full_month_in_date_range223 = new BitSet(new ulong[]{8589934592UL,0UL,0UL,262144UL});
		/// <summary>
		/// After the COMMA-named element at 225 only the last-word token is accepted, and the set
		/// at 228 then opens the year.
		/// </summary>
		public static readonly BitSet _COMMA_in_date_range225 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		/// <summary>
		/// This four-word set recurs in many fields whose next element is a qualified_year, for
		/// example _WS_in_date_range274, _modifier_prefix_in_date_range430 and
		/// _WS_in_basic_date_point808. Call it the qualified-year set below.
		/// </summary>
		public static readonly BitSet _WS_in_date_range228 = new BitSet(new ulong[]{5674935752754462752UL,14987981209273892878UL,636837368549083139UL,1424UL});
		public static readonly BitSet _qualified_year_in_date_range234 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _BETWEEN_in_date_range243 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		public static readonly BitSet _WS_in_date_range245 = new BitSet(new ulong[]{5683380726842391664UL,15186278131347484734UL,4095633768222296307UL,1762719UL});
		/// <summary>
		/// Unlike _date_point_in_date_range186, the date point at 251 lacks bit 34 of the first
		/// word and accepts only the last-word bit. In this BETWEEN-named alternative the first
		/// date point can only be followed by the step leading to AND.
		/// </summary>
		public static readonly BitSet _date_point_in_date_range251 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		public static readonly BitSet _WS_in_date_range253 = new BitSet(new ulong[]{0x0000000000000100UL});
		public static readonly BitSet _AND_in_date_range255 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		/// <summary>
		/// Equal to _WS_in_date_range245: both date points of this alternative are opened by the
		/// same start set, whichever side of the AND-named element they sit on.
		/// </summary>
		public static readonly BitSet _WS_in_date_range257 = new BitSet(new ulong[]{5683380726842391664UL,15186278131347484734UL,4095633768222296307UL,1762719UL});
		public static readonly BitSet _date_point_in_date_range263 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _BETWEEN_in_date_range272 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		/// <summary>
		/// The qualified-year set again: in this BETWEEN-named alternative a qualified_year comes
		/// straight after the WS-named step.
		/// </summary>
		public static readonly BitSet _WS_in_date_range274 = new BitSet(new ulong[]{5674935752754462752UL,14987981209273892878UL,636837368549083139UL,1424UL});
		/// <summary>
		/// Matches _date_point_in_date_range186 word for word, so a qualified_year at 280 may be
		/// followed by the same two tokens as a date point at 186.
		/// </summary>
		public static readonly BitSet _qualified_year_in_date_range280 = new BitSet(new ulong[]{0x0000000400000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		public static readonly BitSet _range_separator_in_date_range282 = new BitSet(new ulong[]{5674935752754462752UL,14987981209273892878UL,636837368549083139UL,1424UL});
		public static readonly BitSet _qualified_year_in_date_range288 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _BETWEEN_in_date_range297 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		/// <summary>
		/// Only bit 49 of the third word (562949953421312 is 2^49); the array stops at three words
		/// because the fourth would be zero anyway.
		/// </summary>
		public static readonly BitSet _WS_in_date_range299 = new BitSet(new ulong[]{0UL,0UL,562949953421312UL});
		public static readonly BitSet _THE_in_date_range301 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		/// <summary>
		/// This set differs from the qualified-year set in its first three words and shares the
		/// fourth. It recurs before ordinals in date_range, for example in _WS_in_date_range340,
		/// _WS_in_date_range402 and _WS_in_date_range456, and before many day_of_month elements in
		/// basic_date_point.
		/// </summary>
		public static readonly BitSet _WS_in_date_range303 = new BitSet(new ulong[]{5674935752719335424UL,14987981209156452366UL,636274418595661827UL,1424UL});
		/// <summary>
		/// The ordinal at 309 accepts only the last-word bit, while the ordinal at 410 also accepts
		/// bit 34 of the first word; the position picks which continuation is legal.
		/// </summary>
		public static readonly BitSet _ordinal_in_date_range309 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		public static readonly BitSet _WS_in_date_range311 = new BitSet(new ulong[]{0x0000000000000100UL});
		public static readonly BitSet _AND_in_date_range313 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		public static readonly BitSet _WS_in_date_range315 = new BitSet(new ulong[]{5674935752754462752UL,14987981209273892878UL,636837368549083139UL,1424UL});
		public static readonly BitSet _qualified_year_in_date_range321 = new BitSet(new ulong[]{0x0000000000000002UL});
		/// <summary>
		/// Compared with _WS_in_date_range303, the first, second and fourth words are equal and the
		/// third is larger by 562949953421312, bit 49 alone, the lone bit of _WS_in_date_range299
		/// before THE. So after this modifier prefix the parser accepts that one extra token
		/// besides everything the set after THE allows.
		/// </summary>
		public static readonly BitSet _modifier_prefix_in_date_range334 = new BitSet(new ulong[]{5674935752719335424UL,14987981209156452366UL,636837368549083139UL,1424UL});
		public static readonly BitSet _THE_in_date_range338 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		public static readonly BitSet _WS_in_date_range340 = new BitSet(new ulong[]{5674935752719335424UL,14987981209156452366UL,636274418595661827UL,1424UL});
		public static readonly BitSet _ordinal_in_date_range348 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		/// <summary>
		/// 13835058055282163712 is 2^63 + 2^62, the two top bits of the third word, and 4096 is bit
		/// 12 of the fourth, so three token types may follow. _WS_in_date_range419 and
		/// _WS_in_range_separator4439 hold the same values, each right before an element named to.
		/// </summary>
		public static readonly BitSet _WS_in_date_range350 = new BitSet(new ulong[]{0UL,0UL,13835058055282163712UL,4096UL});
		/// <summary>
		/// After the to-named element at 352 only the last-word bit, then the post-THE-style set at
		/// 354 leads into another ordinal.
		/// </summary>
		public static readonly BitSet _to_in_date_range352 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		public static readonly BitSet _WS_in_date_range354 = new BitSet(new ulong[]{5674935752719335424UL,14987981209156452366UL,636274418595661827UL,1424UL});
		public static readonly BitSet _ordinal_in_date_range360 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		/// <summary>
		/// The full-month set from _WS_in_date_range205 again, here after an ordinal and
		/// whitespace: the ordinal-then-month form shares its month start set with the BETWEEN
		/// form.
		/// </summary>
		public static readonly BitSet _WS_in_date_range362 = new BitSet(new ulong[]{6755571239852032UL,15393163046912UL,14680304UL});
		public static readonly BitSet _full_month_in_date_range368 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		/// <summary>
		/// The qualified-year set: after a month at 368 and the WS-named step at 370 only a year
		/// can come next.
		/// </summary>
		public static readonly BitSet _WS_in_date_range370 = new BitSet(new ulong[]{5674935752754462752UL,14987981209273892878UL,636837368549083139UL,1424UL});
		public static readonly BitSet _qualified_year_in_date_range376 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _FROM_in_date_range386 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		/// <summary>
		/// Although both follow elements named FROM and WS, this set and _WS_in_date_range178
		/// differ in every word; each set is tied by its trailing number to its own alternative and
		/// to what may start it.
		/// </summary>
		public static readonly BitSet _WS_in_date_range388 = new BitSet(new ulong[]{5675499255660307536UL,15132149173859123214UL,636837368549083139UL,9619UL});
		/// <summary>
		/// Same values as _modifier_prefix_in_date_range334, so both modifier prefixes in these
		/// alternatives are followed by the same choice of THE-named token or ordinal start.
		/// </summary>
		public static readonly BitSet _modifier_prefix_in_date_range396 = new BitSet(new ulong[]{5674935752719335424UL,14987981209156452366UL,636837368549083139UL,1424UL});
		public static readonly BitSet _THE_in_date_range400 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		public static readonly BitSet _WS_in_date_range402 = new BitSet(new ulong[]{5674935752719335424UL,14987981209156452366UL,636274418595661827UL,1424UL});
		/// <summary>
		/// Same two bits as _date_point_in_date_range186, so an ordinal at 410 may be followed by
		/// the same two tokens as a date point.
		/// </summary>
		public static readonly BitSet _ordinal_in_date_range410 = new BitSet(new ulong[]{0x0000000400000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		/// <summary>
		/// The same four values appear in _WS_in_date_range423, _WS_in_date_range470,
		/// _uncertainty_separator_in_basic_date_point1308,
		/// _uncertainty_separator_in_basic_date_point1314 and _WS_in_basic_date_point1322; each is
		/// built as a separate object.
		/// </summary>
		public static readonly BitSet _range_separator_in_date_range413 = new BitSet(new ulong[]{5675499255695434864UL,15132149173909454862UL,636837368549083139UL,9619UL});
		/// <summary>
		/// After DASH at 417 only the last-word bit; _DASH_in_range_separator4431 also holds the
		/// end-of-rule bit, so a dash ends a separator there but not here.
		/// </summary>
		public static readonly BitSet _DASH_in_date_range417 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		public static readonly BitSet _WS_in_date_range419 = new BitSet(new ulong[]{0UL,0UL,13835058055282163712UL,4096UL});
		public static readonly BitSet _to_in_date_range421 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		public static readonly BitSet _WS_in_date_range423 = new BitSet(new ulong[]{5675499255695434864UL,15132149173909454862UL,636837368549083139UL,9619UL});
		/// <summary>
		/// Equal to the qualified-year set: after the modifier prefix at 430 the year follows at
		/// once, while the prefix at 396 is followed by the THE-or-ordinal set.
		/// </summary>
		public static readonly BitSet _modifier_prefix_in_date_range430 = new BitSet(new ulong[]{5674935752754462752UL,14987981209273892878UL,636837368549083139UL,1424UL});
		public static readonly BitSet _qualified_year_in_date_range437 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _modifier_prefix_in_date_range450 = new BitSet(new ulong[]{5674935752719335424UL,14987981209156452366UL,636837368549083139UL,1424UL});
		public static readonly BitSet _THE_in_date_range454 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		/// <summary>
		/// The set after THE and whitespace at 456, identical to the one at 402: within date_range
		/// every ordinal reached through THE and a WS-named step shares one start set.
		/// </summary>
		public static readonly BitSet _WS_in_date_range456 = new BitSet(new ulong[]{5674935752719335424UL,14987981209156452366UL,636274418595661827UL,1424UL});
		/// <summary>
		/// The ordinal at 464 needs the last-word bit and then the 0x100 bit at 466 before AND; no
		/// end-of-rule bit, so the first ordinal can never close this alternative.
		/// </summary>
		public static readonly BitSet _ordinal_in_date_range464 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		public static readonly BitSet _WS_in_date_range466 = new BitSet(new ulong[]{0x0000000000000100UL});
		public static readonly BitSet _AND_in_date_range468 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		/// <summary>
		/// After AND and whitespace the wide set of _range_separator_in_date_range413, so the
		/// second half of this form may start like the second half of a FROM range.
		/// </summary>
		public static readonly BitSet _WS_in_date_range470 = new BitSet(new ulong[]{5675499255695434864UL,15132149173909454862UL,636837368549083139UL,9619UL});
		public static readonly BitSet _modifier_prefix_in_date_range476 = new BitSet(new ulong[]{5674935752754462752UL,14987981209273892878UL,636837368549083139UL,1424UL});
		public static readonly BitSet _qualified_year_in_date_range483 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _modifier_prefix_in_date_range496 = new BitSet(new ulong[]{5674935752719335424UL,14987981209156452366UL,636837368549083139UL,1424UL});
		public static readonly BitSet _THE_in_date_range500 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		public static readonly BitSet _WS_in_date_range502 = new BitSet(new ulong[]{5674935752719335424UL,14987981209156452366UL,636274418595661827UL,1424UL});
		public static readonly BitSet _ordinal_in_date_range510 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		public static readonly BitSet _WS_in_date_range512 = new BitSet(new ulong[]{0x0000000000000100UL});
		public static readonly BitSet _AND_in_date_range514 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		public static readonly BitSet _WS_in_date_range516 = new BitSet(new ulong[]{5674935752719335424UL,14987981209156452366UL,636274418595661827UL,1424UL});
		/// <summary>
		/// The ordinal at 522 goes straight into a full_month, so its set is the three-word
		/// full-month set rather than the lone last-word bit seen after ordinals at 464 and 510.
		/// </summary>
		public static readonly BitSet _ordinal_in_date_range522 = new BitSet(new ulong[]{6755571239852032UL,15393163046912UL,14680304UL});
		/// <summary>
		/// Unlike _full_month_in_date_range223, which also accepts 2^33, the full_month at 528 is
		/// followed directly by the qualified-year set.
		/// </summary>
		public static readonly BitSet _full_month_in_date_range528 = new BitSet(new ulong[]{5674935752754462752UL,14987981209273892878UL,636837368549083139UL,1424UL});
		public static readonly BitSet _qualified_year_in_date_range534 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _modifier_prefix_in_date_range547 = new BitSet(new ulong[]{6755571239852032UL,15393163046912UL,14680304UL});
		/// <summary>
		/// Bit 34 of the first word or the last-word bit, as in _date_point_in_date_range186; the
		/// next field is named range_separator.
		/// </summary>
		public static readonly BitSet _full_month_in_date_range554 = new BitSet(new ulong[]{0x0000000400000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		public static readonly BitSet _range_separator_in_date_range556 = new BitSet(new ulong[]{6755571239852032UL,15393163046912UL,14680304UL});
		/// <summary>
		/// {8589934592, 0, 0, 262144} again: the month at 562 ending a month-to-month range may be
		/// followed by 2^33 or the last-word bit, like the one at 223.
		/// </summary>
		public static readonly BitSet _full_month_in_date_range562 = new BitSet(new ulong[]{8589934592UL,0UL,0UL,262144UL});
		public static readonly BitSet _COMMA_in_date_range564 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		public static readonly BitSet _WS_in_date_range567 = new BitSet(new ulong[]{5674935752754462752UL,14987981209273892878UL,636837368549083139UL,1424UL});
		public static readonly BitSet _qualified_year_in_date_range573 = new BitSet(new ulong[]{0x0000000000000002UL});
		/// <summary>
		/// The full_month at 586 accepts only the last-word bit; here a day must come next, so the
		/// 2^33 alternative of the month at 562 is absent.
		/// </summary>
		public static readonly BitSet _full_month_in_date_range586 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		public static readonly BitSet _WS_in_date_range588 = new BitSet(new ulong[]{5674935752719335424UL,14987981209156452366UL,636274418595661827UL,1424UL});
		/// <summary>
		/// Same two bits as _full_month_in_date_range554. Bit 34 is also the lone member of
		/// _WS_in_range_separator4428 and _MID_in_adjacent_modifier2211, each of them followed by a
		/// field named DASH.
		/// </summary>
		public static readonly BitSet _day_of_month_in_date_range594 = new BitSet(new ulong[]{0x0000000400000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		public static readonly BitSet _range_separator_in_date_range596 = new BitSet(new ulong[]{5674935752719335424UL,14987981209156452366UL,636274418595661827UL,1424UL});
		/// <summary>
		/// The second day_of_month at 602 has the 2^33-or-last-word pair, while the first at 594
		/// has bit 34 or the last-word bit; only the later position leads to the COMMA-named step.
		/// </summary>
		public static readonly BitSet _day_of_month_in_date_range602 = new BitSet(new ulong[]{8589934592UL,0UL,0UL,262144UL});
		public static readonly BitSet _COMMA_in_date_range604 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		public static readonly BitSet _WS_in_date_range607 = new BitSet(new ulong[]{5674935752754462752UL,14987981209273892878UL,636837368549083139UL,1424UL});
		public static readonly BitSet _qualified_year_in_date_range613 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _THE_in_date_range623 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		public static readonly BitSet _WS_in_date_range625 = new BitSet(new ulong[]{5674935752719335424UL,14987981209156452366UL,636274418595661827UL,1424UL});
		/// <summary>
		/// The day_of_month at 633 needs the last-word bit; so does the one at 645, because both
		/// are followed by more words before the year.
		/// </summary>
		public static readonly BitSet _day_of_month_in_date_range633 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		public static readonly BitSet _WS_in_date_range635 = new BitSet(new ulong[]{0x0000000000000100UL});
		public static readonly BitSet _AND_in_date_range637 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		public static readonly BitSet _WS_in_date_range639 = new BitSet(new ulong[]{5674935752719335424UL,14987981209156452366UL,636274418595661827UL,1424UL});
		public static readonly BitSet _day_of_month_in_date_range645 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		public static readonly BitSet _WS_in_date_range647 = new BitSet(new ulong[]{6755571239852032UL,15393163046912UL,14680304UL});
		public static readonly BitSet _full_month_in_date_range653 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		public static readonly BitSet _WS_in_date_range655 = new BitSet(new ulong[]{5674935752754462752UL,14987981209273892878UL,636837368549083139UL,1424UL});
		public static readonly BitSet _qualified_year_in_date_range661 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _THE_in_date_range672 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		/// <summary>
		/// 0x180000 sets bits 19 and 20 of the fourth word, two token types.
		/// _WS_in_spaced_modifier2135 has the same hex pattern in its second word and so names two
		/// other token types: the array position matters as much as the value.
		/// </summary>
		public static readonly BitSet _WS_in_date_range674 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000180000UL});
		/// <summary>
		/// A year_word at 678 is followed by the qualified-year set, but the one at 710 by a lone
		/// last-word bit. The sub-rule is the same; the surrounding alternative decides what may
		/// come after it.
		/// </summary>
		public static readonly BitSet _year_word_in_date_range678 = new BitSet(new ulong[]{5674935752754462752UL,14987981209273892878UL,636837368549083139UL,1424UL});
		/// <summary>
		/// The range-separator pair again, so a year reached through THE and a year word may open a
		/// range just as a date point can.
		/// </summary>
		public static readonly BitSet _qualified_year_in_date_range685 = new BitSet(new ulong[]{0x0000000400000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		public static readonly BitSet _range_separator_in_date_range687 = new BitSet(new ulong[]{5674935752754462752UL,14987981209273892878UL,636837368549083139UL,1424UL});
		public static readonly BitSet _qualified_year_in_date_range693 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _THE_in_date_range704 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		public static readonly BitSet _WS_in_date_range706 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000180000UL});
		/// <summary>
		/// Only the last-word bit: in this alternative the year word must be followed by the
		/// WS-named step before the qualified year.
		/// </summary>
		public static readonly BitSet _year_word_in_date_range710 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		public static readonly BitSet _WS_in_date_range712 = new BitSet(new ulong[]{5674935752754462752UL,14987981209273892878UL,636837368549083139UL,1424UL});
		/// <summary>
		/// The qualified_year at 720 must be followed by the last-word bit and then the 0x100 bit
		/// of _WS_in_date_range722 before AND; there is no end-of-rule bit, so the rule cannot stop
		/// after the first year.
		/// </summary>
		public static readonly BitSet _qualified_year_in_date_range720 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		public static readonly BitSet _WS_in_date_range722 = new BitSet(new ulong[]{0x0000000000000100UL});
		public static readonly BitSet _AND_in_date_range724 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		public static readonly BitSet _WS_in_date_range726 = new BitSet(new ulong[]{5674935752754462752UL,14987981209273892878UL,636837368549083139UL,1424UL});
		/// <summary>
		/// End-of-rule only, like _qualified_year_in_date_range234 and the other fields that close
		/// a date_range alternative.
		/// </summary>
		public static readonly BitSet _qualified_year_in_date_range732 = new BitSet(new ulong[]{0x0000000000000002UL});
		/// <summary>
		/// A four-word set unlike both the date-range starts and the qualified-year set; after the
		/// optional modifier at 755 the parser expects whatever may open the basic_date_point that
		/// follows.
		/// </summary>
		public static readonly BitSet _modifier_prefix_in_date_point755 = new BitSet(new ulong[]{5682817223901419552UL,15042110166711922750UL,4095633768222296307UL,1754524UL});
		/// <summary>
		/// basic_date_point closes date_point, so its set defers to date_point's callers.
		/// </summary>
		public static readonly BitSet _basic_date_point_in_date_point762 = new BitSet(new ulong[]{0x0000000000000002UL});
		/// <summary>
		/// A time at 783 can only be followed by the last-word bit; _WS_in_basic_date_point785 then
		/// narrows to bit 9 of the third word (0x200), the single token accepted before ON.
		/// </summary>
		public static readonly BitSet _time_in_basic_date_point783 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		public static readonly BitSet _WS_in_basic_date_point785 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000200UL});
		public static readonly BitSet _ON_in_basic_date_point787 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		/// <summary>
		/// After ON and whitespace the full-month set, the same as after BETWEEN in date_range.
		/// </summary>
		public static readonly BitSet _WS_in_basic_date_point789 = new BitSet(new ulong[]{6755571239852032UL,15393163046912UL,14680304UL});
		public static readonly BitSet _full_month_in_basic_date_point795 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		/// <summary>
		/// The set that also follows THE in date_range: a day_of_month and an ordinal at these
		/// positions start from the same tokens.
		/// </summary>
		public static readonly BitSet _WS_in_basic_date_point797 = new BitSet(new ulong[]{5674935752719335424UL,14987981209156452366UL,636274418595661827UL,1424UL});
		/// <summary>
		/// The 2^33-or-last-word pair as in _full_month_in_date_range223: after the day at 803
		/// either of those tokens may come.
		/// </summary>
		public static readonly BitSet _day_of_month_in_basic_date_point803 = new BitSet(new ulong[]{8589934592UL,0UL,0UL,262144UL});
		public static readonly BitSet _COMMA_in_basic_date_point805 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		public static readonly BitSet _WS_in_basic_date_point808 = new BitSet(new ulong[]{5674935752754462752UL,14987981209273892878UL,636837368549083139UL,1424UL});
		/// <summary>
		/// End-of-rule only: the year at 814 closes this alternative, which began with a time.
		/// </summary>
		public static readonly BitSet _qualified_year_in_basic_date_point814 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _full_month_in_basic_date_point827 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		public static readonly BitSet _WS_in_basic_date_point829 = new BitSet(new ulong[]{5674935752719335424UL,14987981209156452366UL,636274418595661827UL,1424UL});
		public static readonly BitSet _day_of_month_in_basic_date_point835 = new BitSet(new ulong[]{8589934592UL,0UL,0UL,262144UL});
		public static readonly BitSet _COMMA_in_basic_date_point837 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		public static readonly BitSet _WS_in_basic_date_point840 = new BitSet(new ulong[]{5674935752754462752UL,14987981209273892878UL,636837368549083139UL,1424UL});
		/// <summary>
		/// Unlike the qualified_year fields that end their alternative, the one at 846 has no
		/// end-of-rule bit and must be followed by the last-word bit; the WS-named set after it
		/// then allows only bit 14 of the first word (0x4000).
		/// </summary>
		public static readonly BitSet _qualified_year_in_basic_date_point846 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		/// <summary>
		/// 0x4000, bit 14 of the first word, the lone token accepted before AT.
		/// </summary>
		public static readonly BitSet _WS_in_basic_date_point848 = new BitSet(new ulong[]{0x0000000000004000UL});
		public static readonly BitSet _AT_in_basic_date_point850 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		/// <summary>
		/// 549755813888 is 2^39 in the second word, 576460752303425536 is 2^59 + 2^11 in the third,
		/// and 1024 is bit 10 of the fourth: four token types. The third word's 2^59 is the lone
		/// bit of _COMMA_in_separated_number3708. The set appears unchanged in
		/// _WS_in_basic_date_point892, _COLON_in_specific_time1843 and _WS_in_year2709.
		/// </summary>
		public static readonly BitSet _WS_in_basic_date_point852 = new BitSet(new ulong[]{0UL,549755813888UL,576460752303425536UL,1024UL});
		/// <summary>
		/// The time at 858 ends the alternative that carries a date, a year and a time.
		/// </summary>
		public static readonly BitSet _time_in_basic_date_point858 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _full_month_in_basic_date_point871 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		public static readonly BitSet _WS_in_basic_date_point873 = new BitSet(new ulong[]{5674935752719335424UL,14987981209156452366UL,636274418595661827UL,1424UL});
		public static readonly BitSet _day_of_month_in_basic_date_point879 = new BitSet(new ulong[]{8589934592UL,0UL,0UL,262144UL});
		public static readonly BitSet _COMMA_in_basic_date_point881 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		public static readonly BitSet _WS_in_basic_date_point884 = new BitSet(new ulong[]{5674935752754462752UL,14987981209273892878UL,636837368549083139UL,1424UL});
		/// <summary>
		/// The qualified_year at 890 again needs the last-word bit, but then goes straight to the
		/// four-bit set of _WS_in_basic_date_point892 without an AT-named step.
		/// </summary>
		public static readonly BitSet _qualified_year_in_basic_date_point890 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		public static readonly BitSet _WS_in_basic_date_point892 = new BitSet(new ulong[]{0UL,549755813888UL,576460752303425536UL,1024UL});
		public static readonly BitSet _specific_time_in_basic_date_point898 = new BitSet(new ulong[]{0x0000000000000002UL});
		/// <summary>
		/// A one-word array holding 2^33 alone: after day_of_week at 907 only that token is
		/// accepted, whereas the four-word {2^33, 0, 0, 262144} after months also allows the
		/// last-word bit.
		/// </summary>
		public static readonly BitSet _day_of_week_in_basic_date_point907 = new BitSet(new ulong[]{8589934592UL});
		public static readonly BitSet _COMMA_in_basic_date_point909 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		/// <summary>
		/// The full-month set after the COMMA-named step and whitespace: a weekday form goes on to
		/// a month just as the ON form does.
		/// </summary>
		public static readonly BitSet _WS_in_basic_date_point911 = new BitSet(new ulong[]{6755571239852032UL,15393163046912UL,14680304UL});
		public static readonly BitSet _full_month_in_basic_date_point917 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		public static readonly BitSet _WS_in_basic_date_point919 = new BitSet(new ulong[]{5674935752719335424UL,14987981209156452366UL,636274418595661827UL,1424UL});
		public static readonly BitSet _day_of_month_in_basic_date_point925 = new BitSet(new ulong[]{8589934592UL,0UL,0UL,262144UL});
		public static readonly BitSet _COMMA_in_basic_date_point927 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		public static readonly BitSet _WS_in_basic_date_point930 = new BitSet(new ulong[]{5674935752754462752UL,14987981209273892878UL,636837368549083139UL,1424UL});
		/// <summary>
		/// End-of-rule: the year at 936 completes the weekday, month, day and year form.
		/// </summary>
		public static readonly BitSet _qualified_year_in_basic_date_point936 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _full_month_in_basic_date_point949 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		public static readonly BitSet _WS_in_basic_date_point951 = new BitSet(new ulong[]{5674935752719335424UL,14987981209156452366UL,636274418595661827UL,1424UL});
		public static readonly BitSet _day_of_month_in_basic_date_point957 = new BitSet(new ulong[]{8589934592UL,0UL,0UL,262144UL});
		public static readonly BitSet _COMMA_in_basic_date_point959 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		public static readonly BitSet _WS_in_basic_date_point962 = new BitSet(new ulong[]{5674935752754462752UL,14987981209273892878UL,636837368549083139UL,1424UL});
		/// <summary>
		/// The year at 968 closes an alternative that, going by the preceding fields, has the same
		/// month, day, comma and year layout as 917 to 936 but without a weekday in front.
		/// </summary>
		public static readonly BitSet _qualified_year_in_basic_date_point968 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _THE_in_basic_date_point978 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		public static readonly BitSet _WS_in_basic_date_point980 = new BitSet(new ulong[]{5674935752719335424UL,14987981209156452366UL,636274418595661827UL,1424UL});
		/// <summary>
		/// The day_of_month at 988 must be followed by the last-word bit, while the one at 803 may
		/// also see 2^33: same sub-rule, different sets, picked by position number.
		/// </summary>
		public static readonly BitSet _day_of_month_in_basic_date_point988 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		public static readonly BitSet _WS_in_basic_date_point990 = new BitSet(new ulong[]{6755571239852032UL,15393163046912UL,14680304UL});
		public static readonly BitSet _full_month_in_basic_date_point996 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		public static readonly BitSet _WS_in_basic_date_point998 = new BitSet(new ulong[]{5674935752754462752UL,14987981209273892878UL,636837368549083139UL,1424UL});
		/// <summary>
		/// Year closes the day-of-month-first form reached through THE.
		/// </summary>
		public static readonly BitSet _qualified_year_in_basic_date_point1004 = new BitSet(new ulong[]{0x0000000000000002UL});
		/// <summary>
		/// The 2^33-or-last-word pair after the month at 1017; the next fields are named WS, OF and
		/// COMMA, and both the WS-named and the COMMA-named step lead to the qualified-year set at
		/// 1029.
		/// </summary>
		public static readonly BitSet _full_month_in_basic_date_point1017 = new BitSet(new ulong[]{8589934592UL,0UL,0UL,262144UL});
		/// <summary>
		/// {0,0,0x100} sets bit 8 of the third word; _WS_in_spaced_modifier2109 writes the same set
		/// as {0UL,0UL,256UL}. Several basic_date_point fields hold it, each right before an
		/// OF-named element.
		/// </summary>
		public static readonly BitSet _WS_in_basic_date_point1020 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000100UL});
		public static readonly BitSet _OF_in_basic_date_point1022 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		public static readonly BitSet _COMMA_in_basic_date_point1026 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		public static readonly BitSet _WS_in_basic_date_point1029 = new BitSet(new ulong[]{5674935752754462752UL,14987981209273892878UL,636837368549083139UL,1424UL});
		public static readonly BitSet _qualified_year_in_basic_date_point1035 = new BitSet(new ulong[]{0x0000000000000002UL});
		/// <summary>
		/// Same one-word 2^33 set as _day_of_week_in_basic_date_point907: in both weekday forms
		/// that token is required after the weekday.
		/// </summary>
		public static readonly BitSet _day_of_week_in_basic_date_point1045 = new BitSet(new ulong[]{8589934592UL});
		public static readonly BitSet _COMMA_in_basic_date_point1047 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		public static readonly BitSet _WS_in_basic_date_point1049 = new BitSet(new ulong[]{6755571239852032UL,15393163046912UL,14680304UL});
		/// <summary>
		/// Here the month at 1057 goes straight to the qualified-year set with no day between,
		/// unlike the month at 1017.
		/// </summary>
		public static readonly BitSet _full_month_in_basic_date_point1057 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		public static readonly BitSet _WS_in_basic_date_point1059 = new BitSet(new ulong[]{5674935752754462752UL,14987981209273892878UL,636837368549083139UL,1424UL});
		public static readonly BitSet _qualified_year_in_basic_date_point1065 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _full_month_in_basic_date_point1078 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		public static readonly BitSet _WS_in_basic_date_point1080 = new BitSet(new ulong[]{5674935752719335424UL,14987981209156452366UL,636274418595661827UL,1424UL});
		/// <summary>
		/// The day_of_month at 1086 needs the last-word bit, then the OF-named step; together with
		/// the THE-named step at 1078's neighbours this gives a month, day, of, year form.
		/// </summary>
		public static readonly BitSet _day_of_month_in_basic_date_point1086 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		public static readonly BitSet _WS_in_basic_date_point1088 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000100UL});
		public static readonly BitSet _OF_in_basic_date_point1090 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		public static readonly BitSet _WS_in_basic_date_point1092 = new BitSet(new ulong[]{5674935752754462752UL,14987981209273892878UL,636837368549083139UL,1424UL});
		public static readonly BitSet _qualified_year_in_basic_date_point1098 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _THE_in_basic_date_point1108 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		/// <summary>
		/// Bits in every word but the second: 1125899907104768 is 2^50 + 2^18 in the first,
		/// 5497558138880 is 2^42 + 2^40 in the third, and 131072 is bit 17 of the fourth. Five
		/// token types may open the season sub-rule here.
		/// </summary>
		public static readonly BitSet _WS_in_basic_date_point1110 = new BitSet(new ulong[]{1125899907104768UL,0UL,5497558138880UL,131072UL});
		/// <summary>
		/// The season at 1118 needs the last-word bit before the OF-named step, so a season never
		/// ends basic_date_point at this position.
		/// </summary>
		public static readonly BitSet _season_in_basic_date_point1118 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		public static readonly BitSet _WS_in_basic_date_point1121 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000100UL});
		public static readonly BitSet _OF_in_basic_date_point1123 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		public static readonly BitSet _WS_in_basic_date_point1127 = new BitSet(new ulong[]{5674935752754462752UL,14987981209273892878UL,636837368549083139UL,1424UL});
		/// <summary>
		/// The year closes the season-of-year form.
		/// </summary>
		public static readonly BitSet _qualified_year_in_basic_date_point1133 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _THE_in_basic_date_point1143 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		public static readonly BitSet _WS_in_basic_date_point1145 = new BitSet(new ulong[]{5674935752719335424UL,14987981209156452366UL,636274418595661827UL,1424UL});
		public static readonly BitSet _ordinal_in_basic_date_point1153 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		/// <summary>
		/// 0x8000 is bit 15 of the third word, the only token accepted before QUARTER;
		/// _WS_in_basic_date_point1190 holds the same.
		/// </summary>
		public static readonly BitSet _WS_in_basic_date_point1155 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000008000UL});
		public static readonly BitSet _QUARTER_in_basic_date_point1157 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		public static readonly BitSet _WS_in_basic_date_point1160 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000100UL});
		public static readonly BitSet _OF_in_basic_date_point1162 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		public static readonly BitSet _WS_in_basic_date_point1166 = new BitSet(new ulong[]{5674935752754462752UL,14987981209273892878UL,636837368549083139UL,1424UL});
		/// <summary>
		/// End-of-rule: the ordinal-quarter-of-year form is complete.
		/// </summary>
		public static readonly BitSet _qualified_year_in_basic_date_point1172 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _THE_in_basic_date_point1182 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		/// <summary>
		/// A two-word array with 0x40000 in the second word. The hex equals the last-word bit, but
		/// in word 1 it is a different token type, the one before the LAST-named element;
		/// _WS_in_basic_date_point1577 repeats it.
		/// </summary>
		public static readonly BitSet _WS_in_basic_date_point1184 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000040000UL});
		public static readonly BitSet _LAST_in_basic_date_point1188 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		public static readonly BitSet _WS_in_basic_date_point1190 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000008000UL});
		public static readonly BitSet _QUARTER_in_basic_date_point1192 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		public static readonly BitSet _WS_in_basic_date_point1195 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000100UL});
		public static readonly BitSet _OF_in_basic_date_point1197 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		public static readonly BitSet _WS_in_basic_date_point1201 = new BitSet(new ulong[]{5674935752754462752UL,14987981209273892878UL,636837368549083139UL,1424UL});
		/// <summary>
		/// The year ends the last-quarter form just as it ends the ordinal-quarter form at 1172.
		/// </summary>
		public static readonly BitSet _qualified_year_in_basic_date_point1207 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _THE_in_basic_date_point1217 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		public static readonly BitSet _WS_in_basic_date_point1219 = new BitSet(new ulong[]{5674935752719335424UL,14987981209156452366UL,636274418595661827UL,1424UL});
		public static readonly BitSet _ordinal_in_basic_date_point1227 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		/// <summary>
		/// 0x80, bit 7 of the second word, the one token before HALF; _WS_in_basic_date_point1268
		/// writes the same set as {0UL,128UL}.
		/// </summary>
		public static readonly BitSet _WS_in_basic_date_point1229 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000080UL});
		public static readonly BitSet _HALF_in_basic_date_point1231 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		public static readonly BitSet _WS_in_basic_date_point1234 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000100UL});
		public static readonly BitSet _OF_in_basic_date_point1236 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		public static readonly BitSet _WS_in_basic_date_point1240 = new BitSet(new ulong[]{5674935752754462752UL,14987981209273892878UL,636837368549083139UL,1424UL});
		public static readonly BitSet _qualified_year_in_basic_date_point1246 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _THE_in_basic_date_point1256 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		/// <summary>
		/// 0x240000 is bits 18 and 21 of the second word. Bit 18 alone is the set of
		/// _WS_in_basic_date_point1184, so this position accepts that token or one more, which
		/// suits the set-named match at 1262: one of a small group of tokens.
		/// </summary>
		public static readonly BitSet _WS_in_basic_date_point1258 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000240000UL});
		public static readonly BitSet _set_in_basic_date_point1262 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		/// <summary>
		/// After the set-named element only bit 7 of the second word, the token before HALF, so
		/// both half forms meet at the same HALF-named step.
		/// </summary>
		public static readonly BitSet _WS_in_basic_date_point1268 = new BitSet(new ulong[]{0UL,128UL});
		public static readonly BitSet _HALF_in_basic_date_point1270 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		public static readonly BitSet _WS_in_basic_date_point1273 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000100UL});
		public static readonly BitSet _OF_in_basic_date_point1275 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		public static readonly BitSet _WS_in_basic_date_point1279 = new BitSet(new ulong[]{5674935752754462752UL,14987981209273892878UL,636837368549083139UL,1424UL});
		public static readonly BitSet _qualified_year_in_basic_date_point1285 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _THE_in_basic_date_point1295 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		public static readonly BitSet _WS_in_basic_date_point1297 = new BitSet(new ulong[]{5674935752719335424UL,14987981209156452366UL,636274418595661827UL,1424UL});
		/// <summary>
		/// Three bits: 2^34 in the first word, 2^38 in the third (274877906944), and the last-word
		/// bit. Without the first-word bit this is the set of _DASH_in_basic_date_point1312; the
		/// extra 2^34 is the bit that precedes DASH-named elements elsewhere.
		/// </summary>
		public static readonly BitSet _ordinal_in_basic_date_point1305 = new BitSet(new ulong[]{17179869184UL,0UL,274877906944UL,262144UL});
		/// <summary>
		/// Equal to _range_separator_in_date_range413's set: after an uncertainty separator the
		/// second value may take the same forms as the end of a range.
		/// </summary>
		public static readonly BitSet _uncertainty_separator_in_basic_date_point1308 = new BitSet(new ulong[]{5675499255695434864UL,15132149173909454862UL,636837368549083139UL,9619UL});
		/// <summary>
		/// 2^38 of the third word or the last-word bit; the same set follows several
		/// qualified_year, day_of_month and full_month fields, each before an element named
		/// uncertainty_separator.
		/// </summary>
		public static readonly BitSet _DASH_in_basic_date_point1312 = new BitSet(new ulong[]{0UL,0UL,274877906944UL,262144UL});
		public static readonly BitSet _uncertainty_separator_in_basic_date_point1314 = new BitSet(new ulong[]{5675499255695434864UL,15132149173909454862UL,636837368549083139UL,9619UL});
		/// <summary>
		/// {0,0,0x1000}, bit 12 of the third word, the only token before the OR-named element, as
		/// in _WS_in_uncertainty_separator4465.
		/// </summary>
		public static readonly BitSet _DASH_in_basic_date_point1318 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000001000UL});
		public static readonly BitSet _OR_in_basic_date_point1320 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		public static readonly BitSet _WS_in_basic_date_point1322 = new BitSet(new ulong[]{5675499255695434864UL,15132149173909454862UL,636837368549083139UL,9619UL});
		/// <summary>
		/// The qualified-year set: after a modifier in this uncertain form the year follows
		/// directly.
		/// </summary>
		public static readonly BitSet _modifier_prefix_in_basic_date_point1330 = new BitSet(new ulong[]{5674935752754462752UL,14987981209273892878UL,636837368549083139UL,1424UL});
		public static readonly BitSet _qualified_year_in_basic_date_point1338 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _full_month_in_basic_date_point1351 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		public static readonly BitSet _WS_in_basic_date_point1353 = new BitSet(new ulong[]{5674935752719335424UL,14987981209156452366UL,636274418595661827UL,1424UL});
		public static readonly BitSet _day_of_month_in_basic_date_point1359 = new BitSet(new ulong[]{8589934592UL,0UL,0UL,262144UL});
		public static readonly BitSet _COMMA_in_basic_date_point1361 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		public static readonly BitSet _WS_in_basic_date_point1364 = new BitSet(new ulong[]{5674935752754462752UL,14987981209273892878UL,636837368549083139UL,1424UL});
		/// <summary>
		/// The year at 1370 carries the 2^38-or-last-word pair, so it must be followed by an
		/// uncertainty separator before the second month.
		/// </summary>
		public static readonly BitSet _qualified_year_in_basic_date_point1370 = new BitSet(new ulong[]{0UL,0UL,274877906944UL,262144UL});
		/// <summary>
		/// After the separator comes the full-month set, making this a month-day-year, separator,
		/// month-day-year form.
		/// </summary>
		public static readonly BitSet _uncertainty_separator_in_basic_date_point1374 = new BitSet(new ulong[]{6755571239852032UL,15393163046912UL,14680304UL});
		public static readonly BitSet _full_month_in_basic_date_point1380 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		public static readonly BitSet _WS_in_basic_date_point1382 = new BitSet(new ulong[]{5674935752719335424UL,14987981209156452366UL,636274418595661827UL,1424UL});
		public static readonly BitSet _day_of_month_in_basic_date_point1388 = new BitSet(new ulong[]{8589934592UL,0UL,0UL,262144UL});
		public static readonly BitSet _COMMA_in_basic_date_point1390 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		public static readonly BitSet _WS_in_basic_date_point1393 = new BitSet(new ulong[]{5674935752754462752UL,14987981209273892878UL,636837368549083139UL,1424UL});
		public static readonly BitSet _qualified_year_in_basic_date_point1399 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _full_month_in_basic_date_point1412 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		public static readonly BitSet _WS_in_basic_date_point1414 = new BitSet(new ulong[]{5674935752719335424UL,14987981209156452366UL,636274418595661827UL,1424UL});
		/// <summary>
		/// The first day at 1420 is followed by the separator pair, not by a comma step; the month
		/// is stated once for both days.
		/// </summary>
		public static readonly BitSet _day_of_month_in_basic_date_point1420 = new BitSet(new ulong[]{0UL,0UL,274877906944UL,262144UL});
		public static readonly BitSet _uncertainty_separator_in_basic_date_point1422 = new BitSet(new ulong[]{5674935752719335424UL,14987981209156452366UL,636274418595661827UL,1424UL});
		public static readonly BitSet _day_of_month_in_basic_date_point1428 = new BitSet(new ulong[]{8589934592UL,0UL,0UL,262144UL});
		public static readonly BitSet _COMMA_in_basic_date_point1430 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		public static readonly BitSet _WS_in_basic_date_point1433 = new BitSet(new ulong[]{5674935752754462752UL,14987981209273892878UL,636837368549083139UL,1424UL});
		public static readonly BitSet _qualified_year_in_basic_date_point1439 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _full_month_in_basic_date_point1452 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		/// <summary>
		/// A month followed by the qualified-year set with no day, the month-year form that the
		/// separator then repeats.
		/// </summary>
		public static readonly BitSet _WS_in_basic_date_point1454 = new BitSet(new ulong[]{5674935752754462752UL,14987981209273892878UL,636837368549083139UL,1424UL});
		public static readonly BitSet _qualified_year_in_basic_date_point1460 = new BitSet(new ulong[]{0UL,0UL,274877906944UL,262144UL});
		public static readonly BitSet _uncertainty_separator_in_basic_date_point1462 = new BitSet(new ulong[]{6755571239852032UL,15393163046912UL,14680304UL});
		public static readonly BitSet _full_month_in_basic_date_point1468 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		public static readonly BitSet _WS_in_basic_date_point1470 = new BitSet(new ulong[]{5674935752754462752UL,14987981209273892878UL,636837368549083139UL,1424UL});
		public static readonly BitSet _qualified_year_in_basic_date_point1476 = new BitSet(new ulong[]{0x0000000000000002UL});
		/// <summary>
		/// The month at 1489 has only the separator pair, so in this form two months share one year
		/// given after the second.
		/// </summary>
		public static readonly BitSet _full_month_in_basic_date_point1489 = new BitSet(new ulong[]{0UL,0UL,274877906944UL,262144UL});
		public static readonly BitSet _uncertainty_separator_in_basic_date_point1491 = new BitSet(new ulong[]{6755571239852032UL,15393163046912UL,14680304UL});
		public static readonly BitSet _full_month_in_basic_date_point1497 = new BitSet(new ulong[]{8589934592UL,0UL,0UL,262144UL});
		public static readonly BitSet _COMMA_in_basic_date_point1499 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		public static readonly BitSet _WS_in_basic_date_point1502 = new BitSet(new ulong[]{5674935752754462752UL,14987981209273892878UL,636837368549083139UL,1424UL});
		public static readonly BitSet _qualified_year_in_basic_date_point1508 = new BitSet(new ulong[]{0x0000000000000002UL});
		/// <summary>
		/// A bare year at 1521 may be followed by the separator pair, then at 1523 by another
		/// qualified-year start.
		/// </summary>
		public static readonly BitSet _qualified_year_in_basic_date_point1521 = new BitSet(new ulong[]{0UL,0UL,274877906944UL,262144UL});
		public static readonly BitSet _uncertainty_separator_in_basic_date_point1523 = new BitSet(new ulong[]{5674935752754462752UL,14987981209273892878UL,636837368549083139UL,1424UL});
		public static readonly BitSet _qualified_year_in_basic_date_point1529 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _THE_in_basic_date_point1539 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		public static readonly BitSet _WS_in_basic_date_point1541 = new BitSet(new ulong[]{5674935752719335424UL,14987981209156452366UL,636274418595661827UL,1424UL});
		public static readonly BitSet _ordinal_in_basic_date_point1549 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		/// <summary>
		/// 103079215104 is 2^36 + 2^35, two token types; _WS_in_basic_date_point1583 and
		/// _WS_in_year2724 hold the same one-word value, each right before an element named decade.
		/// </summary>
		public static readonly BitSet _WS_in_basic_date_point1551 = new BitSet(new ulong[]{103079215104UL});
		public static readonly BitSet _decade_in_basic_date_point1553 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		public static readonly BitSet _WS_in_basic_date_point1555 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000100UL});
		public static readonly BitSet _OF_in_basic_date_point1557 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		public static readonly BitSet _WS_in_basic_date_point1559 = new BitSet(new ulong[]{5674935752754462752UL,14987981209273892878UL,636837368549083139UL,1424UL});
		/// <summary>
		/// End-of-rule: the decade-of-year form is complete.
		/// </summary>
		public static readonly BitSet _qualified_year_in_basic_date_point1565 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _THE_in_basic_date_point1575 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		/// <summary>
		/// Same set as _WS_in_basic_date_point1184: both the last-quarter and the last-decade forms
		/// expect the same single token after THE and whitespace.
		/// </summary>
		public static readonly BitSet _WS_in_basic_date_point1577 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000040000UL});
		public static readonly BitSet _LAST_in_basic_date_point1581 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		public static readonly BitSet _WS_in_basic_date_point1583 = new BitSet(new ulong[]{103079215104UL});
		public static readonly BitSet _decade_in_basic_date_point1585 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		public static readonly BitSet _WS_in_basic_date_point1587 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000100UL});
		public static readonly BitSet _OF_in_basic_date_point1589 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		public static readonly BitSet _WS_in_basic_date_point1591 = new BitSet(new ulong[]{5674935752754462752UL,14987981209273892878UL,636837368549083139UL,1424UL});
		public static readonly BitSet _qualified_year_in_basic_date_point1597 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _THE_in_basic_date_point1607 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		/// <summary>
		/// Bit 46 of the second word (0x400000000000) and bit 17 of the fourth (0x20000): two
		/// tokens accepted for the set-named match at 1613.
		/// </summary>
		public static readonly BitSet _WS_in_basic_date_point1609 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000400000000000UL,0x0000000000000000UL,0x0000000000020000UL});
		public static readonly BitSet _set_in_basic_date_point1613 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		/// <summary>
		/// Compared with the qualified-year set only the third word differs, larger by 256, bit 8,
		/// the bit that _WS_in_basic_date_point1020 holds alone before OF. So at 1619 either a
		/// qualified year starts or the OF-named step comes first.
		/// </summary>
		public static readonly BitSet _WS_in_basic_date_point1619 = new BitSet(new ulong[]{5674935752754462752UL,14987981209273892878UL,636837368549083395UL,1424UL});
		public static readonly BitSet _OF_in_basic_date_point1622 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		public static readonly BitSet _WS_in_basic_date_point1624 = new BitSet(new ulong[]{5674935752754462752UL,14987981209273892878UL,636837368549083139UL,1424UL});
		/// <summary>
		/// The year at 1632 again takes the separator pair, allowing two years with one set-named
		/// qualifier in front.
		/// </summary>
		public static readonly BitSet _qualified_year_in_basic_date_point1632 = new BitSet(new ulong[]{0UL,0UL,274877906944UL,262144UL});
		public static readonly BitSet _uncertainty_separator_in_basic_date_point1634 = new BitSet(new ulong[]{5674935752754462752UL,14987981209273892878UL,636837368549083139UL,1424UL});
		public static readonly BitSet _qualified_year_in_basic_date_point1640 = new BitSet(new ulong[]{0x0000000000000002UL});
		/// <summary>
		/// {0, 0x40000000}: bit 30 of the second word, the only token accepted after the number at
		/// 1653, before LETTER_H.
		/// </summary>
		public static readonly BitSet _number_in_basic_date_point1653 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000040000000UL});
		public static readonly BitSet _LETTER_H_in_basic_date_point1655 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		public static readonly BitSet _WS_in_basic_date_point1657 = new BitSet(new ulong[]{5674935752754462752UL,14987981209273892878UL,636837368549083139UL,1424UL});
		public static readonly BitSet _qualified_year_in_basic_date_point1663 = new BitSet(new ulong[]{0x0000000000000002UL});
		/// <summary>
		/// 0x2000000000 is bit 37 of the second word, a different single token, before LETTER_Q;
		/// both forms run number, letter, WS-named step, year.
		/// </summary>
		public static readonly BitSet _number_in_basic_date_point1676 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000002000000000UL});
		public static readonly BitSet _LETTER_Q_in_basic_date_point1678 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		public static readonly BitSet _WS_in_basic_date_point1680 = new BitSet(new ulong[]{5674935752754462752UL,14987981209273892878UL,636837368549083139UL,1424UL});
		public static readonly BitSet _qualified_year_in_basic_date_point1686 = new BitSet(new ulong[]{0x0000000000000002UL});
		/// <summary>
		/// A qualified_year alone at 1699 is a complete alternative, so end-of-rule only.
		/// </summary>
		public static readonly BitSet _qualified_year_in_basic_date_point1699 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _THE_in_basic_date_point1709 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		public static readonly BitSet _WS_in_basic_date_point1711 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000180000UL});
		public static readonly BitSet _year_word_in_basic_date_point1715 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		public static readonly BitSet _WS_in_basic_date_point1717 = new BitSet(new ulong[]{5674935752754462752UL,14987981209273892878UL,636837368549083139UL,1424UL});
		public static readonly BitSet _qualified_year_in_basic_date_point1723 = new BitSet(new ulong[]{0x0000000000000002UL});
		/// <summary>
		/// Three words: 2^32 in the first, 200705835008 in the second, and bit 2 of the third (4).
		/// _separated_number_in_basic_date_point1738 builds the same values, so both number forms
		/// lead to the same continuation. No end-of-rule bit: the number cannot end
		/// basic_date_point here.
		/// </summary>
		public static readonly BitSet _number_in_basic_date_point1734 = new BitSet(new ulong[]{4294967296UL,200705835008UL,4UL});
		public static readonly BitSet _separated_number_in_basic_date_point1738 = new BitSet(new ulong[]{4294967296UL,200705835008UL,4UL});
		/// <summary>
		/// The trailing non-date element closes this alternative.
		/// </summary>
		public static readonly BitSet _non_date_after_number_without_whitespace_in_basic_date_point1741 = new BitSet(new ulong[]{0x0000000000000002UL});
		/// <summary>
		/// 262144 in the fourth word, written in decimal, is the same single bit as 0x40000 in
		/// _FROM_in_date_range176.
		/// </summary>
		public static readonly BitSet _number_in_basic_date_point1751 = new BitSet(new ulong[]{0UL,0UL,0UL,262144UL});
		public static readonly BitSet _separated_number_in_basic_date_point1755 = new BitSet(new ulong[]{0UL,0UL,0UL,262144UL});
		/// <summary>
		/// {0, 90731184128, 8}: after the number and the WS-named step the set covers the second
		/// and third words only and lacks the end-of-rule bit.
		/// </summary>
		public static readonly BitSet _WS_in_basic_date_point1758 = new BitSet(new ulong[]{0UL,90731184128UL,8UL});
		public static readonly BitSet _non_date_after_number_with_whitespace_in_basic_date_point1760 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _specific_time_in_time1783 = new BitSet(new ulong[]{0x0000000000000002UL});
		/// <summary>
		/// Both alternatives of time, at 1783 and 1796, end right after their only element.
		/// </summary>
		public static readonly BitSet _number_in_time1796 = new BitSet(new ulong[]{0x0000000000000002UL});
		/// <summary>
		/// 128 is bit 7 of the first word, 68736253952 sits in the second word, 16384 is bit 14 of
		/// the third, and 262144 is the last-word bit. The WS-named set below has the same first
		/// three words and drops the fourth, so the three-word tokens are accepted either at once
		/// or after the last-word token.
		/// </summary>
		public static readonly BitSet _number_in_specific_time1819 = new BitSet(new ulong[]{128UL,68736253952UL,16384UL,262144UL});
		public static readonly BitSet _WS_in_specific_time1821 = new BitSet(new ulong[]{128UL,68736253952UL,16384UL});
		public static readonly BitSet _twelve_hour_period_in_specific_time1828 = new BitSet(new ulong[]{0x0000000000000002UL});
		/// <summary>
		/// A one-word set, 2^32 (0x100000000), the only token before COLON; the same value is the
		/// first word of _number_in_basic_date_point1734.
		/// </summary>
		public static readonly BitSet _number_in_specific_time1841 = new BitSet(new ulong[]{0x0000000100000000UL});
		public static readonly BitSet _COLON_in_specific_time1843 = new BitSet(new ulong[]{0UL,549755813888UL,576460752303425536UL,1024UL});
		/// <summary>
		/// 130 is 128 + 2: the bits of _number_in_specific_time1819 plus end-of-rule. A time given
		/// in hours and minutes may stop here, while the bare number at 1819 must be followed by
		/// more.
		/// </summary>
		public static readonly BitSet _number_in_specific_time1849 = new BitSet(new ulong[]{130UL,68736253952UL,16384UL,262144UL});
		public static readonly BitSet _WS_in_specific_time1852 = new BitSet(new ulong[]{128UL,68736253952UL,16384UL});
		public static readonly BitSet _twelve_hour_period_in_specific_time1859 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _number_in_specific_time1874 = new BitSet(new ulong[]{0x0000000100000000UL});
		public static readonly BitSet _COLON_in_specific_time1876 = new BitSet(new ulong[]{0UL,549755813888UL,576460752303425536UL,1024UL});
		/// <summary>
		/// The middle number at 1882 must be followed by 2^32 alone again, so an
		/// hours-minutes-seconds time needs both COLON-named steps.
		/// </summary>
		public static readonly BitSet _number_in_specific_time1882 = new BitSet(new ulong[]{0x0000000100000000UL});
		public static readonly BitSet _COLON_in_specific_time1884 = new BitSet(new ulong[]{0UL,549755813888UL,576460752303425536UL,1024UL});
		/// <summary>
		/// Same 130-based set as at 1849: after the last number of a three-part time the rule may
		/// end or take a period.
		/// </summary>
		public static readonly BitSet _number_in_specific_time1890 = new BitSet(new ulong[]{130UL,68736253952UL,16384UL,262144UL});
		public static readonly BitSet _WS_in_specific_time1893 = new BitSet(new ulong[]{128UL,68736253952UL,16384UL});
		public static readonly BitSet _twelve_hour_period_in_specific_time1900 = new BitSet(new ulong[]{0x0000000000000002UL});
		/// <summary>
		/// Each twelve-hour period is one element ending the rule.
		/// </summary>
		public static readonly BitSet _am_in_twelve_hour_period1922 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _pm_in_twelve_hour_period1929 = new BitSet(new ulong[]{0x0000000000000002UL});
		/// <summary>
		/// Both day_of_month alternatives, a number or an ordinal, end right after their element.
		/// </summary>
		public static readonly BitSet _number_in_day_of_month1948 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _ordinal_in_day_of_month1959 = new BitSet(new ulong[]{0x0000000000000002UL});
		/// <summary>
		/// adjacent_modifier ends the prefix at once, while spaced_modifier at 1991 needs the
		/// last-word bit, and the WS-named step at 1993 then ends the rule: the spaced form always
		/// carries one trailing token inside modifier_prefix.
		/// </summary>
		public static readonly BitSet _adjacent_modifier_in_modifier_prefix1980 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _spaced_modifier_in_modifier_prefix1991 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		public static readonly BitSet _WS_in_modifier_prefix1993 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _about_in_spaced_modifier2010 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _AT_in_spaced_modifier2017 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		/// <summary>
		/// 0x400000 is bit 22 of the second word, the lone token before LEAST.
		/// </summary>
		public static readonly BitSet _WS_in_spaced_modifier2019 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000400000UL});
		public static readonly BitSet _LEAST_in_spaced_modifier2021 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _THE_in_spaced_modifier2029 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		/// <summary>
		/// 0x8000000000 is 2^39 in the first word, accepted before EARLY;
		/// _WS_in_spaced_modifier2055 holds the same.
		/// </summary>
		public static readonly BitSet _WS_in_spaced_modifier2031 = new BitSet(new ulong[]{0x0000008000000000UL});
		/// <summary>
		/// EARLY at 2035 ends its alternative, but EARLY at 2042 is followed by the last-word bit
		/// and then bit 11 of the second word (0x800) before IN; the position numbers tell the two
		/// uses apart.
		/// </summary>
		public static readonly BitSet _EARLY_in_spaced_modifier2035 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _EARLY_in_spaced_modifier2042 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		public static readonly BitSet _WS_in_spaced_modifier2044 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000800UL});
		public static readonly BitSet _IN_in_spaced_modifier2046 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _VERY_in_spaced_modifier2053 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		public static readonly BitSet _WS_in_spaced_modifier2055 = new BitSet(new ulong[]{0x0000008000000000UL});
		public static readonly BitSet _EARLY_in_spaced_modifier2057 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		public static readonly BitSet _WS_in_spaced_modifier2059 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000800UL});
		public static readonly BitSet _IN_in_spaced_modifier2061 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _THE_in_spaced_modifier2069 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		/// <summary>
		/// 0x200000, bit 21 of the first word, the single token before BEGINNING.
		/// </summary>
		public static readonly BitSet _WS_in_spaced_modifier2071 = new BitSet(new ulong[]{0x0000000000200000UL});
		public static readonly BitSet _BEGINNING_in_spaced_modifier2075 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		public static readonly BitSet _WS_in_spaced_modifier2077 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000100UL});
		public static readonly BitSet _OF_in_spaced_modifier2079 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _THE_in_spaced_modifier2087 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		/// <summary>
		/// 35184372088832 is 2^45 in the second word, accepted before MIDDLE; repeated in
		/// _WS_in_spaced_modifier2103.
		/// </summary>
		public static readonly BitSet _WS_in_spaced_modifier2089 = new BitSet(new ulong[]{0UL,35184372088832UL});
		/// <summary>
		/// MIDDLE at 2093 ends its alternative while MIDDLE at 2107 continues to an OF-named step,
		/// same pattern as EARLY.
		/// </summary>
		public static readonly BitSet _MIDDLE_in_spaced_modifier2093 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _THE_in_spaced_modifier2101 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		public static readonly BitSet _WS_in_spaced_modifier2103 = new BitSet(new ulong[]{0UL,35184372088832UL});
		public static readonly BitSet _MIDDLE_in_spaced_modifier2107 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		/// <summary>
		/// {0,0,256} is the same set as {0,0,0x100} in _WS_in_basic_date_point1020, written in
		/// decimal.
		/// </summary>
		public static readonly BitSet _WS_in_spaced_modifier2109 = new BitSet(new ulong[]{0UL,0UL,256UL});
		public static readonly BitSet _OF_in_spaced_modifier2111 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _THE_in_spaced_modifier2119 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		/// <summary>
		/// 0x100000000000 is bit 44 of the second word, the token before MID;
		/// _WS_in_adjacent_modifier2207 repeats it.
		/// </summary>
		public static readonly BitSet _WS_in_spaced_modifier2121 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000100000000000UL});
		public static readonly BitSet _MID_in_spaced_modifier2125 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _THE_in_spaced_modifier2133 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		/// <summary>
		/// 0x180000 in the second word, bits 19 and 20; the same pattern in the fourth word at
		/// _WS_in_date_range674 selects two other token types.
		/// </summary>
		public static readonly BitSet _WS_in_spaced_modifier2135 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000180000UL});
		public static readonly BitSet _late_in_spaced_modifier2139 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _late_in_spaced_modifier2146 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		public static readonly BitSet _WS_in_spaced_modifier2148 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000800UL});
		public static readonly BitSet _IN_in_spaced_modifier2150 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _THE_in_spaced_modifier2158 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		/// <summary>
		/// 562952100904960 is 2^49 + 2^31, two bits of the first word, accepted before the
		/// end-named element; _WS_in_spaced_modifier2181 holds the same.
		/// </summary>
		public static readonly BitSet _WS_in_spaced_modifier2160 = new BitSet(new ulong[]{562952100904960UL});
		public static readonly BitSet _end_in_spaced_modifier2164 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		public static readonly BitSet _WS_in_spaced_modifier2166 = new BitSet(new ulong[]{0UL,0UL,256UL});
		public static readonly BitSet _OF_in_spaced_modifier2168 = new BitSet(new ulong[]{0x0000000000000002UL});
		/// <summary>
		/// about at 2175 opens a longer modifier, so instead of ending it needs the last-word bit
		/// and then 2^49 of the third word, the set of _WS_in_date_range299, before THE.
		/// </summary>
		public static readonly BitSet _about_in_spaced_modifier2175 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		public static readonly BitSet _WS_in_spaced_modifier2177 = new BitSet(new ulong[]{0UL,0UL,562949953421312UL});
		public static readonly BitSet _THE_in_spaced_modifier2179 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		public static readonly BitSet _WS_in_spaced_modifier2181 = new BitSet(new ulong[]{562952100904960UL});
		public static readonly BitSet _end_in_spaced_modifier2183 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		public static readonly BitSet _WS_in_spaced_modifier2185 = new BitSet(new ulong[]{0UL,0UL,256UL});
		public static readonly BitSet _OF_in_spaced_modifier2187 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _THE_in_adjacent_modifier2205 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		public static readonly BitSet _WS_in_adjacent_modifier2207 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000100000000000UL});
		/// <summary>
		/// Bit 34 of the first word alone, the same bit that joins the last-word bit in
		/// _date_point_in_date_range186 and is the lone member of _WS_in_range_separator4428; here
		/// it is the only token allowed before the DASH-named element.
		/// </summary>
		public static readonly BitSet _MID_in_adjacent_modifier2211 = new BitSet(new ulong[]{0x0000000400000000UL});
		/// <summary>
		/// DASH ends adjacent_modifier outright, so unlike the spaced form no trailing token is
		/// required before the prefix ends.
		/// </summary>
		public static readonly BitSet _DASH_in_adjacent_modifier2213 = new BitSet(new ulong[]{0x0000000000000002UL});
		/// <summary>
		/// A full month name closes its alternative: end-of-rule only.
		/// </summary>
		public static readonly BitSet _JANUARY_in_full_month2232 = new BitSet(new ulong[]{0x0000000000000002UL});
		/// <summary>
		/// Two bits: end-of-rule and bit 13 of the third word (0x2000). The abbreviation may end
		/// full_month or be followed by that token, and the next field is named for a PERIOD
		/// element. Every abbreviation field from JAN to DEC, SEP and SEPT included, carries this
		/// pair, while MAY carries end-of-rule alone.
		/// </summary>
		public static readonly BitSet _JAN_in_full_month2236 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000000000000UL,0x0000000000002000UL});
		/// <summary>
		/// After the PERIOD-named element the alternative is done.
		/// </summary>
		public static readonly BitSet _PERIOD_in_full_month2238 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _FEBRUARY_in_full_month2248 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _FEB_in_full_month2252 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000000000000UL,0x0000000000002000UL});
		public static readonly BitSet _PERIOD_in_full_month2254 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _MARCH_in_full_month2264 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _MAR_in_full_month2268 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000000000000UL,0x0000000000002000UL});
		public static readonly BitSet _PERIOD_in_full_month2270 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _APRIL_in_full_month2280 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _APR_in_full_month2284 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000000000000UL,0x0000000000002000UL});
		public static readonly BitSet _PERIOD_in_full_month2286 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _MAY_in_full_month2296 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _JUNE_in_full_month2305 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _JUN_in_full_month2309 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000000000000UL,0x0000000000002000UL});
		public static readonly BitSet _PERIOD_in_full_month2311 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _JULY_in_full_month2321 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _JUL_in_full_month2325 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000000000000UL,0x0000000000002000UL});
		public static readonly BitSet _PERIOD_in_full_month2327 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _AUGUST_in_full_month2337 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _AUG_in_full_month2341 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000000000000UL,0x0000000000002000UL});
		public static readonly BitSet _PERIOD_in_full_month2343 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _SEPTEMBER_in_full_month2353 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _SEP_in_full_month2357 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000000000000UL,0x0000000000002000UL});
		public static readonly BitSet _PERIOD_in_full_month2359 = new BitSet(new ulong[]{0x0000000000000002UL});
		/// <summary>
		/// SEPT has its own pair of fields next to SEP, so both short forms accept the same
		/// optional trailing token.
		/// </summary>
		public static readonly BitSet _SEPT_in_full_month2364 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000000000000UL,0x0000000000002000UL});
		public static readonly BitSet _PERIOD_in_full_month2366 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _OCTOBER_in_full_month2376 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _OCT_in_full_month2380 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000000000000UL,0x0000000000002000UL});
		public static readonly BitSet _PERIOD_in_full_month2382 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _NOVEMBER_in_full_month2392 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _NOV_in_full_month2396 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000000000000UL,0x0000000000002000UL});
		public static readonly BitSet _PERIOD_in_full_month2398 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _DECEMBER_in_full_month2408 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _DEC_in_full_month2412 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000000000000UL,0x0000000000002000UL});
		public static readonly BitSet _PERIOD_in_full_month2414 = new BitSet(new ulong[]{0x0000000000000002UL});
		/// <summary>
		/// A leading bc at 2439 must be followed by the last-word bit; _WS_in_qualified_year2441
		/// then expects the year start set.
		/// </summary>
		public static readonly BitSet _bc_in_qualified_year2439 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		/// <summary>
		/// The qualified-year set is larger than this one by 35127328 in the first word (2^25 +
		/// 2^20 + 2^19 + 2^5) and by 117440512 in the second (2^26 + 2^25 + 2^24), and equal
		/// elsewhere. Those bits are the first and second words of _WS_in_qualified_year2462 and
		/// _WS_in_qualified_year2496 combined.
		/// </summary>
		public static readonly BitSet _WS_in_qualified_year2441 = new BitSet(new ulong[]{5674935752719335424UL,14987981209156452366UL,636837368549083139UL,1424UL});
		public static readonly BitSet _year_in_qualified_year2447 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _year_in_qualified_year2460 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		/// <summary>
		/// {0x180000, 0x2000000}: bits 19 and 20 of the first word and bit 25 of the second, three
		/// tokens accepted before a bc-named element. The same array appears in
		/// _LEFT_PAREN_in_qualified_year2528, _WS_in_qualified_year2547,
		/// _number_in_qualified_year2641 and _WS_in_special_qualified_year2906.
		/// </summary>
		public static readonly BitSet _WS_in_qualified_year2462 = new BitSet(new ulong[]{0x0000000000180000UL,0x0000000002000000UL});
		public static readonly BitSet _bc_in_qualified_year2464 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _ad_in_qualified_year2473 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		public static readonly BitSet _WS_in_qualified_year2475 = new BitSet(new ulong[]{5674935752719335424UL,14987981209156452366UL,636837368549083139UL,1424UL});
		public static readonly BitSet _year_in_qualified_year2481 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _year_in_qualified_year2494 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		/// <summary>
		/// {0x2000020, 0x5000000}: bits 5 and 25 of the first word and bits 24 and 26 of the
		/// second, four tokens accepted before an ad-named element; repeated in
		/// _WS_in_qualified_year2581, _number_in_qualified_year2671 and
		/// _WS_in_special_qualified_year2940.
		/// </summary>
		public static readonly BitSet _WS_in_qualified_year2496 = new BitSet(new ulong[]{0x0000000002000020UL,0x0000000005000000UL});
		public static readonly BitSet _ad_in_qualified_year2498 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _year_in_qualified_year2511 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _year_in_qualified_year2524 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		public static readonly BitSet _WS_in_qualified_year2526 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000800000UL});
		/// <summary>
		/// After the left parenthesis the same three-token set as before a bare bc, so the
		/// parenthesised form accepts the same bc tokens.
		/// </summary>
		public static readonly BitSet _LEFT_PAREN_in_qualified_year2528 = new BitSet(new ulong[]{0x0000000000180000UL,0x0000000002000000UL});
		/// <summary>
		/// {0,0,0x20000}, bit 17 of the third word, the only token accepted after the bc at 2530;
		/// _HEMISPHERE_in_season4341 and _AUSTRAL_in_season4345 hold the same, each before a
		/// RIGHT_PAREN-named element.
		/// </summary>
		public static readonly BitSet _bc_in_qualified_year2530 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000020000UL});
		public static readonly BitSet _RIGHT_PAREN_in_qualified_year2532 = new BitSet(new ulong[]{0x0000000000000002UL});
		/// <summary>
		/// A separated_number as year must be followed by the last-word bit, then the bc set; no
		/// end-of-rule bit, so the qualifier is required in this alternative.
		/// </summary>
		public static readonly BitSet _separated_number_in_qualified_year2545 = new BitSet(new ulong[]{0UL,0UL,0UL,262144UL});
		public static readonly BitSet _WS_in_qualified_year2547 = new BitSet(new ulong[]{0x0000000000180000UL,0x0000000002000000UL});
		public static readonly BitSet _bc_in_qualified_year2549 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _bc_in_qualified_year2558 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		/// <summary>
		/// The set of _WS_in_basic_date_point852 minus its second-word bit: 2^59 + 2^11 in the
		/// third word and bit 10 in the fourth.
		/// </summary>
		public static readonly BitSet _WS_in_qualified_year2560 = new BitSet(new ulong[]{0UL,0UL,576460752303425536UL,1024UL});
		public static readonly BitSet _separated_number_in_qualified_year2566 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _separated_number_in_qualified_year2579 = new BitSet(new ulong[]{0UL,0UL,0UL,262144UL});
		public static readonly BitSet _WS_in_qualified_year2581 = new BitSet(new ulong[]{0x0000000002000020UL,0x0000000005000000UL});
		public static readonly BitSet _ad_in_qualified_year2583 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _ad_in_qualified_year2592 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		public static readonly BitSet _WS_in_qualified_year2594 = new BitSet(new ulong[]{0UL,0UL,576460752303425536UL,1024UL});
		public static readonly BitSet _separated_number_in_qualified_year2600 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _separated_number_in_qualified_year2613 = new BitSet(new ulong[]{0x0000000000000002UL});
		/// <summary>
		/// A bc at 2622 is followed by the four-bit set of _WS_in_basic_date_point852 directly,
		/// with no WS-named step between, unlike the bc at 2558.
		/// </summary>
		public static readonly BitSet _bc_in_qualified_year2622 = new BitSet(new ulong[]{0UL,549755813888UL,576460752303425536UL,1024UL});
		public static readonly BitSet _number_in_qualified_year2628 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _number_in_qualified_year2641 = new BitSet(new ulong[]{0x0000000000180000UL,0x0000000002000000UL});
		public static readonly BitSet _bc_in_qualified_year2643 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _ad_in_qualified_year2652 = new BitSet(new ulong[]{0UL,549755813888UL,576460752303425536UL,1024UL});
		public static readonly BitSet _number_in_qualified_year2658 = new BitSet(new ulong[]{0x0000000000000002UL});
		/// <summary>
		/// A number at 2671 may be followed only by the ad set; the form without whitespace takes
		/// the ad tokens straight after the digits.
		/// </summary>
		public static readonly BitSet _number_in_qualified_year2671 = new BitSet(new ulong[]{0x0000000002000020UL,0x0000000005000000UL});
		public static readonly BitSet _ad_in_qualified_year2673 = new BitSet(new ulong[]{0x0000000000000002UL});
		/// <summary>
		/// A bare number as year ends the alternative.
		/// </summary>
		public static readonly BitSet _number_in_year2697 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _THE_in_year2707 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		public static readonly BitSet _WS_in_year2709 = new BitSet(new ulong[]{0UL,549755813888UL,576460752303425536UL,1024UL});
		/// <summary>
		/// Bit 9 of the first word (0x200) and bit 38 of the second (0x4000000000).
		/// _APOSTROPHE_in_year2719 holds only the second bit, so the element at 2719 can be
		/// skipped: the second-word token is accepted straight after the number or after the
		/// first-word one.
		/// </summary>
		public static readonly BitSet _number_in_year2717 = new BitSet(new ulong[]{0x0000000000000200UL,0x0000004000000000UL});
		public static readonly BitSet _APOSTROPHE_in_year2719 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000004000000000UL});
		/// <summary>
		/// After LETTER_S at 2722 only the last-word bit; at 2780 the same letter ends the
		/// alternative, so only there can a year stop on it.
		/// </summary>
		public static readonly BitSet _LETTER_S_in_year2722 = new BitSet(new ulong[]{0UL,0UL,0UL,262144UL});
		public static readonly BitSet _WS_in_year2724 = new BitSet(new ulong[]{103079215104UL});
		public static readonly BitSet _decade_in_year2726 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _THE_in_year2736 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		public static readonly BitSet _WS_in_year2738 = new BitSet(new ulong[]{0UL,549755813888UL,576460752303425536UL,1024UL});
		public static readonly BitSet _number_in_year2746 = new BitSet(new ulong[]{0x0000000000000200UL,0x0000004000000000UL});
		public static readonly BitSet _APOSTROPHE_in_year2748 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000004000000000UL});
		public static readonly BitSet _LETTER_S_in_year2751 = new BitSet(new ulong[]{0UL,0UL,0UL,262144UL});
		/// <summary>
		/// 1006632960 is 0x3C000000, bits 26 to 29 of the first word, and 67108864 is 2^26 in the
		/// second: five token types. The same array is built in _DASH_in_year2803, _WS_in_year2807
		/// and _WS_in_year2813; the century fields below name five leading elements.
		/// </summary>
		public static readonly BitSet _WS_in_year2753 = new BitSet(new ulong[]{1006632960UL,67108864UL});
		public static readonly BitSet _century_in_year2755 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _THE_in_year2765 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		public static readonly BitSet _WS_in_year2767 = new BitSet(new ulong[]{0UL,549755813888UL,576460752303425536UL,1024UL});
		public static readonly BitSet _number_in_year2775 = new BitSet(new ulong[]{0x0000000000000200UL,0x0000004000000000UL});
		public static readonly BitSet _APOSTROPHE_in_year2777 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000004000000000UL});
		public static readonly BitSet _LETTER_S_in_year2780 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _THE_in_year2790 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		public static readonly BitSet _WS_in_year2792 = new BitSet(new ulong[]{5674935752719335424UL,14987981209156452366UL,636274418595661827UL,1424UL});
		/// <summary>
		/// The ordinal at 2800 may be followed by 2^34 in the first word or by the last-word bit;
		/// _DASH_in_year2803 and _WS_in_year2807 then share the five-token set.
		/// </summary>
		public static readonly BitSet _ordinal_in_year2800 = new BitSet(new ulong[]{17179869184UL,0UL,0UL,262144UL});
		public static readonly BitSet _DASH_in_year2803 = new BitSet(new ulong[]{1006632960UL,67108864UL});
		public static readonly BitSet _WS_in_year2807 = new BitSet(new ulong[]{1006632960UL,67108864UL});
		/// <summary>
		/// DASH at 2811 needs the last-word bit first, so in that branch the WS-named step at 2813
		/// cannot be skipped before century.
		/// </summary>
		public static readonly BitSet _DASH_in_year2811 = new BitSet(new ulong[]{0UL,0UL,0UL,262144UL});
		public static readonly BitSet _WS_in_year2813 = new BitSet(new ulong[]{1006632960UL,67108864UL});
		public static readonly BitSet _century_in_year2816 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _THE_in_year2826 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		public static readonly BitSet _WS_in_year2828 = new BitSet(new ulong[]{5674935752719335424UL,14987981209156452366UL,636274418595661827UL,1424UL});
		public static readonly BitSet _ordinal_in_year2836 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		/// <summary>
		/// 17873661021126656 is 2^54 − 2^47, bits 47 through 53 of the second word: seven token
		/// types accepted before millennium.
		/// </summary>
		public static readonly BitSet _WS_in_year2838 = new BitSet(new ulong[]{0UL,17873661021126656UL});
		public static readonly BitSet _millennium_in_year2840 = new BitSet(new ulong[]{0x0000000000000002UL});
		/// <summary>
		/// Against _WS_in_special_qualified_year2919 the first word is larger by 33554464
		/// (0x2000020) and the second by 83886080 (0x5000000), the rest equal. Those increments are
		/// the array of _WS_in_qualified_year2496, so this set is 2919's plus the four tokens
		/// expected before an ad-named element.
		/// </summary>
		public static readonly BitSet _modifier_prefix_in_special_date_point2863 = new BitSet(new ulong[]{17663349735534100512UL,12393906174607491585UL,408244448980370432UL,864UL});
		public static readonly BitSet _special_qualified_year_in_special_date_point2870 = new BitSet(new ulong[]{0x0000000000000002UL});
		/// <summary>
		/// specific_time ends the second special_date_point alternative.
		/// </summary>
		public static readonly BitSet _specific_time_in_special_date_point2883 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _special_year_in_special_qualified_year2904 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		/// <summary>
		/// The special year at 2904 shares the bc set with the plain year at 2460.
		/// </summary>
		public static readonly BitSet _WS_in_special_qualified_year2906 = new BitSet(new ulong[]{0x0000000000180000UL,0x0000000002000000UL});
		public static readonly BitSet _bc_in_special_qualified_year2908 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _ad_in_special_qualified_year2917 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		public static readonly BitSet _WS_in_special_qualified_year2919 = new BitSet(new ulong[]{17663349735500546048UL,12393906174523605505UL,408244448980370432UL,864UL});
		/// <summary>
		/// The special_year after ad ends the rule, as does the plain year after ad at 2481.
		/// </summary>
		public static readonly BitSet _special_year_in_special_qualified_year2925 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _special_year_in_special_qualified_year2938 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		public static readonly BitSet _WS_in_special_qualified_year2940 = new BitSet(new ulong[]{0x0000000002000020UL,0x0000000005000000UL});
		public static readonly BitSet _ad_in_special_qualified_year2942 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _special_year_in_special_qualified_year2955 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _four_or_less_digit_cardinal_in_special_year2978 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _THE_in_special_year2988 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		/// <summary>
		/// Against _WS_in_special_qualified_year2919 the second word is smaller by 512 (bit 9) and
		/// the third by 72620543991349248 (2^56 + 2^49). Bit 9 of the second word is the lone bit
		/// of _WS_in_decade_in_words3151, 2^56 of the third that of _WS_in_four_digit_cardinal3369,
		/// and 2^49 that of _WS_in_date_range299.
		/// </summary>
		public static readonly BitSet _WS_in_special_year2990 = new BitSet(new ulong[]{17663349735500546048UL,12393906174523604993UL,335623904989021184UL,864UL});
		public static readonly BitSet _decade_in_words_in_special_year2998 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _THE_in_special_year3008 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		/// <summary>
		/// The same four values serve _WS_in_special_year3030, _WS_in_three_digit_cardinal3497,
		/// _WS_in_three_digit_cardinal3552 and _WS_in_four_digit_cardinal3414 minus one bit there,
		/// so century, millennium and cardinal positions share one start set.
		/// </summary>
		public static readonly BitSet _WS_in_special_year3010 = new BitSet(new ulong[]{15285431540062879744UL,10088063165309911041UL,326546302361928704UL,800UL});
		public static readonly BitSet _century_in_words_in_special_year3018 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _THE_in_special_year3028 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		public static readonly BitSet _WS_in_special_year3030 = new BitSet(new ulong[]{15285431540062879744UL,10088063165309911041UL,326546302361928704UL,800UL});
		public static readonly BitSet _millennium_in_words_in_special_year3038 = new BitSet(new ulong[]{0x0000000000000002UL});
		/// <summary>
		/// The same two bits as _date_point_in_date_range186, written in decimal: 17179869184 is
		/// 2^34 and 262144 the last-word bit. Unrelated positions can share a set; each field still
		/// builds its own object.
		/// </summary>
		public static readonly BitSet _two_or_one_digit_cardinal_in_millennium_in_words3061 = new BitSet(new ulong[]{17179869184UL,0UL,0UL,262144UL});
		/// <summary>
		/// 0x0200000000000000 is 2^57 in the third word, the only token accepted before THOUSANDS.
		/// </summary>
		public static readonly BitSet _set_in_millennium_in_words3063 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0200000000000000UL});
		public static readonly BitSet _THOUSANDS_in_millennium_in_words3071 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _two_or_one_digit_cardinal_in_century_in_words3094 = new BitSet(new ulong[]{17179869184UL,0UL,0UL,262144UL});
		/// <summary>
		/// 0x400 is bit 10 of the second word, the only token before HUNDREDS.
		/// </summary>
		public static readonly BitSet _set_in_century_in_words3096 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000400UL});
		public static readonly BitSet _HUNDREDS_in_century_in_words3104 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _tens_decade_in_decade_in_words3127 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _two_or_one_digit_cardinal_in_decade_in_words3140 = new BitSet(new ulong[]{17179869184UL,0UL,0UL,262144UL});
		/// <summary>
		/// Identical values in _DASH_in_decade_in_words3147 and _WS_in_decade_in_words3155: after
		/// the WS-named step, the DASH-named step, or HUNDRED plus whitespace, the same tens_decade
		/// start set applies.
		/// </summary>
		public static readonly BitSet _WS_in_decade_in_words3143 = new BitSet(new ulong[]{2377918195437666304UL,2305843009213693952UL,9077602627092480UL,64UL});
		public static readonly BitSet _DASH_in_decade_in_words3147 = new BitSet(new ulong[]{2377918195437666304UL,2305843009213693952UL,9077602627092480UL,64UL});
		/// <summary>
		/// {0, 0x200}, bit 9 of the second word, before HUNDRED; _WS_in_three_digit_cardinal3486
		/// and _WS_in_three_digit_cardinal3518 hold the same.
		/// </summary>
		public static readonly BitSet _WS_in_decade_in_words3151 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000200UL});
		public static readonly BitSet _HUNDRED_in_decade_in_words3153 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		public static readonly BitSet _WS_in_decade_in_words3155 = new BitSet(new ulong[]{2377918195437666304UL,2305843009213693952UL,9077602627092480UL,64UL});
		public static readonly BitSet _tens_decade_in_decade_in_words3162 = new BitSet(new ulong[]{0x0000000000000002UL});
		/// <summary>
		/// After a numeric ordinal the set spans 2^56 in the second word and several bits of the
		/// third; the ordinal_suffix at 3188 then has the same optional-trailing pair as the month
		/// abbreviations.
		/// </summary>
		public static readonly BitSet _number_in_ordinal3186 = new BitSet(new ulong[]{0UL,72057594037927936UL,283674000031744UL});
		public static readonly BitSet _ordinal_suffix_in_ordinal3188 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000000000000UL,0x0000000000002000UL});
		public static readonly BitSet _PERIOD_in_ordinal3190 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _one_digit_ordinal_in_ordinal3202 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _two_digit_ordinal_in_ordinal3213 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _cardinal_decile_in_ordinal3224 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		/// <summary>
		/// Equal to _DASH_in_ordinal3245: whether the decile is followed by the WS-named or the
		/// DASH-named step, the same one_digit_ordinal start set comes next.
		/// </summary>
		public static readonly BitSet _WS_in_ordinal3226 = new BitSet(new ulong[]{612498345415409664UL,1099511627780UL,1125917221978114UL});
		public static readonly BitSet _one_digit_ordinal_in_ordinal3232 = new BitSet(new ulong[]{0x0000000000000002UL});
		/// <summary>
		/// cardinal_decile at 3243 expects only 2^34 of the first word, the bit that precedes
		/// DASH-named elements elsewhere, while the one at 3224 expects only the last-word bit;
		/// each alternative fixes its separator.
		/// </summary>
		public static readonly BitSet _cardinal_decile_in_ordinal3243 = new BitSet(new ulong[]{17179869184UL});
		public static readonly BitSet _DASH_in_ordinal3245 = new BitSet(new ulong[]{612498345415409664UL,1099511627780UL,1125917221978114UL});
		public static readonly BitSet _one_digit_ordinal_in_ordinal3251 = new BitSet(new ulong[]{0x0000000000000002UL});
		/// <summary>
		/// Each of the four number alternatives is a single token that ends the rule.
		/// </summary>
		public static readonly BitSet _ONE_DIGIT_NUMBER_in_number3273 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _TWO_DIGIT_NUMBER_in_number3286 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _THREE_DIGIT_NUMBER_in_number3299 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _LONG_NUMBER_in_number3312 = new BitSet(new ulong[]{0x0000000000000002UL});
		/// <summary>
		/// Both four_or_less_digit_cardinal alternatives are a single sub-rule ending the rule.
		/// </summary>
		public static readonly BitSet _three_or_less_digit_cardinal_in_four_or_less_digit_cardinal3335 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _four_digit_cardinal_in_four_or_less_digit_cardinal3346 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _three_or_less_digit_cardinal_in_four_digit_cardinal3367 = new BitSet(new ulong[]{0UL,0UL,0UL,262144UL});
		/// <summary>
		/// 72057594037927936 is 2^56 in the third word, the one token accepted before THOUSAND;
		/// _WS_in_four_digit_cardinal3401 repeats it.
		/// </summary>
		public static readonly BitSet _WS_in_four_digit_cardinal3369 = new BitSet(new ulong[]{0UL,0UL,72057594037927936UL});
		public static readonly BitSet _THOUSAND_in_four_digit_cardinal3371 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		/// <summary>
		/// 0x100 in the first word, bit 8, before AND; the same lone bit as _WS_in_date_range253.
		/// </summary>
		public static readonly BitSet _WS_in_four_digit_cardinal3374 = new BitSet(new ulong[]{0x0000000000000100UL});
		public static readonly BitSet _AND_in_four_digit_cardinal3376 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		/// <summary>
		/// The set of _WS_in_special_year3010 plus bit 9 of the second word (512 more there), the
		/// lone member of _WS_in_three_digit_cardinal3486.
		/// </summary>
		public static readonly BitSet _WS_in_four_digit_cardinal3380 = new BitSet(new ulong[]{15285431540062879744UL,10088063165309911553UL,326546302361928704UL,800UL});
		public static readonly BitSet _three_or_less_digit_cardinal_in_four_digit_cardinal3386 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _three_or_less_digit_cardinal_in_four_digit_cardinal3399 = new BitSet(new ulong[]{0UL,0UL,0UL,262144UL});
		public static readonly BitSet _WS_in_four_digit_cardinal3401 = new BitSet(new ulong[]{0UL,0UL,72057594037927936UL});
		/// <summary>
		/// THOUSAND at 3403 ends its alternative, at 3412 it needs the last-word bit, and at 3429
		/// it stands alone: three positions, three sets.
		/// </summary>
		public static readonly BitSet _THOUSAND_in_four_digit_cardinal3403 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _THOUSAND_in_four_digit_cardinal3412 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		public static readonly BitSet _WS_in_four_digit_cardinal3414 = new BitSet(new ulong[]{15285431540062879744UL,10088063165309911553UL,326546302361928704UL,800UL});
		public static readonly BitSet _three_or_less_digit_cardinal_in_four_digit_cardinal3420 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _THOUSAND_in_four_digit_cardinal3429 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _two_or_one_digit_cardinal_in_three_or_less_digit_cardinal3452 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _three_digit_cardinal_in_three_or_less_digit_cardinal3463 = new BitSet(new ulong[]{0x0000000000000002UL});
		/// <summary>
		/// two_or_one_digit_cardinal at 3484 must see the last-word bit before HUNDRED; the same
		/// holds at 3516 and 3533.
		/// </summary>
		public static readonly BitSet _two_or_one_digit_cardinal_in_three_digit_cardinal3484 = new BitSet(new ulong[]{0UL,0UL,0UL,262144UL});
		public static readonly BitSet _WS_in_three_digit_cardinal3486 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000200UL});
		public static readonly BitSet _HUNDRED_in_three_digit_cardinal3488 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		public static readonly BitSet _WS_in_three_digit_cardinal3491 = new BitSet(new ulong[]{0x0000000000000100UL});
		public static readonly BitSet _AND_in_three_digit_cardinal3493 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		public static readonly BitSet _WS_in_three_digit_cardinal3497 = new BitSet(new ulong[]{15285431540062879744UL,10088063165309911041UL,326546302361928704UL,800UL});
		public static readonly BitSet _two_or_one_digit_cardinal_in_three_digit_cardinal3503 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _two_or_one_digit_cardinal_in_three_digit_cardinal3516 = new BitSet(new ulong[]{0UL,0UL,0UL,262144UL});
		public static readonly BitSet _WS_in_three_digit_cardinal3518 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000200UL});
		/// <summary>
		/// HUNDRED at 3520 ends its alternative, while HUNDRED at 3488 continues to the AND-named
		/// step.
		/// </summary>
		public static readonly BitSet _HUNDRED_in_three_digit_cardinal3520 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _two_or_one_digit_cardinal_in_three_digit_cardinal3533 = new BitSet(new ulong[]{0UL,0UL,0UL,262144UL});
		/// <summary>
		/// A different four-word set after the cardinal and WS-named step at 3535, leading into
		/// two_digit_cardinal rather than the wider cardinal set.
		/// </summary>
		public static readonly BitSet _WS_in_three_digit_cardinal3535 = new BitSet(new ulong[]{4909136899089629184UL,9799832789158199297UL,38315924045955072UL,288UL});
		public static readonly BitSet _two_digit_cardinal_in_three_digit_cardinal3541 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _HUNDRED_in_three_digit_cardinal3550 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		public static readonly BitSet _WS_in_three_digit_cardinal3552 = new BitSet(new ulong[]{15285431540062879744UL,10088063165309911041UL,326546302361928704UL,800UL});
		public static readonly BitSet _two_or_one_digit_cardinal_in_three_digit_cardinal3558 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _HUNDRED_in_three_digit_cardinal3567 = new BitSet(new ulong[]{0x0000000000000002UL});
		/// <summary>
		/// Both alternatives of two_or_one_digit_cardinal end after their one sub-rule.
		/// </summary>
		public static readonly BitSet _one_digit_cardinal_in_two_or_one_digit_cardinal3590 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _two_digit_cardinal_in_two_or_one_digit_cardinal3601 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _tens_cardinal_in_two_digit_cardinal3622 = new BitSet(new ulong[]{0x0000000000000002UL});
		/// <summary>
		/// 2^34 or the last-word bit, the same pair as _date_point_in_date_range186; then
		/// _set_in_two_digit_cardinal3637 expects a large multi-word set.
		/// </summary>
		public static readonly BitSet _cardinal_decile_in_two_digit_cardinal3635 = new BitSet(new ulong[]{17179869184UL,0UL,0UL,262144UL});
		public static readonly BitSet _set_in_two_digit_cardinal3637 = new BitSet(new ulong[]{10376294640973250560UL,288230376151711744UL,288230378315973632UL,512UL});
		public static readonly BitSet _one_digit_cardinal_in_two_digit_cardinal3649 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _cardinal_decile_in_two_digit_cardinal3662 = new BitSet(new ulong[]{0x0000000000000002UL});
		/// <summary>
		/// A set-named match whose follow is 2^33 alone, 8589934592.
		/// </summary>
		public static readonly BitSet _set_in_separated_number3691 = new BitSet(new ulong[]{8589934592UL});
		/// <summary>
		/// 2^59 of the third word, the lone token accepted before THREE_DIGIT_NUMBER.
		/// </summary>
		public static readonly BitSet _COMMA_in_separated_number3708 = new BitSet(new ulong[]{0UL,0UL,576460752303423488UL});
		/// <summary>
		/// 8589934594 is 2^33 + 2: the bit of _set_in_separated_number3691 plus end-of-rule. After
		/// a three-digit group the rule may end or take that 2^33 token again, looping back through
		/// the COMMA-named step; each further group passes this point once more.
		/// </summary>
		public static readonly BitSet _THREE_DIGIT_NUMBER_in_separated_number3714 = new BitSet(new ulong[]{8589934594UL});
		/// <summary>
		/// Each one-digit ordinal word is an alternative on its own, so all ten fields in this
		/// group hold end-of-rule alone.
		/// </summary>
		public static readonly BitSet _FIRST_in_one_digit_ordinal3738 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _LST_in_one_digit_ordinal3745 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _SECOND_in_one_digit_ordinal3752 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _THIRD_in_one_digit_ordinal3759 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _FOURTH_in_one_digit_ordinal3766 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _FIFTH_in_one_digit_ordinal3773 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _SIXTH_in_one_digit_ordinal3780 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _SEVENTH_in_one_digit_ordinal3787 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _EIGHTH_in_one_digit_ordinal3794 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _NINTH_in_one_digit_ordinal3801 = new BitSet(new ulong[]{0x0000000000000002UL});
		/// <summary>
		/// All nineteen two-digit ordinal fields hold end-of-rule alone: every word is a complete
		/// alternative.
		/// </summary>
		public static readonly BitSet _TENTH_in_two_digit_ordinal3817 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _ELEVENTH_in_two_digit_ordinal3824 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _TWELFTH_in_two_digit_ordinal3831 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _THIRTEENTH_in_two_digit_ordinal3838 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _FOURTEENTH_in_two_digit_ordinal3845 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _FIFTEENTH_in_two_digit_ordinal3852 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _SIXTEENTH_in_two_digit_ordinal3859 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _SEVENTEENTH_in_two_digit_ordinal3866 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _EIGHTEENTH_in_two_digit_ordinal3873 = new BitSet(new ulong[]{0x0000000000000002UL});
		/// <summary>
		/// NINTEENTH and NINETEENTH are two separate alternatives, each with its own field, and
		/// both end the rule.
		/// </summary>
		public static readonly BitSet _NINTEENTH_in_two_digit_ordinal3880 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _NINETEENTH_in_two_digit_ordinal3887 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _TWENTIETH_in_two_digit_ordinal3894 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _THIRTIETH_in_two_digit_ordinal3901 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _FOURTIETH_in_two_digit_ordinal3908 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _FIFTIETH_in_two_digit_ordinal3915 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _SIXTIETH_in_two_digit_ordinal3922 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _SEVENTIETH_in_two_digit_ordinal3929 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _EIGHTIETH_in_two_digit_ordinal3936 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _NINETIETH_in_two_digit_ordinal3943 = new BitSet(new ulong[]{0x0000000000000002UL});
		/// <summary>
		/// The ten tens_cardinal fields, like the eight cardinal_decile and nine one_digit_cardinal
		/// fields below, hold end-of-rule alone.
		/// </summary>
		public static readonly BitSet _TEN_in_tens_cardinal3960 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _ELEVEN_in_tens_cardinal3967 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _TWELVE_in_tens_cardinal3974 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _THIRTEEN_in_tens_cardinal3981 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _FOURTEEN_in_tens_cardinal3988 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _FIFTEEN_in_tens_cardinal3995 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _SIXTEEN_in_tens_cardinal4002 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _SEVENTEEN_in_tens_cardinal4009 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _EIGHTEEN_in_tens_cardinal4016 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _NINETEEN_in_tens_cardinal4023 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _TWENTY_in_cardinal_decile4040 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _THIRTY_in_cardinal_decile4047 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _FORTY_in_cardinal_decile4054 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _FIFTY_in_cardinal_decile4061 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _SIXTY_in_cardinal_decile4068 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _SEVENTY_in_cardinal_decile4075 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _EIGHTY_in_cardinal_decile4082 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _NINETY_in_cardinal_decile4089 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _ONE_in_one_digit_cardinal4106 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _TWO_in_one_digit_cardinal4113 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _THREE_in_one_digit_cardinal4120 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _FOUR_in_one_digit_cardinal4127 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _FIVE_in_one_digit_cardinal4134 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _SIX_in_one_digit_cardinal4141 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _SEVEN_in_one_digit_cardinal4148 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _EIGHT_in_one_digit_cardinal4155 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _NINE_in_one_digit_cardinal4162 = new BitSet(new ulong[]{0x0000000000000002UL});
		/// <summary>
		/// All nine tens_decade words end the rule.
		/// </summary>
		public static readonly BitSet _TENS_in_tens_decade4179 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _TWENTIES_in_tens_decade4186 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _THIRTIES_in_tens_decade4193 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _FORTIES_in_tens_decade4200 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _FIFTIES_in_tens_decade4207 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _SIXTIES_in_tens_decade4214 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _SEVENTIES_in_tens_decade4221 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _EIGHTIES_in_tens_decade4228 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _NINETIES_in_tens_decade4235 = new BitSet(new ulong[]{0x0000000000000002UL});
		/// <summary>
		/// A season given as basic_season alone ends there; the alternative at 4330 needs the
		/// last-word bit and a left parenthesis.
		/// </summary>
		public static readonly BitSet _basic_season_in_season4317 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _basic_season_in_season4330 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		/// <summary>
		/// {0, 0x800000}: bit 23 of the second word, the only token before LEFT_PAREN;
		/// _WS_in_qualified_year2526 holds the same.
		/// </summary>
		public static readonly BitSet _WS_in_season4332 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000800000UL});
		/// <summary>
		/// Two choices after the parenthesis: bit 17 of the first word or 2^39 of the third
		/// (0x8000000000), matching the two branches named SOUTHERN and AUSTRAL that follow.
		/// </summary>
		public static readonly BitSet _LEFT_PAREN_in_season4334 = new BitSet(new ulong[]{0x0000000000020000UL,0x0000000000000000UL,0x0000008000000000UL});
		public static readonly BitSet _SOUTHERN_in_season4337 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		/// <summary>
		/// 0x100 in the second word, bit 8, before HEMISPHERE.
		/// </summary>
		public static readonly BitSet _WS_in_season4339 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000100UL});
		public static readonly BitSet _HEMISPHERE_in_season4341 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000020000UL});
		public static readonly BitSet _AUSTRAL_in_season4345 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000020000UL});
		public static readonly BitSet _RIGHT_PAREN_in_season4348 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _WINTER_in_basic_season4367 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _SPRING_in_basic_season4374 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _SUMMER_in_basic_season4381 = new BitSet(new ulong[]{0x0000000000000002UL});
		/// <summary>
		/// All four basic_season alternatives end the rule.
		/// </summary>
		public static readonly BitSet _set_in_basic_season4388 = new BitSet(new ulong[]{0x0000000000000002UL});
		/// <summary>
		/// 0x400000000, bit 34 of the first word alone: the WS-named step at 4428 must be followed
		/// by the one token accepted before the DASH-named element.
		/// </summary>
		public static readonly BitSet _WS_in_range_separator4428 = new BitSet(new ulong[]{0x0000000400000000UL});
		/// <summary>
		/// End-of-rule plus the last-word bit: the separator may stop after the DASH-named element
		/// or take one more token, the WS-named one at 4433, which itself ends the rule.
		/// </summary>
		public static readonly BitSet _DASH_in_range_separator4431 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		public static readonly BitSet _WS_in_range_separator4433 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _WS_in_range_separator4439 = new BitSet(new ulong[]{0UL,0UL,13835058055282163712UL,4096UL});
		public static readonly BitSet _to_in_range_separator4441 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		/// <summary>
		/// Both range_separator alternatives end with a WS-named element.
		/// </summary>
		public static readonly BitSet _WS_in_range_separator4443 = new BitSet(new ulong[]{0x0000000000000002UL});
		/// <summary>
		/// 274877906944 is 2^38 of the third word, the one token before SLASH; the same bit joins
		/// the last-word bit in _DASH_in_basic_date_point1312.
		/// </summary>
		public static readonly BitSet _WS_in_uncertainty_separator4454 = new BitSet(new ulong[]{0UL,0UL,274877906944UL});
		/// <summary>
		/// SLASH may end the separator or take the last-word token, the same optional-trailing
		/// pattern as _DASH_in_range_separator4431.
		/// </summary>
		public static readonly BitSet _SLASH_in_uncertainty_separator4457 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		public static readonly BitSet _WS_in_uncertainty_separator4459 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _WS_in_uncertainty_separator4465 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000001000UL});
		/// <summary>
		/// OR needs the last-word bit, so in this alternative the trailing WS-named step is
		/// required.
		/// </summary>
		public static readonly BitSet _OR_in_uncertainty_separator4467 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
		public static readonly BitSet _WS_in_uncertainty_separator4469 = new BitSet(new ulong[]{0x0000000000000002UL});
		/// <summary>
		/// CIRCA ends the rule; CA and LETTER_C may end it or take bit 13 of the third word, the
		/// optional-period pair.
		/// </summary>
		public static readonly BitSet _CIRCA_in_circa4480 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _CA_in_circa4487 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000000000000UL,0x0000000000002000UL});
		public static readonly BitSet _PERIOD_in_circa4489 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _LETTER_C_in_circa4497 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000000000000UL,0x0000000000002000UL});
		public static readonly BitSet _PERIOD_in_circa4499 = new BitSet(new ulong[]{0x0000000000000002UL});
		/// <summary>
		/// AD alone has the optional-period pair, but LETTER_A at 4516 has bit 13 of the third word
		/// without end-of-rule, so the letter form must be followed by that token.
		/// </summary>
		public static readonly BitSet _AD_in_ad4509 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000000000000UL,0x0000000000002000UL});
		public static readonly BitSet _PERIOD_in_ad4511 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _LETTER_A_in_ad4516 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000002000UL});
		/// <summary>
		/// Bit 27 of the second word (0x8000000) or the last-word bit; _WS_in_ad4520 then holds bit
		/// 27 alone, so the WS-named step can be skipped and both routes meet at the LETTER_D-named
		/// element.
		/// </summary>
		public static readonly BitSet _PERIOD_in_ad4518 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000008000000UL,0x0000000000000000UL,0x0000000000040000UL});
		public static readonly BitSet _WS_in_ad4520 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000008000000UL});
		public static readonly BitSet _LETTER_D_in_ad4523 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000002000UL});
		public static readonly BitSet _PERIOD_in_ad4525 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _CE_in_ad4529 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000000000000UL,0x0000000000002000UL});
		public static readonly BitSet _PERIOD_in_ad4531 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _LETTER_C_in_ad4536 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000002000UL});
		/// <summary>
		/// The CE spelling mirrors the AD spelling with bit 28 of the second word (0x10000000) in
		/// place of bit 27.
		/// </summary>
		public static readonly BitSet _PERIOD_in_ad4538 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000010000000UL,0x0000000000000000UL,0x0000000000040000UL});
		public static readonly BitSet _WS_in_ad4540 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000010000000UL});
		public static readonly BitSet _LETTER_E_in_ad4543 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000002000UL});
		public static readonly BitSet _PERIOD_in_ad4545 = new BitSet(new ulong[]{0x0000000000000002UL});
		/// <summary>
		/// BC and BCE both have the optional-period pair.
		/// </summary>
		public static readonly BitSet _BC_in_bc4557 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000000000000UL,0x0000000000002000UL});
		public static readonly BitSet _PERIOD_in_bc4559 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _LETTER_B_in_bc4564 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000002000UL});
		/// <summary>
		/// Bit 26 of the second word (0x4000000) or the last-word bit: the same skippable-step
		/// shape as in ad, leading to the LETTER_C-named element.
		/// </summary>
		public static readonly BitSet _PERIOD_in_bc4566 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000004000000UL,0x0000000000000000UL,0x0000000000040000UL});
		public static readonly BitSet _WS_in_bc4568 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000004000000UL});
		public static readonly BitSet _LETTER_C_in_bc4571 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000002000UL});
		/// <summary>
		/// End-of-rule or bit 28 of the second word, the bit that _WS_in_ad4540 holds before
		/// LETTER_E: after the second period the rule may stop or continue to a LETTER_E-named
		/// element.
		/// </summary>
		public static readonly BitSet _PERIOD_in_bc4573 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000010000000UL});
		public static readonly BitSet _LETTER_E_in_bc4576 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000002000UL});
		public static readonly BitSet _PERIOD_in_bc4578 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _BCE_in_bc4584 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000000000000UL,0x0000000000002000UL});
		public static readonly BitSet _PERIOD_in_bc4586 = new BitSet(new ulong[]{0x0000000000000002UL});
		/// <summary>
		/// AM ends at once; the LETTER_A form needs the bit-13 token, then 2^34 of the second word
		/// (17179869184) or the last-word bit, the same skippable-step shape as ad.
		/// </summary>
		public static readonly BitSet _AM_in_am4599 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _LETTER_A_in_am4603 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000002000UL});
		public static readonly BitSet _PERIOD_in_am4605 = new BitSet(new ulong[]{0UL,17179869184UL,0UL,262144UL});
		public static readonly BitSet _WS_in_am4607 = new BitSet(new ulong[]{0UL,17179869184UL});
		public static readonly BitSet _LETTER_M_in_am4610 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000002000UL});
		public static readonly BitSet _PERIOD_in_am4612 = new BitSet(new ulong[]{0x0000000000000002UL});
		/// <summary>
		/// pm mirrors am exactly, with the same sets at matching positions.
		/// </summary>
		public static readonly BitSet _PM_in_pm4619 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _LETTER_P_in_pm4623 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000002000UL});
		public static readonly BitSet _PERIOD_in_pm4625 = new BitSet(new ulong[]{0UL,17179869184UL,0UL,262144UL});
		public static readonly BitSet _WS_in_pm4627 = new BitSet(new ulong[]{0UL,17179869184UL});
		public static readonly BitSet _LETTER_M_in_pm4630 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000002000UL});
		public static readonly BitSet _PERIOD_in_pm4632 = new BitSet(new ulong[]{0x0000000000000002UL});
		/// <summary>
		/// CENTURY and CENTURIES end the rule; CENT, CENTS and LETTER_C take the optional-period
		/// pair.
		/// </summary>
		public static readonly BitSet _CENTURY_in_century4643 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _CENTURIES_in_century4647 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _CENT_in_century4651 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000000000000UL,0x0000000000002000UL});
		public static readonly BitSet _PERIOD_in_century4653 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _CENTS_in_century4658 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000000000000UL,0x0000000000002000UL});
		public static readonly BitSet _PERIOD_in_century4660 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _LETTER_C_in_century4669 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000000000000UL,0x0000000000002000UL});
		public static readonly BitSet _PERIOD_in_century4671 = new BitSet(new ulong[]{0x0000000000000002UL});
		/// <summary>
		/// The set-named alternative and ML end the rule; MIL and MILL take the optional-period
		/// pair.
		/// </summary>
		public static readonly BitSet _set_in_millennium4682 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _ML_in_millennium4704 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _MIL_in_millennium4708 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000000000000UL,0x0000000000002000UL});
		public static readonly BitSet _PERIOD_in_millennium4710 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _MILL_in_millennium4715 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000000000000UL,0x0000000000002000UL});
		public static readonly BitSet _PERIOD_in_millennium4717 = new BitSet(new ulong[]{0x0000000000000002UL});
		/// <summary>
		/// DEC takes the optional-period pair, DECADE ends the rule.
		/// </summary>
		public static readonly BitSet _DEC_in_decade4730 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000000000000UL,0x0000000000002000UL});
		public static readonly BitSet _PERIOD_in_decade4732 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _DECADE_in_decade4737 = new BitSet(new ulong[]{0x0000000000000002UL});
		/// <summary>
		/// year_word is a set-named match that ends the rule.
		/// </summary>
		public static readonly BitSet _set_in_year_word4748 = new BitSet(new ulong[]{0x0000000000000002UL});
		/// <summary>
		/// Eight about alternatives, each a single element ending the rule; the circa-named one is
		/// itself a rule whose sets appear above.
		/// </summary>
		public static readonly BitSet _AROUND_in_about4776 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _ABOUT_in_about4780 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _AFTER_in_about4784 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _APPROXIMATELY_in_about4788 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _circa_in_about4792 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _NEAR_in_about4796 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _TOWARD_in_about4800 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _TOWARDS_in_about4804 = new BitSet(new ulong[]{0x0000000000000002UL});
	}
}
}
