/*
 * Builds 513 static read-only Antlr.Runtime BitSet constants, each a set of token types packed
 * into 64-bit words, and keeps them in a private nested class of the partial
 * DateReferenceGrammarDeDeParser. Nothing here reads the sets, and because the nested class is
 * private, only code inside the parser's own partial declarations can reach them. The CLR runs the
 * field initializers once, before any field is first read, even when several threads touch the
 * class at the same moment, and the resulting objects are then shared by every parser instance in
 * the process. Antlr.Runtime recognizers use such sets as follow sets: the token types that may
 * come next at a position, consulted while matching and while recovering from a syntax error.
 */
namespace Sytato.DataTypes.Date {
using Antlr.Runtime;

internal partial class DateReferenceGrammarDeDeParser : DateReferenceGrammarParserBase
{

	/// <summary>
	/// Being static, the class holds one copy of every set at type scope instead of one per parser
	/// object. C# runs these initializers in textual order, but no initializer reads another field,
	/// so reordering fields or inserting new ones cannot change any value. Every field name ends in
	/// a number, and those numbers rise steadily from the first field to the last; they are part of
	/// the names only and play no part in any value. Calls need no particular order, since nothing
	/// in the class keeps state beyond the sets themselves.
	/// </summary>
	private static class Follow {
		/// <summary>
		/// The BitSet constructor takes a ulong array in which element i holds membership for token
		/// types 64*i through 64*i+63, lowest bit first, and a set bit means that type is a member.
		/// A one-element array therefore describes types 0 to 63 only, and 0x2 has exactly one bit
		/// set, so this set has a single member. readonly fixes only the field's reference: a
		/// BitSet's contents can still be changed through its own methods, and since all parsers
		/// share these objects, an in-place change would alter matching for every one of them.
		/// </summary>
		public static readonly BitSet _date_point_in_date117 = new BitSet(new ulong[]{0x0000000000000002UL});
		/// <summary>
		/// Holds the same one-word value as the field above. Because the array stops after one
		/// element, no token type of 64 or higher can be a member here, however the bits are read.
		/// </summary>
		public static readonly BitSet _special_date_point_in_date130 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _date_range_in_date143 = new BitSet(new ulong[]{0x0000000000000002UL});
		/// <summary>
		/// Four consecutive fields share this value, yet each initializer constructs its own
		/// BitSet, so they are four separate objects. Code that needs to know whether two positions
		/// accept the same tokens has to compare contents, because reference identity differs even
		/// where every bit matches.
		/// </summary>
		public static readonly BitSet _ordinal_in_date156 = new BitSet(new ulong[]{0x0000000000000002UL});
		/// <summary>
		/// Unlike the one-word sets above, this array has two elements, so its members can reach
		/// token type 127; the second element covers types 64 through 127. A set whose members all
		/// sit below 64 never needs a second word, which is why array lengths vary from field to
		/// field. This value is not shared by any other field whose name begins with
		/// _modifier_prefix_, so each such position has to be read on its own rather than assumed
		/// to match the others.
		/// </summary>
		public static readonly BitSet _modifier_prefix_in_date_point182 = new BitSet(new ulong[]{0x03D801F4EA001E00UL,0x05677F8F0BB33880UL});
		/// <summary>
		/// Padding this array with extra zero words would not change membership, since zero words
		/// add no bits and any type past the last word is not a member anyway; only the position of
		/// each set bit matters.
		/// </summary>
		public static readonly BitSet _basic_date_point_in_date_point189 = new BitSet(new ulong[]{0x0000000000000002UL});
		/// <summary>
		/// The first word is zero but cannot be dropped, because a word's index in the array fixes
		/// which 64 token types it describes. Removing the leading zero would move the single bit
		/// 0x0200000000000000 from the second word into the first, so the set would name a type
		/// exactly 64 lower. This same two-word value, one bit in the upper word and nothing below,
		/// recurs at dozens of positions throughout the class.
		/// </summary>
		public static readonly BitSet _FROM_in_date_range209 = new BitSet(new ulong[]{0x0000000000000000UL,0x0200000000000000UL});
		/// <summary>
		/// This pair of words is repeated verbatim in _range_separator_in_date_range221,
		/// _WS_in_date_range500 and _WS_in_date_range512. The literals are raw bit positions and
		/// are not derived from symbolic token names, so they stay correct only while the
		/// token-type numbering they were built against stays the same; if the token vocabulary is
		/// renumbered, every literal in the class must be rebuilt together.
		/// </summary>
		public static readonly BitSet _WS_in_date_range211 = new BitSet(new ulong[]{0x23D801F6EA415F30UL,0x07677F8F0BB37880UL});
		/// <summary>
		/// Each of the two words carries exactly one bit, so the set has two members, one below 64
		/// and one between 64 and 127. The identical pair appears again for
		/// _ordinal_in_date_range261, _full_month_in_date_range351,
		/// _ordinal_as_integer_in_date_range381 and _qualified_year_in_date_range535.
		/// </summary>
		public static readonly BitSet _date_point_in_date_range219 = new BitSet(new ulong[]{0x0000000004000000UL,0x0200000000000000UL});
		public static readonly BitSet _range_separator_in_date_range221 = new BitSet(new ulong[]{0x23D801F6EA415F30UL,0x07677F8F0BB37880UL});
		public static readonly BitSet _date_point_in_date_range227 = new BitSet(new ulong[]{0x0000000000000002UL});
		/// <summary>
		/// Repeats _FROM_in_date_range209 exactly. Both hold the single upper-word type
		/// 0x0200000000000000, the same member carried by every two-word set whose lower word is
		/// zero and whose upper word is that one bit.
		/// </summary>
		public static readonly BitSet _FROM_in_date_range237 = new BitSet(new ulong[]{0x0000000000000000UL,0x0200000000000000UL});
		/// <summary>
		/// Shares its first word with _range_separator_in_date_range263, but that field's second
		/// word sets one further bit, 0x0400000000000000, on top of all of this one's. One-bit
		/// differences like this are easy to lose when a literal is copied between fields, so both
		/// words have to be compared when either field is edited.
		/// </summary>
		public static readonly BitSet _WS_in_date_range239 = new BitSet(new ulong[]{0x23000006C2414130UL,0x020418000A004800UL});
		/// <summary>
		/// Equal to _modifier_prefix_in_date_range290. Its upper word is that of
		/// _modifier_prefix_in_date_range269 without the bit 0x0400000000000000, and both share the
		/// lower word 0x00000000C2000000, which has three bits set: 0xC2 is binary 11000010.
		/// </summary>
		public static readonly BitSet _modifier_prefix_in_date_range247 = new BitSet(new ulong[]{0x00000000C2000000UL,0x000418000A000800UL});
		public static readonly BitSet _definite_article_in_date_range251 = new BitSet(new ulong[]{0x0000000000000000UL,0x0200000000000000UL});
		/// <summary>
		/// The upper word 0x000410000A000800 has five bits set and the lower word is empty, so the
		/// set has five members, all between 64 and 127. The same pair recurs for
		/// _WS_in_date_range296, _range_separator_in_date_range383, _WS_in_date_range425 and
		/// several other fields.
		/// </summary>
		public static readonly BitSet _WS_in_date_range253 = new BitSet(new ulong[]{0x0000000000000000UL,0x000410000A000800UL});
		public static readonly BitSet _ordinal_in_date_range261 = new BitSet(new ulong[]{0x0000000004000000UL,0x0200000000000000UL});
		public static readonly BitSet _range_separator_in_date_range263 = new BitSet(new ulong[]{0x23000006C2414130UL,0x060418000A004800UL});
		/// <summary>
		/// This pair, 0x00000000C2000000 and 0x040418000A000800, is held by more than thirty
		/// fields, among them _WS_in_date_range361 and _WS_in_basic_date_point604, many of whose
		/// next neighbours begin with _qualified_year_. Each occurrence is a separate BitSet built
		/// from the same two literals, so updating the pattern means finding and changing every
		/// copy.
		/// </summary>
		public static readonly BitSet _modifier_prefix_in_date_range269 = new BitSet(new ulong[]{0x00000000C2000000UL,0x040418000A000800UL});
		/// <summary>
		/// Several _qualified_year_ fields among the _date_range entries close with this one-word
		/// value, among them _qualified_year_in_date_range323, 367, 405, 447, 488, 544 and 578.
		/// _qualified_year_in_date_range535 is the exception: its set has two words and two
		/// members.
		/// </summary>
		public static readonly BitSet _qualified_year_in_date_range276 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _modifier_prefix_in_date_range290 = new BitSet(new ulong[]{0x00000000C2000000UL,0x000418000A000800UL});
		public static readonly BitSet _definite_article_in_date_range294 = new BitSet(new ulong[]{0x0000000000000000UL,0x0200000000000000UL});
		public static readonly BitSet _WS_in_date_range296 = new BitSet(new ulong[]{0x0000000000000000UL,0x000410000A000800UL});
		/// <summary>
		/// Differs from _ordinal_in_date_range261 only by lacking the lower-word bit
		/// 0x0000000004000000; both carry the same single upper-word bit.
		/// </summary>
		public static readonly BitSet _ordinal_in_date_range304 = new BitSet(new ulong[]{0x0000000000000000UL,0x0200000000000000UL});
		/// <summary>
		/// 0x40 has a single bit, so exactly one token type belongs to this set. The same one-bit
		/// set is held by _WS_in_date_range421, _WS_in_date_range467, _WS_in_date_range508 and
		/// _WS_in_date_range568, and every one of those fields, like this one, is followed by a
		/// field whose name begins with _AND_.
		/// </summary>
		public static readonly BitSet _WS_in_date_range306 = new BitSet(new ulong[]{0x0000000000000040UL});
		public static readonly BitSet _AND_in_date_range308 = new BitSet(new ulong[]{0x0000000000000000UL,0x0200000000000000UL});
		public static readonly BitSet _WS_in_date_range310 = new BitSet(new ulong[]{0x23000006C2414130UL,0x060418000A004800UL});
		public static readonly BitSet _modifier_prefix_in_date_range316 = new BitSet(new ulong[]{0x00000000C2000000UL,0x040418000A000800UL});
		public static readonly BitSet _qualified_year_in_date_range323 = new BitSet(new ulong[]{0x0000000000000002UL});
		/// <summary>
		/// A strict superset of _WS_in_date_range343: it adds the lower-word bits 0xC2000000 and
		/// the upper-word bit 0x0000080000000000 to that field's set. The same two extra pieces
		/// separate _modifier_prefix_in_special_date_point1811 from _WS_in_special_date_point1817,
		/// and together they make up exactly the set of _WS_in_basic_date_point1346.
		/// </summary>
		public static readonly BitSet _modifier_prefix_in_date_range337 = new BitSet(new ulong[]{0x00D80060EA001E00UL,0x0000080C01B03000UL});
		public static readonly BitSet _definite_article_in_date_range341 = new BitSet(new ulong[]{0x0000000000000000UL,0x0200000000000000UL});
		/// <summary>
		/// Sixteen fields hold this exact pair, and every one of them is followed immediately by a
		/// field whose name begins with _full_month_, for example
		/// _range_separator_in_date_range353, _WS_in_date_range391 and
		/// _uncertainty_separator_in_basic_date_point628.
		/// </summary>
		public static readonly BitSet _WS_in_date_range343 = new BitSet(new ulong[]{0x00D8006028001E00UL,0x0000000C01B03000UL});
		public static readonly BitSet _full_month_in_date_range351 = new BitSet(new ulong[]{0x0000000004000000UL,0x0200000000000000UL});
		public static readonly BitSet _range_separator_in_date_range353 = new BitSet(new ulong[]{0x00D8006028001E00UL,0x0000000C01B03000UL});
		public static readonly BitSet _full_month_in_date_range359 = new BitSet(new ulong[]{0x0000000000000000UL,0x0200000000000000UL});
		public static readonly BitSet _WS_in_date_range361 = new BitSet(new ulong[]{0x00000000C2000000UL,0x040418000A000800UL});
		public static readonly BitSet _qualified_year_in_date_range367 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _ordinal_as_integer_in_date_range381 = new BitSet(new ulong[]{0x0000000004000000UL,0x0200000000000000UL});
		/// <summary>
		/// Same five-member value as _WS_in_date_range253. It equals the four-member set of
		/// _WS_in_basic_date_point724 plus the bit 0x0000000008000000 in the upper word: 0x0A000800
		/// minus 0x02000800 leaves 0x08000000.
		/// </summary>
		public static readonly BitSet _range_separator_in_date_range383 = new BitSet(new ulong[]{0x0000000000000000UL,0x000410000A000800UL});
		public static readonly BitSet _ordinal_as_integer_in_date_range389 = new BitSet(new ulong[]{0x0000000000000000UL,0x0200000000000000UL});
		public static readonly BitSet _WS_in_date_range391 = new BitSet(new ulong[]{0x00D8006028001E00UL,0x0000000C01B03000UL});
		public static readonly BitSet _full_month_in_date_range397 = new BitSet(new ulong[]{0x0000000000000000UL,0x0200000000000000UL});
		public static readonly BitSet _WS_in_date_range399 = new BitSet(new ulong[]{0x00000000C2000000UL,0x040418000A000800UL});
		public static readonly BitSet _qualified_year_in_date_range405 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _ordinal_as_integer_in_date_range419 = new BitSet(new ulong[]{0x0000000000000000UL,0x0200000000000000UL});
		public static readonly BitSet _WS_in_date_range421 = new BitSet(new ulong[]{0x0000000000000040UL});
		public static readonly BitSet _AND_in_date_range423 = new BitSet(new ulong[]{0x0000000000000000UL,0x0200000000000000UL});
		public static readonly BitSet _WS_in_date_range425 = new BitSet(new ulong[]{0x0000000000000000UL,0x000410000A000800UL});
		public static readonly BitSet _ordinal_as_integer_in_date_range431 = new BitSet(new ulong[]{0x0000000000000000UL,0x0200000000000000UL});
		public static readonly BitSet _WS_in_date_range433 = new BitSet(new ulong[]{0x00D8006028001E00UL,0x0000000C01B03000UL});
		public static readonly BitSet _full_month_in_date_range439 = new BitSet(new ulong[]{0x0000000000000000UL,0x0200000000000000UL});
		public static readonly BitSet _WS_in_date_range441 = new BitSet(new ulong[]{0x00000000C2000000UL,0x040418000A000800UL});
		public static readonly BitSet _qualified_year_in_date_range447 = new BitSet(new ulong[]{0x0000000000000002UL});
		/// <summary>
		/// Each field whose name begins with _BETWEEN_, here and in _BETWEEN_in_date_range498, 527
		/// and 554, holds the same one-member upper-word set.
		/// </summary>
		public static readonly BitSet _BETWEEN_in_date_range457 = new BitSet(new ulong[]{0x0000000000000000UL,0x0200000000000000UL});
		public static readonly BitSet _WS_in_date_range459 = new BitSet(new ulong[]{0x00D8006028001E00UL,0x0000000C01B03000UL});
		public static readonly BitSet _full_month_in_date_range465 = new BitSet(new ulong[]{0x0000000000000000UL,0x0200000000000000UL});
		public static readonly BitSet _WS_in_date_range467 = new BitSet(new ulong[]{0x0000000000000040UL});
		public static readonly BitSet _AND_in_date_range469 = new BitSet(new ulong[]{0x0000000000000000UL,0x0200000000000000UL});
		public static readonly BitSet _WS_in_date_range471 = new BitSet(new ulong[]{0x00D8006028001E00UL,0x0000000C01B03000UL});
		/// <summary>
		/// Eight fields hold this two-member pair, the lower bit 0x0000000001000000 plus the common
		/// upper bit, and each is followed by a field whose name begins with _COMMA_, such as
		/// _COMMA_in_date_range479 and _COMMA_in_basic_date_point666.
		/// </summary>
		public static readonly BitSet _full_month_in_date_range477 = new BitSet(new ulong[]{0x0000000001000000UL,0x0200000000000000UL});
		public static readonly BitSet _COMMA_in_date_range479 = new BitSet(new ulong[]{0x0000000000000000UL,0x0200000000000000UL});
		public static readonly BitSet _WS_in_date_range482 = new BitSet(new ulong[]{0x00000000C2000000UL,0x040418000A000800UL});
		public static readonly BitSet _qualified_year_in_date_range488 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _BETWEEN_in_date_range498 = new BitSet(new ulong[]{0x0000000000000000UL,0x0200000000000000UL});
		public static readonly BitSet _WS_in_date_range500 = new BitSet(new ulong[]{0x23D801F6EA415F30UL,0x07677F8F0BB37880UL});
		/// <summary>
		/// _date_point_in_date_range506 keeps only the upper-word bit, while
		/// _date_point_in_date_range219 also sets the lower-word bit 0x0000000004000000, so the two
		/// positions with the same prefix accept different sets.
		/// </summary>
		public static readonly BitSet _date_point_in_date_range506 = new BitSet(new ulong[]{0x0000000000000000UL,0x0200000000000000UL});
		public static readonly BitSet _WS_in_date_range508 = new BitSet(new ulong[]{0x0000000000000040UL});
		public static readonly BitSet _AND_in_date_range510 = new BitSet(new ulong[]{0x0000000000000000UL,0x0200000000000000UL});
		public static readonly BitSet _WS_in_date_range512 = new BitSet(new ulong[]{0x23D801F6EA415F30UL,0x07677F8F0BB37880UL});
		public static readonly BitSet _date_point_in_date_range518 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _BETWEEN_in_date_range527 = new BitSet(new ulong[]{0x0000000000000000UL,0x0200000000000000UL});
		public static readonly BitSet _WS_in_date_range529 = new BitSet(new ulong[]{0x00000000C2000000UL,0x040418000A000800UL});
		/// <summary>
		/// Has two members where the other _qualified_year_ fields in the _date_range group have
		/// one, matching the value held by _date_point_in_date_range219.
		/// </summary>
		public static readonly BitSet _qualified_year_in_date_range535 = new BitSet(new ulong[]{0x0000000004000000UL,0x0200000000000000UL});
		public static readonly BitSet _range_separator_in_date_range538 = new BitSet(new ulong[]{0x00000000C2000000UL,0x040418000A000800UL});
		public static readonly BitSet _qualified_year_in_date_range544 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _BETWEEN_in_date_range554 = new BitSet(new ulong[]{0x0000000000000000UL,0x0200000000000000UL});
		/// <summary>
		/// A one-member set whose only bit, 0x0000080000000000 in the upper word, is also contained
		/// in _modifier_prefix_in_date_range337 and in _WS_in_basic_date_point1346; no other field
		/// holds this pair alone.
		/// </summary>
		public static readonly BitSet _WS_in_date_range556 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000080000000000UL});
		public static readonly BitSet _THE_in_date_range558 = new BitSet(new ulong[]{0x0000000000000000UL,0x0200000000000000UL});
		public static readonly BitSet _WS_in_date_range560 = new BitSet(new ulong[]{0x0000000000000000UL,0x000410000A000800UL});
		public static readonly BitSet _ordinal_in_date_range566 = new BitSet(new ulong[]{0x0000000000000000UL,0x0200000000000000UL});
		public static readonly BitSet _WS_in_date_range568 = new BitSet(new ulong[]{0x0000000000000040UL});
		public static readonly BitSet _AND_in_date_range570 = new BitSet(new ulong[]{0x0000000000000000UL,0x0200000000000000UL});
		public static readonly BitSet _WS_in_date_range572 = new BitSet(new ulong[]{0x00000000C2000000UL,0x040418000A000800UL});
		public static readonly BitSet _qualified_year_in_date_range578 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _full_month_in_basic_date_point602 = new BitSet(new ulong[]{0x0000000000000000UL,0x0200000000000000UL});
		public static readonly BitSet _WS_in_basic_date_point604 = new BitSet(new ulong[]{0x00000000C2000000UL,0x040418000A000800UL});
		public static readonly BitSet _qualified_year_in_basic_date_point610 = new BitSet(new ulong[]{0x0000000000000002UL});
		/// <summary>
		/// The upper word 0x0200001000000000 has two bits, so the set has two members. Seven fields
		/// carry this pair, and each is followed by a field whose name begins with
		/// _uncertainty_separator_. The lower of its two bits, 0x0000001000000000, is by itself the
		/// whole set of _WS_in_uncertainty_separator2835.
		/// </summary>
		public static readonly BitSet _full_month_in_basic_date_point626 = new BitSet(new ulong[]{0x0000000000000000UL,0x0200001000000000UL});
		public static readonly BitSet _uncertainty_separator_in_basic_date_point628 = new BitSet(new ulong[]{0x00D8006028001E00UL,0x0000000C01B03000UL});
		public static readonly BitSet _full_month_in_basic_date_point634 = new BitSet(new ulong[]{0x0000000000000000UL,0x0200000000000000UL});
		public static readonly BitSet _WS_in_basic_date_point636 = new BitSet(new ulong[]{0x00000000C2000000UL,0x040418000A000800UL});
		public static readonly BitSet _qualified_year_in_basic_date_point642 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _ordinal_as_integer_in_basic_date_point656 = new BitSet(new ulong[]{0x0000000000000000UL,0x0200001000000000UL});
		public static readonly BitSet _uncertainty_separator_in_basic_date_point658 = new BitSet(new ulong[]{0x0000000000000000UL,0x000410000A000800UL});
		public static readonly BitSet _ordinal_as_integer_in_basic_date_point664 = new BitSet(new ulong[]{0x0000000001000000UL,0x0200000000000000UL});
		public static readonly BitSet _COMMA_in_basic_date_point666 = new BitSet(new ulong[]{0x0000000000000000UL,0x0200000000000000UL});
		public static readonly BitSet _WS_in_basic_date_point669 = new BitSet(new ulong[]{0x00D8006028001E00UL,0x0000000C01B03000UL});
		public static readonly BitSet _full_month_in_basic_date_point675 = new BitSet(new ulong[]{0x0000000000000000UL,0x0200000000000000UL});
		public static readonly BitSet _WS_in_basic_date_point677 = new BitSet(new ulong[]{0x00000000C2000000UL,0x040418000A000800UL});
		public static readonly BitSet _qualified_year_in_basic_date_point683 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _ordinal_as_integer_in_basic_date_point697 = new BitSet(new ulong[]{0x0000000000000000UL,0x0200000000000000UL});
		public static readonly BitSet _WS_in_basic_date_point699 = new BitSet(new ulong[]{0x00D8006028001E00UL,0x0000000C01B03000UL});
		public static readonly BitSet _full_month_in_basic_date_point705 = new BitSet(new ulong[]{0x0000000001000000UL,0x0200000000000000UL});
		public static readonly BitSet _COMMA_in_basic_date_point707 = new BitSet(new ulong[]{0x0000000000000000UL,0x0200000000000000UL});
		public static readonly BitSet _WS_in_basic_date_point710 = new BitSet(new ulong[]{0x00000000C2000000UL,0x040418000A000800UL});
		/// <summary>
		/// Unlike _qualified_year_in_basic_date_point610, whose one-word value has a single low
		/// bit, this position's set holds only the common upper-word bit, so the two
		/// _qualified_year_ positions share no member.
		/// </summary>
		public static readonly BitSet _qualified_year_in_basic_date_point716 = new BitSet(new ulong[]{0x0000000000000000UL,0x0200000000000000UL});
		/// <summary>
		/// A one-word set with the single bit 0x10; the next field's name begins with _ABOUT_.
		/// </summary>
		public static readonly BitSet _WS_in_basic_date_point719 = new BitSet(new ulong[]{0x0000000000000010UL});
		/// <summary>
		/// Equals the set of _WS_in_basic_date_point724 plus the one upper bit 0x0200000000000000:
		/// 0x0204100002000800 minus 0x0004100002000800 leaves exactly that bit.
		/// </summary>
		public static readonly BitSet _ABOUT_in_basic_date_point722 = new BitSet(new ulong[]{0x0000000000000000UL,0x0204100002000800UL});
		/// <summary>
		/// The upper word 0x0004100002000800 has four bits set, giving four members. The same pair
		/// is held by _WS_in_basic_date_point767, _number_in_basic_date_point1268, several
		/// _WS_in_year fields and the _COLON_ fields in the _specific_time group.
		/// </summary>
		public static readonly BitSet _WS_in_basic_date_point724 = new BitSet(new ulong[]{0x0000000000000000UL,0x0004100002000800UL});
		public static readonly BitSet _time_in_basic_date_point732 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _ordinal_as_integer_in_basic_date_point745 = new BitSet(new ulong[]{0x0000000000000000UL,0x0200000000000000UL});
		public static readonly BitSet _WS_in_basic_date_point747 = new BitSet(new ulong[]{0x00D8006028001E00UL,0x0000000C01B03000UL});
		public static readonly BitSet _full_month_in_basic_date_point753 = new BitSet(new ulong[]{0x0000000001000000UL,0x0200000000000000UL});
		public static readonly BitSet _COMMA_in_basic_date_point755 = new BitSet(new ulong[]{0x0000000000000000UL,0x0200000000000000UL});
		public static readonly BitSet _WS_in_basic_date_point758 = new BitSet(new ulong[]{0x00000000C2000000UL,0x040418000A000800UL});
		public static readonly BitSet _qualified_year_in_basic_date_point764 = new BitSet(new ulong[]{0x0000000000000000UL,0x0200000000000000UL});
		public static readonly BitSet _WS_in_basic_date_point767 = new BitSet(new ulong[]{0x0000000000000000UL,0x0004100002000800UL});
		public static readonly BitSet _specific_time_in_basic_date_point773 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _ordinal_as_integer_in_basic_date_point786 = new BitSet(new ulong[]{0x0000000000000000UL,0x0200000000000000UL});
		public static readonly BitSet _WS_in_basic_date_point788 = new BitSet(new ulong[]{0x00D8006028001E00UL,0x0000000C01B03000UL});
		public static readonly BitSet _full_month_in_basic_date_point794 = new BitSet(new ulong[]{0x0000000001000000UL,0x0200000000000000UL});
		public static readonly BitSet _COMMA_in_basic_date_point796 = new BitSet(new ulong[]{0x0000000000000000UL,0x0200000000000000UL});
		public static readonly BitSet _WS_in_basic_date_point799 = new BitSet(new ulong[]{0x00000000C2000000UL,0x040418000A000800UL});
		public static readonly BitSet _qualified_year_in_basic_date_point805 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _ordinal_as_integer_in_basic_date_point819 = new BitSet(new ulong[]{0x0000000000000000UL,0x0200000000000000UL});
		public static readonly BitSet _WS_in_basic_date_point821 = new BitSet(new ulong[]{0x0000000000000000UL,0x000410000A000800UL});
		public static readonly BitSet _ordinal_as_integer_in_basic_date_point827 = new BitSet(new ulong[]{0x0000000000000000UL,0x0200000000000000UL});
		public static readonly BitSet _WS_in_basic_date_point829 = new BitSet(new ulong[]{0x00000000C2000000UL,0x040418000A000800UL});
		public static readonly BitSet _qualified_year_in_basic_date_point835 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _full_month_in_basic_date_point849 = new BitSet(new ulong[]{0x0000000000000000UL,0x0200000000000000UL});
		public static readonly BitSet _WS_in_basic_date_point851 = new BitSet(new ulong[]{0x00000000C2000000UL,0x040418000A000800UL});
		public static readonly BitSet _qualified_year_in_basic_date_point857 = new BitSet(new ulong[]{0x0000000000000000UL,0x0200001000000000UL});
		public static readonly BitSet _uncertainty_separator_in_basic_date_point860 = new BitSet(new ulong[]{0x00D8006028001E00UL,0x0000000C01B03000UL});
		public static readonly BitSet _full_month_in_basic_date_point866 = new BitSet(new ulong[]{0x0000000000000000UL,0x0200000000000000UL});
		public static readonly BitSet _WS_in_basic_date_point868 = new BitSet(new ulong[]{0x00000000C2000000UL,0x040418000A000800UL});
		public static readonly BitSet _qualified_year_in_basic_date_point874 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _ordinal_as_integer_in_basic_date_point888 = new BitSet(new ulong[]{0x0000000000000000UL,0x0200000000000000UL});
		public static readonly BitSet _WS_in_basic_date_point890 = new BitSet(new ulong[]{0x00D8006028001E00UL,0x0000000C01B03000UL});
		public static readonly BitSet _full_month_in_basic_date_point896 = new BitSet(new ulong[]{0x0000000000000000UL,0x0200000000000000UL});
		public static readonly BitSet _WS_in_basic_date_point898 = new BitSet(new ulong[]{0x00000000C2000000UL,0x040418000A000800UL});
		public static readonly BitSet _qualified_year_in_basic_date_point904 = new BitSet(new ulong[]{0x0000000000000000UL,0x0200001000000000UL});
		public static readonly BitSet _uncertainty_separator_in_basic_date_point909 = new BitSet(new ulong[]{0x0000000000000000UL,0x000410000A000800UL});
		public static readonly BitSet _ordinal_as_integer_in_basic_date_point915 = new BitSet(new ulong[]{0x0000000000000000UL,0x0200000000000000UL});
		public static readonly BitSet _WS_in_basic_date_point917 = new BitSet(new ulong[]{0x00D8006028001E00UL,0x0000000C01B03000UL});
		public static readonly BitSet _full_month_in_basic_date_point923 = new BitSet(new ulong[]{0x0000000000000000UL,0x0200000000000000UL});
		public static readonly BitSet _WS_in_basic_date_point925 = new BitSet(new ulong[]{0x00000000C2000000UL,0x040418000A000800UL});
		public static readonly BitSet _qualified_year_in_basic_date_point931 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _definite_article_in_basic_date_point942 = new BitSet(new ulong[]{0x0000000000000000UL,0x0200000000000000UL});
		/// <summary>
		/// Four members in all: one bit in the lower word and three in the upper, where 0x01
		/// contributes one and 0x018 two. Its upper bit 0x0100000000000000 is by itself the whole
		/// set of _WS_in_basic_date_point995.
		/// </summary>
		public static readonly BitSet _WS_in_basic_date_point944 = new BitSet(new ulong[]{0x0000001000000000UL,0x0100018000000000UL});
		public static readonly BitSet _season_in_basic_date_point952 = new BitSet(new ulong[]{0x0000000000000000UL,0x0200000000000000UL});
		public static readonly BitSet _WS_in_basic_date_point954 = new BitSet(new ulong[]{0x00000000C2000000UL,0x040418000A000800UL});
		public static readonly BitSet _qualified_year_in_basic_date_point960 = new BitSet(new ulong[]{0x0000000000000002UL});
		/// <summary>
		/// _full_month_in_basic_date_point974 holds the widely repeated pair also found on
		/// _WS_in_basic_date_point604 and the others, so the same token types are accepted after it
		/// as after those whitespace positions.
		/// </summary>
		public static readonly BitSet _full_month_in_basic_date_point974 = new BitSet(new ulong[]{0x00000000C2000000UL,0x040418000A000800UL});
		public static readonly BitSet _qualified_year_in_basic_date_point980 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _definite_article_in_basic_date_point993 = new BitSet(new ulong[]{0x0000000000000000UL,0x0200000000000000UL});
		/// <summary>
		/// A one-member set with its bit at 0x0100000000000000 in the upper word.
		/// _WS_in_basic_date_point1192 uses the same hex value in the lower word, which names a
		/// type exactly 64 lower; the hex alone does not identify a member without its word index.
		/// </summary>
		public static readonly BitSet _WS_in_basic_date_point995 = new BitSet(new ulong[]{0x0000000000000000UL,0x0100000000000000UL});
		public static readonly BitSet _WINTER_in_basic_date_point999 = new BitSet(new ulong[]{0x0000000000000000UL,0x0200000000000000UL});
		public static readonly BitSet _WS_in_basic_date_point1001 = new BitSet(new ulong[]{0x00000000C2000000UL,0x040418000A000800UL});
		public static readonly BitSet _qualified_year_in_basic_date_point1007 = new BitSet(new ulong[]{0x0000000000000000UL,0x0200001000000000UL});
		public static readonly BitSet _uncertainty_separator_in_basic_date_point1010 = new BitSet(new ulong[]{0x00000000C2000000UL,0x040418000A000800UL});
		public static readonly BitSet _qualified_year_in_basic_date_point1016 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _day_of_week_in_basic_date_point1026 = new BitSet(new ulong[]{0x0000000001000000UL,0x0200000000000000UL});
		public static readonly BitSet _COMMA_in_basic_date_point1028 = new BitSet(new ulong[]{0x0000000000000000UL,0x0200000000000000UL});
		public static readonly BitSet _WS_in_basic_date_point1031 = new BitSet(new ulong[]{0x0000000000000000UL,0x000410000A000800UL});
		public static readonly BitSet _ordinal_as_integer_in_basic_date_point1037 = new BitSet(new ulong[]{0x0000000000000000UL,0x0200000000000000UL});
		public static readonly BitSet _WS_in_basic_date_point1039 = new BitSet(new ulong[]{0x00D8006028001E00UL,0x0000000C01B03000UL});
		public static readonly BitSet _full_month_in_basic_date_point1045 = new BitSet(new ulong[]{0x0000000001000000UL,0x0200000000000000UL});
		public static readonly BitSet _COMMA_in_basic_date_point1047 = new BitSet(new ulong[]{0x0000000000000000UL,0x0200000000000000UL});
		public static readonly BitSet _WS_in_basic_date_point1050 = new BitSet(new ulong[]{0x00000000C2000000UL,0x040418000A000800UL});
		public static readonly BitSet _qualified_year_in_basic_date_point1056 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _day_of_week_in_basic_date_point1067 = new BitSet(new ulong[]{0x0000000001000000UL,0x0200000000000000UL});
		public static readonly BitSet _COMMA_in_basic_date_point1069 = new BitSet(new ulong[]{0x0000000000000000UL,0x0200000000000000UL});
		public static readonly BitSet _WS_in_basic_date_point1072 = new BitSet(new ulong[]{0x0000000000000000UL,0x000410000A000800UL});
		public static readonly BitSet _day_of_month_as_year_in_basic_date_point1080 = new BitSet(new ulong[]{0x0000000000000000UL,0x0200000000000000UL});
		public static readonly BitSet _WS_in_basic_date_point1082 = new BitSet(new ulong[]{0x00D8006028001E00UL,0x0000000C01B03000UL});
		/// <summary>
		/// Unlike the other _full_month_ fields, whose sets have two words,
		/// _full_month_in_basic_date_point1088 holds the one-word single-bit value.
		/// </summary>
		public static readonly BitSet _full_month_in_basic_date_point1088 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _qualified_year_in_basic_date_point1101 = new BitSet(new ulong[]{0x0000000000000000UL,0x0200001000000000UL});
		public static readonly BitSet _uncertainty_separator_in_basic_date_point1104 = new BitSet(new ulong[]{0x00000000C2000000UL,0x040418000A000800UL});
		public static readonly BitSet _qualified_year_in_basic_date_point1110 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _ordinal_in_basic_date_point1124 = new BitSet(new ulong[]{0x0000000000000000UL,0x0200001000000000UL});
		public static readonly BitSet _uncertainty_separator_in_basic_date_point1126 = new BitSet(new ulong[]{0x23000006C2414130UL,0x060418000A004800UL});
		public static readonly BitSet _modifier_prefix_in_basic_date_point1133 = new BitSet(new ulong[]{0x00000000C2000000UL,0x040418000A000800UL});
		/// <summary>
		/// Identical to _modifier_prefix_in_basic_date_point1133 just above and to the widely
		/// repeated pair of _WS_in_basic_date_point604.
		/// </summary>
		public static readonly BitSet _definite_article_in_basic_date_point1137 = new BitSet(new ulong[]{0x00000000C2000000UL,0x040418000A000800UL});
		public static readonly BitSet _qualified_year_in_basic_date_point1144 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _definite_article_in_basic_date_point1155 = new BitSet(new ulong[]{0x0000000000000000UL,0x0200000000000000UL});
		public static readonly BitSet _WS_in_basic_date_point1157 = new BitSet(new ulong[]{0x0000000000000000UL,0x000410000A000800UL});
		public static readonly BitSet _ordinal_in_basic_date_point1165 = new BitSet(new ulong[]{0x0000000000000000UL,0x0200000000000000UL});
		/// <summary>
		/// A one-word set with the single bit 0x10000000; _WS_in_basic_date_point1198 and
		/// _WS_in_year1658 hold the same value, and each is followed by a field whose name begins
		/// with _decade_.
		/// </summary>
		public static readonly BitSet _WS_in_basic_date_point1167 = new BitSet(new ulong[]{0x0000000010000000UL});
		public static readonly BitSet _decade_in_basic_date_point1169 = new BitSet(new ulong[]{0x0000000000000000UL,0x0200000000000000UL});
		public static readonly BitSet _WS_in_basic_date_point1171 = new BitSet(new ulong[]{0x00000000C2000000UL,0x040418000A000800UL});
		public static readonly BitSet _qualified_year_in_basic_date_point1177 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _definite_article_in_basic_date_point1190 = new BitSet(new ulong[]{0x0000000000000000UL,0x0200000000000000UL});
		/// <summary>
		/// Here 0x0100000000000000 sits in word 0, so its member is a type below 64, whereas the
		/// same hex in the upper word of _WS_in_basic_date_point995 names a type 64 higher.
		/// </summary>
		public static readonly BitSet _WS_in_basic_date_point1192 = new BitSet(new ulong[]{0x0100000000000000UL});
		public static readonly BitSet _LAST_in_basic_date_point1196 = new BitSet(new ulong[]{0x0000000000000000UL,0x0200000000000000UL});
		public static readonly BitSet _WS_in_basic_date_point1198 = new BitSet(new ulong[]{0x0000000010000000UL});
		public static readonly BitSet _decade_in_basic_date_point1200 = new BitSet(new ulong[]{0x0000000000000000UL,0x0200000000000000UL});
		public static readonly BitSet _WS_in_basic_date_point1202 = new BitSet(new ulong[]{0x00000000C2000000UL,0x040418000A000800UL});
		public static readonly BitSet _qualified_year_in_basic_date_point1208 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _definite_article_in_basic_date_point1222 = new BitSet(new ulong[]{0x0000000000000000UL,0x0200000000000000UL});
		public static readonly BitSet _WS_in_basic_date_point1224 = new BitSet(new ulong[]{0x0000000000000000UL,0x000410000A000800UL});
		public static readonly BitSet _ordinal_in_basic_date_point1232 = new BitSet(new ulong[]{0x0000000000000000UL,0x0200000000000000UL});
		/// <summary>
		/// A one-member set, 0x40000000 in the upper word, followed by the _QUARTER_ field.
		/// </summary>
		public static readonly BitSet _WS_in_basic_date_point1234 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000040000000UL});
		public static readonly BitSet _QUARTER_in_basic_date_point1236 = new BitSet(new ulong[]{0x0000000000000000UL,0x0200000000000000UL});
		public static readonly BitSet _WS_in_basic_date_point1238 = new BitSet(new ulong[]{0x00000000C2000000UL,0x040418000A000800UL});
		public static readonly BitSet _qualified_year_in_basic_date_point1244 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _definite_article_in_basic_date_point1256 = new BitSet(new ulong[]{0x0000000000000000UL,0x0200000000000000UL});
		/// <summary>
		/// A one-member set, bit 0x80 in the upper word, followed by the _LETTER_Q_ field.
		/// </summary>
		public static readonly BitSet _WS_in_basic_date_point1258 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000080UL});
		public static readonly BitSet _LETTER_Q_in_basic_date_point1262 = new BitSet(new ulong[]{0x0000000000000000UL,0x0004100002000800UL});
		public static readonly BitSet _number_in_basic_date_point1268 = new BitSet(new ulong[]{0x0000000000000000UL,0x0200000000000000UL});
		public static readonly BitSet _WS_in_basic_date_point1270 = new BitSet(new ulong[]{0x00000000C2000000UL,0x040418000A000800UL});
		public static readonly BitSet _qualified_year_in_basic_date_point1276 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _definite_article_in_basic_date_point1287 = new BitSet(new ulong[]{0x0000000000000000UL,0x0200000000000000UL});
		public static readonly BitSet _WS_in_basic_date_point1289 = new BitSet(new ulong[]{0x0000000000000000UL,0x000410000A000800UL});
		public static readonly BitSet _ordinal_in_basic_date_point1297 = new BitSet(new ulong[]{0x0000000000000000UL,0x0200000000000000UL});
		public static readonly BitSet _WS_in_basic_date_point1300 = new BitSet(new ulong[]{0x0000100000000000UL});
		public static readonly BitSet _HALFYEAR_in_basic_date_point1302 = new BitSet(new ulong[]{0x0000000000000000UL,0x0200000000000000UL});
		public static readonly BitSet _WS_in_basic_date_point1304 = new BitSet(new ulong[]{0x00000000C2000000UL,0x040418000A000800UL});
		/// <summary>
		/// The lower word 0x0000080000000000 repeats, one word lower, the upper-word hex of
		/// _WS_in_date_range556, so the two sets name types exactly 64 apart.
		/// _WS_in_basic_date_point1361 holds this same value.
		/// </summary>
		public static readonly BitSet _WS_in_basic_date_point1308 = new BitSet(new ulong[]{0x0000080000000000UL});
		public static readonly BitSet _half_in_basic_date_point1310 = new BitSet(new ulong[]{0x0000000000000000UL,0x0200000000000000UL});
		/// <summary>
		/// Equals _WS_in_basic_date_point1346 plus the upper-word bit 0x0200000000000000; both
		/// share the three-bit lower word 0xC2000000.
		/// </summary>
		public static readonly BitSet _WS_in_basic_date_point1313 = new BitSet(new ulong[]{0x00000000C2000000UL,0x0200080000000000UL});
		public static readonly BitSet _definite_article_in_basic_date_point1315 = new BitSet(new ulong[]{0x0000000000000000UL,0x0200000000000000UL});
		public static readonly BitSet _WS_in_basic_date_point1319 = new BitSet(new ulong[]{0x00000000C2000000UL,0x040418000A000800UL});
		public static readonly BitSet _qualified_year_in_basic_date_point1326 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _definite_article_in_basic_date_point1337 = new BitSet(new ulong[]{0x0000000000000000UL,0x0200000000000000UL});
		/// <summary>
		/// 0x0300000400000000 has three bits set, so the set has three members;
		/// _WS_in_spaced_modifier2063 holds the same value, and each is followed by a field whose
		/// name begins with _late_.
		/// </summary>
		public static readonly BitSet _WS_in_basic_date_point1339 = new BitSet(new ulong[]{0x0300000400000000UL});
		public static readonly BitSet _late_in_basic_date_point1343 = new BitSet(new ulong[]{0x0000000000000000UL,0x0200000000000000UL});
		public static readonly BitSet _WS_in_basic_date_point1346 = new BitSet(new ulong[]{0x00000000C2000000UL,0x0000080000000000UL});
		public static readonly BitSet _definite_article_in_basic_date_point1348 = new BitSet(new ulong[]{0x0000000000000000UL,0x0200000000000000UL});
		public static readonly BitSet _WS_in_basic_date_point1353 = new BitSet(new ulong[]{0x0000100000000000UL});
		public static readonly BitSet _HALFYEAR_in_basic_date_point1355 = new BitSet(new ulong[]{0x0000000000000000UL,0x0200000000000000UL});
		public static readonly BitSet _WS_in_basic_date_point1357 = new BitSet(new ulong[]{0x00000000C2000000UL,0x040418000A000800UL});
		public static readonly BitSet _WS_in_basic_date_point1361 = new BitSet(new ulong[]{0x0000080000000000UL});
		public static readonly BitSet _half_in_basic_date_point1363 = new BitSet(new ulong[]{0x0000000000000000UL,0x0200000000000000UL});
		public static readonly BitSet _WS_in_basic_date_point1365 = new BitSet(new ulong[]{0x00000000C2000000UL,0x040418000A000800UL});
		public static readonly BitSet _qualified_year_in_basic_date_point1372 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _qualified_year_in_basic_date_point1386 = new BitSet(new ulong[]{0x0000000000000002UL});
		/// <summary>
		/// Same pair as _separated_number_in_basic_date_point1401 on the next field; both words
		/// carry several bits, so the set is wider than the single-bit sets around it.
		/// </summary>
		public static readonly BitSet _number_in_basic_date_point1397 = new BitSet(new ulong[]{0xD800000000800000UL,0x00000000000400BBUL});
		public static readonly BitSet _separated_number_in_basic_date_point1401 = new BitSet(new ulong[]{0xD800000000800000UL,0x00000000000400BBUL});
		public static readonly BitSet _non_date_after_number_without_whitespace_in_basic_date_point1404 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _number_in_basic_date_point1414 = new BitSet(new ulong[]{0x0000000000000000UL,0x0200000000000000UL});
		public static readonly BitSet _separated_number_in_basic_date_point1418 = new BitSet(new ulong[]{0x0000000000000000UL,0x0200000000000000UL});
		/// <summary>
		/// The lower word is empty and the upper word 0x0000000000080055 has four bits set, giving
		/// four members above 63.
		/// </summary>
		public static readonly BitSet _WS_in_basic_date_point1421 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000080055UL});
		public static readonly BitSet _non_date_after_number_with_whitespace_in_basic_date_point1423 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _year_in_qualified_year1448 = new BitSet(new ulong[]{0x0000000000000000UL,0x0200000000000000UL});
		/// <summary>
		/// This pair is held by five fields, here and in _LEFT_PAREN_in_qualified_year1503,
		/// _WS_in_qualified_year1546, _number_in_qualified_year1591 and
		/// _WS_in_special_qualified_year1865, and each of the five is followed by a field whose
		/// name begins with _bc_.
		/// </summary>
		public static readonly BitSet _WS_in_qualified_year1451 = new BitSet(new ulong[]{0x1000000000002000UL,0x0000000000000400UL});
		public static readonly BitSet _bc_in_qualified_year1453 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _year_in_qualified_year1466 = new BitSet(new ulong[]{0x0000000000000000UL,0x0200000000000000UL});
		/// <summary>
		/// The companion pattern: five fields hold this pair, here and in
		/// _LEFT_PAREN_in_qualified_year1525, _WS_in_qualified_year1563,
		/// _number_in_qualified_year1606 and _WS_in_special_qualified_year1882, and each is
		/// followed by a field whose name begins with _ad_.
		/// </summary>
		public static readonly BitSet _WS_in_qualified_year1469 = new BitSet(new ulong[]{0x2800000000100000UL,0x0000000000000020UL});
		public static readonly BitSet _ad_in_qualified_year1471 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _year_in_qualified_year1484 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _year_in_qualified_year1498 = new BitSet(new ulong[]{0x0000000000000000UL,0x0200000000000000UL});
		/// <summary>
		/// A one-bit lower-word set shared by _WS_in_qualified_year1523 and _WS_in_season2382; each
		/// is followed by a _LEFT_PAREN_ field.
		/// </summary>
		public static readonly BitSet _WS_in_qualified_year1501 = new BitSet(new ulong[]{0x0400000000000000UL});
		public static readonly BitSet _LEFT_PAREN_in_qualified_year1503 = new BitSet(new ulong[]{0x1000000000002000UL,0x0000000000000400UL});
		/// <summary>
		/// A one-member upper-word set, bit 0x80000000, shared by _ad_in_qualified_year1527 and
		/// _SOUTHERNHEMISPHERE_in_season2386; each is followed by a _RIGHT_PAREN_ field.
		/// </summary>
		public static readonly BitSet _bc_in_qualified_year1505 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000080000000UL});
		public static readonly BitSet _RIGHT_PAREN_in_qualified_year1507 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _year_in_qualified_year1520 = new BitSet(new ulong[]{0x0000000000000000UL,0x0200000000000000UL});
		public static readonly BitSet _WS_in_qualified_year1523 = new BitSet(new ulong[]{0x0400000000000000UL});
		public static readonly BitSet _LEFT_PAREN_in_qualified_year1525 = new BitSet(new ulong[]{0x2800000000100000UL,0x0000000000000020UL});
		public static readonly BitSet _ad_in_qualified_year1527 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000080000000UL});
		public static readonly BitSet _RIGHT_PAREN_in_qualified_year1529 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _separated_number_in_qualified_year1544 = new BitSet(new ulong[]{0x0000000000000000UL,0x0200000000000000UL});
		public static readonly BitSet _WS_in_qualified_year1546 = new BitSet(new ulong[]{0x1000000000002000UL,0x0000000000000400UL});
		public static readonly BitSet _bc_in_qualified_year1548 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _separated_number_in_qualified_year1561 = new BitSet(new ulong[]{0x0000000000000000UL,0x0200000000000000UL});
		public static readonly BitSet _WS_in_qualified_year1563 = new BitSet(new ulong[]{0x2800000000100000UL,0x0000000000000020UL});
		public static readonly BitSet _ad_in_qualified_year1565 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _separated_number_in_qualified_year1578 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _number_in_qualified_year1591 = new BitSet(new ulong[]{0x1000000000002000UL,0x0000000000000400UL});
		public static readonly BitSet _bc_in_qualified_year1593 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _number_in_qualified_year1606 = new BitSet(new ulong[]{0x2800000000100000UL,0x0000000000000020UL});
		public static readonly BitSet _ad_in_qualified_year1608 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _number_in_year1633 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _definite_article_in_year1643 = new BitSet(new ulong[]{0x0000000000000000UL,0x0200000000000000UL});
		public static readonly BitSet _WS_in_year1645 = new BitSet(new ulong[]{0x0000000000000000UL,0x0004100002000800UL});
		/// <summary>
		/// The third element makes the set reach types 128 and above. Compared with
		/// _number_in_year1728, its second word has one extra bit, 0x0200000000000000:
		/// 0xA200000000000000 against 0xA000000000000000, while the other two words match.
		/// </summary>
		public static readonly BitSet _number_in_year1653 = new BitSet(new ulong[]{0x0000000000000000UL,0xA200000000000000UL,0x0000000000000002UL});
		public static readonly BitSet _years_suffex_in_year1655 = new BitSet(new ulong[]{0x0000000000000000UL,0x0200000000000000UL});
		public static readonly BitSet _WS_in_year1658 = new BitSet(new ulong[]{0x0000000010000000UL});
		public static readonly BitSet _decade_in_year1660 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _definite_article_in_year1670 = new BitSet(new ulong[]{0x0000000000000000UL,0x0200000000000000UL});
		public static readonly BitSet _WS_in_year1672 = new BitSet(new ulong[]{0x0000000000000000UL,0x0004100002000800UL});
		public static readonly BitSet _number_in_year1680 = new BitSet(new ulong[]{0x0000000000000000UL,0x0200000000000000UL});
		/// <summary>
		/// 0x0027C00000000000 has six bits set, so the set has six members; _WS_in_year1762 holds
		/// the same value, and both are followed by a field whose name begins with _century_.
		/// </summary>
		public static readonly BitSet _WS_in_year1682 = new BitSet(new ulong[]{0x0027C00000000000UL});
		public static readonly BitSet _century_in_year1684 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _definite_article_in_year1694 = new BitSet(new ulong[]{0x0000000000000000UL,0x0200000000000000UL});
		/// <summary>
		/// A one-member upper-word set, bit 0x0400000000000000, shared by _WS_in_year1733 and
		/// _WS_in_decade_in_words2723; each is followed by a _YEARS_ field.
		/// </summary>
		public static readonly BitSet _WS_in_year1696 = new BitSet(new ulong[]{0x0000000000000000UL,0x0400000000000000UL});
		public static readonly BitSet _YEARS_in_year1700 = new BitSet(new ulong[]{0x0000000000000000UL,0x0200000000000000UL});
		public static readonly BitSet _WS_in_year1702 = new BitSet(new ulong[]{0x0000000000000000UL,0x0004100002000800UL});
		public static readonly BitSet _number_in_year1708 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _definite_article_in_year1718 = new BitSet(new ulong[]{0x0000000000000000UL,0x0200000000000000UL});
		public static readonly BitSet _WS_in_year1720 = new BitSet(new ulong[]{0x0000000000000000UL,0x0004100002000800UL});
		public static readonly BitSet _number_in_year1728 = new BitSet(new ulong[]{0x0000000000000000UL,0xA000000000000000UL,0x0000000000000002UL});
		/// <summary>
		/// Combines the common lower-word bit 0x2 with the common upper-word bit
		/// 0x0200000000000000, the union of the two most repeated one-member sets.
		/// _number_in_specific_time2245 and _number_in_specific_time2281 hold the same pair.
		/// </summary>
		public static readonly BitSet _years_suffex_in_year1730 = new BitSet(new ulong[]{0x0000000000000002UL,0x0200000000000000UL});
		public static readonly BitSet _WS_in_year1733 = new BitSet(new ulong[]{0x0000000000000000UL,0x0400000000000000UL});
		/// <summary>
		/// A three-word set: word 2 covers types 128 through 191, and 0x7 sets its three lowest
		/// bits. Twenty-two fields hold this exact triple, and every one of them is followed by a
		/// field whose name begins with _declenation_. Its lowest word, 0x8000000000000002, is also
		/// the whole one-word set of _PERIOD_in_bc2959.
		/// </summary>
		public static readonly BitSet _YEARS_in_year1735 = new BitSet(new ulong[]{0x8000000000000002UL,0xF800000000000320UL,0x0000000000000007UL});
		public static readonly BitSet _declenation_in_year1737 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _definite_article_in_year1750 = new BitSet(new ulong[]{0x0000000000000000UL,0x0200000000000000UL});
		public static readonly BitSet _WS_in_year1752 = new BitSet(new ulong[]{0x0000000000000000UL,0x000410000A000800UL});
		public static readonly BitSet _ordinal_in_year1760 = new BitSet(new ulong[]{0x0000000000000000UL,0x0200000000000000UL});
		public static readonly BitSet _WS_in_year1762 = new BitSet(new ulong[]{0x0027C00000000000UL});
		public static readonly BitSet _century_in_year1764 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _definite_article_in_year1774 = new BitSet(new ulong[]{0x0000000000000000UL,0x0200000000000000UL});
		public static readonly BitSet _WS_in_year1776 = new BitSet(new ulong[]{0x0000000000000000UL,0x000410000A000800UL});
		public static readonly BitSet _ordinal_in_year1784 = new BitSet(new ulong[]{0x0000000000000000UL,0x0200000000000000UL});
		/// <summary>
		/// A one-member upper-word set, bit 0x8000, followed by the _millennium_ field.
		/// </summary>
		public static readonly BitSet _WS_in_year1786 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000008000UL});
		public static readonly BitSet _millennium_in_year1788 = new BitSet(new ulong[]{0x0000000000000002UL});
		/// <summary>
		/// A strict superset of _WS_in_special_date_point1817: the extra pieces are 0xC2000000 in
		/// the lower word and 0x0000080000000000 in the upper, the same two pieces that separate
		/// _modifier_prefix_in_date_range337 from _WS_in_date_range343.
		/// </summary>
		public static readonly BitSet _modifier_prefix_in_special_date_point1811 = new BitSet(new ulong[]{0x00000008C2060000UL,0x0200084020000000UL});
		public static readonly BitSet _definite_article_in_special_date_point1815 = new BitSet(new ulong[]{0x0000000000000000UL,0x0200000000000000UL});
		public static readonly BitSet _WS_in_special_date_point1817 = new BitSet(new ulong[]{0x0000000800060000UL,0x0200004020000000UL});
		public static readonly BitSet _special_qualified_year_in_special_date_point1825 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _specific_time_in_special_date_point1838 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _special_year_in_special_qualified_year1863 = new BitSet(new ulong[]{0x0000000000000000UL,0x0200000000000000UL});
		public static readonly BitSet _WS_in_special_qualified_year1865 = new BitSet(new ulong[]{0x1000000000002000UL,0x0000000000000400UL});
		public static readonly BitSet _bc_in_special_qualified_year1867 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _special_year_in_special_qualified_year1880 = new BitSet(new ulong[]{0x0000000000000000UL,0x0200000000000000UL});
		public static readonly BitSet _WS_in_special_qualified_year1882 = new BitSet(new ulong[]{0x2800000000100000UL,0x0000000000000020UL});
		public static readonly BitSet _ad_in_special_qualified_year1884 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _special_year_in_special_qualified_year1897 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _four_or_less_digit_cardinal_in_special_year1920 = new BitSet(new ulong[]{0x0000000000000002UL});
		/// <summary>
		/// The upper word 0x0000004020000000 has two bits, giving two members;
		/// _WS_in_special_year1949 below holds a single lower-word bit instead.
		/// </summary>
		public static readonly BitSet _WS_in_special_year1930 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000004020000000UL});
		public static readonly BitSet _decade_in_words_in_special_year1938 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _WS_in_special_year1949 = new BitSet(new ulong[]{0x0000000000040000UL});
		public static readonly BitSet _millennium_in_words_in_special_year1957 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _EXPANDED_NUMBER_in_four_or_less_digit_cardinal1980 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _CARDINAL_NUMBER_in_four_or_less_digit_cardinal1991 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _spaced_modifier_in_modifier_prefix2012 = new BitSet(new ulong[]{0x0000000000000000UL,0x0200000000000000UL});
		public static readonly BitSet _WS_in_modifier_prefix2014 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _about_in_spaced_modifier2031 = new BitSet(new ulong[]{0x0000000000000002UL});
		/// <summary>
		/// Two members, both in the lower word: 0x0000000200004000 sets exactly two bits.
		/// </summary>
		public static readonly BitSet _WS_in_spaced_modifier2039 = new BitSet(new ulong[]{0x0000000200004000UL});
		public static readonly BitSet _early_in_spaced_modifier2043 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _WS_in_spaced_modifier2051 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000004000UL});
		public static readonly BitSet _middle_in_spaced_modifier2055 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _WS_in_spaced_modifier2063 = new BitSet(new ulong[]{0x0300000400000000UL});
		public static readonly BitSet _late_in_spaced_modifier2067 = new BitSet(new ulong[]{0x0000000000000002UL});
		/// <summary>
		/// Eighteen fields hold this one-member upper-word set, bit 0x10000000, and each is
		/// followed by a field whose name begins with _PERIOD_, for example
		/// _PERIOD_in_separated_number2333 and the _PERIOD_ fields of the _ad and _bc groups.
		/// </summary>
		public static readonly BitSet _number_in_ordinal2088 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000010000000UL});
		public static readonly BitSet _PERIOD_in_ordinal2090 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _ORDINAL_NUMBER_in_ordinal2101 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _ONE_DIGIT_NUMBER_in_number2122 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _TWO_DIGIT_NUMBER_in_number2135 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _THREE_DIGIT_NUMBER_in_number2148 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _LONG_NUMBER_in_number2161 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _specific_time_in_time2184 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _number_in_time2197 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _number_in_specific_time2220 = new BitSet(new ulong[]{0x0000000000000000UL,0x0200000000000000UL});
		public static readonly BitSet _WS_in_specific_time2222 = new BitSet(new ulong[]{0x0000200000000000UL});
		public static readonly BitSet _HOUR_in_specific_time2224 = new BitSet(new ulong[]{0x0000000000000002UL});
		/// <summary>
		/// A one-bit lower-word set, 0x800000, shared by _number_in_specific_time2265 and
		/// _number_in_specific_time2273; each is followed by a _COLON_ field.
		/// </summary>
		public static readonly BitSet _number_in_specific_time2237 = new BitSet(new ulong[]{0x0000000000800000UL});
		public static readonly BitSet _COLON_in_specific_time2239 = new BitSet(new ulong[]{0x0000000000000000UL,0x0004100002000800UL});
		public static readonly BitSet _number_in_specific_time2245 = new BitSet(new ulong[]{0x0000000000000002UL,0x0200000000000000UL});
		public static readonly BitSet _WS_in_specific_time2248 = new BitSet(new ulong[]{0x0000200000000000UL});
		public static readonly BitSet _HOUR_in_specific_time2250 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _number_in_specific_time2265 = new BitSet(new ulong[]{0x0000000000800000UL});
		public static readonly BitSet _COLON_in_specific_time2267 = new BitSet(new ulong[]{0x0000000000000000UL,0x0004100002000800UL});
		public static readonly BitSet _number_in_specific_time2273 = new BitSet(new ulong[]{0x0000000000800000UL});
		public static readonly BitSet _COLON_in_specific_time2275 = new BitSet(new ulong[]{0x0000000000000000UL,0x0004100002000800UL});
		public static readonly BitSet _number_in_specific_time2281 = new BitSet(new ulong[]{0x0000000000000002UL,0x0200000000000000UL});
		public static readonly BitSet _WS_in_specific_time2284 = new BitSet(new ulong[]{0x0000200000000000UL});
		public static readonly BitSet _HOUR_in_specific_time2286 = new BitSet(new ulong[]{0x0000000000000002UL});
		/// <summary>
		/// _set_in_separated_number2316 holds the same one-member upper-word set as
		/// _number_in_ordinal2088, and it is followed by a _PERIOD_ field.
		/// </summary>
		public static readonly BitSet _set_in_separated_number2316 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000010000000UL});
		public static readonly BitSet _PERIOD_in_separated_number2333 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000100000000000UL});
		/// <summary>
		/// Pairs the common lower-word bit 0x2 with the upper-word bit 0x10000000. Twelve fields
		/// hold this exact pair; every one except this field is followed by a _PERIOD_ field, while
		/// this one is followed by a _basic_season_ field.
		/// </summary>
		public static readonly BitSet _THREE_DIGIT_NUMBER_in_separated_number2339 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000010000000UL});
		public static readonly BitSet _basic_season_in_season2367 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _basic_season_in_season2380 = new BitSet(new ulong[]{0x0000000000000000UL,0x0200000000000000UL});
		public static readonly BitSet _WS_in_season2382 = new BitSet(new ulong[]{0x0400000000000000UL});
		public static readonly BitSet _LEFT_PAREN_in_season2384 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000002000000000UL});
		public static readonly BitSet _SOUTHERNHEMISPHERE_in_season2386 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000080000000UL});
		public static readonly BitSet _RIGHT_PAREN_in_season2388 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _ordinal_in_ordinal_as_integer2411 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _ordinal_in_day_of_month_as_year2432 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _JANUARY_in_full_month2453 = new BitSet(new ulong[]{0x8000000000000002UL,0xF800000000000320UL,0x0000000000000007UL});
		public static readonly BitSet _declenation_in_full_month2455 = new BitSet(new ulong[]{0x0000000000000002UL});
		/// <summary>
		/// One of the eleven fields holding the pair of _THREE_DIGIT_NUMBER_in_separated_number2339
		/// that are each followed by a _PERIOD_ field; _FEB_, _APR_, _AUG_, _SEPT_, _OCT_, _NOV_,
		/// _DEC_, _CE_, _BCE_ and _CA_ entries hold it too.
		/// </summary>
		public static readonly BitSet _JAN_in_full_month2460 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000010000000UL});
		public static readonly BitSet _PERIOD_in_full_month2462 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _FEBRUARY_in_full_month2472 = new BitSet(new ulong[]{0x8000000000000002UL,0xF800000000000320UL,0x0000000000000007UL});
		public static readonly BitSet _declenation_in_full_month2474 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _FEB_in_full_month2479 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000010000000UL});
		public static readonly BitSet _PERIOD_in_full_month2481 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _MARCH_in_full_month2491 = new BitSet(new ulong[]{0x8000000000000002UL,0xF800000000000320UL,0x0000000000000007UL});
		public static readonly BitSet _declenation_in_full_month2493 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _APRIL_in_full_month2503 = new BitSet(new ulong[]{0x8000000000000002UL,0xF800000000000320UL,0x0000000000000007UL});
		public static readonly BitSet _declenation_in_full_month2505 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _APR_in_full_month2510 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000010000000UL});
		public static readonly BitSet _PERIOD_in_full_month2512 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _MAY_in_full_month2522 = new BitSet(new ulong[]{0x8000000000000002UL,0xF800000000000320UL,0x0000000000000007UL});
		public static readonly BitSet _declenation_in_full_month2524 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _JUNE_in_full_month2534 = new BitSet(new ulong[]{0x8000000000000002UL,0xF800000000000320UL,0x0000000000000007UL});
		public static readonly BitSet _declenation_in_full_month2536 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _JULY_in_full_month2546 = new BitSet(new ulong[]{0x8000000000000002UL,0xF800000000000320UL,0x0000000000000007UL});
		public static readonly BitSet _declenation_in_full_month2548 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _AUGUST_in_full_month2558 = new BitSet(new ulong[]{0x8000000000000002UL,0xF800000000000320UL,0x0000000000000007UL});
		public static readonly BitSet _declenation_in_full_month2560 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _AUG_in_full_month2565 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000010000000UL});
		public static readonly BitSet _PERIOD_in_full_month2567 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _SEPTEMBER_in_full_month2577 = new BitSet(new ulong[]{0x8000000000000002UL,0xF800000000000320UL,0x0000000000000007UL});
		public static readonly BitSet _declenation_in_full_month2579 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _SEPT_in_full_month2584 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000010000000UL});
		public static readonly BitSet _PERIOD_in_full_month2586 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _OCTOBER_in_full_month2596 = new BitSet(new ulong[]{0x8000000000000002UL,0xF800000000000320UL,0x0000000000000007UL});
		public static readonly BitSet _declenation_in_full_month2598 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _OCT_in_full_month2603 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000010000000UL});
		public static readonly BitSet _PERIOD_in_full_month2605 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _NOVEMBER_in_full_month2615 = new BitSet(new ulong[]{0x8000000000000002UL,0xF800000000000320UL,0x0000000000000007UL});
		public static readonly BitSet _declenation_in_full_month2617 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _NOV_in_full_month2622 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000010000000UL});
		public static readonly BitSet _PERIOD_in_full_month2624 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _DECEMBER_in_full_month2634 = new BitSet(new ulong[]{0x8000000000000002UL,0xF800000000000320UL,0x0000000000000007UL});
		public static readonly BitSet _declenation_in_full_month2636 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _DEC_in_full_month2641 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000010000000UL});
		public static readonly BitSet _PERIOD_in_full_month2643 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _WINTER_in_basic_season2667 = new BitSet(new ulong[]{0x8000000000000002UL,0xF800000000000320UL,0x0000000000000007UL});
		public static readonly BitSet _declenation_in_basic_season2669 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _SPRING_in_basic_season2677 = new BitSet(new ulong[]{0x8000000000000002UL,0xF800000000000320UL,0x0000000000000007UL});
		public static readonly BitSet _declenation_in_basic_season2679 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _SUMMER_in_basic_season2687 = new BitSet(new ulong[]{0x8000000000000002UL,0xF800000000000320UL,0x0000000000000007UL});
		public static readonly BitSet _declenation_in_basic_season2689 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _FALL_in_basic_season2697 = new BitSet(new ulong[]{0x8000000000000002UL,0xF800000000000320UL,0x0000000000000007UL});
		public static readonly BitSet _declenation_in_basic_season2699 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _SPECIFIC_YEAR_in_decade_in_words2721 = new BitSet(new ulong[]{0x0000000000000000UL,0x0200000000000000UL});
		public static readonly BitSet _WS_in_decade_in_words2723 = new BitSet(new ulong[]{0x0000000000000000UL,0x0400000000000000UL});
		public static readonly BitSet _YEARS_in_decade_in_words2725 = new BitSet(new ulong[]{0x8000000000000002UL,0xF800000000000320UL,0x0000000000000007UL});
		public static readonly BitSet _declenation_in_decade_in_words2727 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _PLURAL_NUMBER_in_decade_in_words2741 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _SPECIFIC_YEAR_in_decade_in_words2755 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _CARDINAL_SPAN_in_millennium_in_words2778 = new BitSet(new ulong[]{0x0000000000000002UL});
		/// <summary>
		/// A one-bit lower-word set, 0x4000000; the same bit forms the lower word of
		/// _date_point_in_date_range219 and the other two-member sets that share that pair.
		/// </summary>
		public static readonly BitSet _WS_in_range_separator2793 = new BitSet(new ulong[]{0x0000000004000000UL});
		public static readonly BitSet _DASH_in_range_separator2795 = new BitSet(new ulong[]{0x0000000000000000UL,0x0200000000000000UL});
		public static readonly BitSet _WS_in_range_separator2797 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _DASH_in_range_separator2802 = new BitSet(new ulong[]{0x0000000000000002UL});
		/// <summary>
		/// A one-member upper-word set, bit 0x0000800000000000, shared by
		/// _WS_in_range_separator2816; each is followed by a _TO_ field.
		/// </summary>
		public static readonly BitSet _WS_in_range_separator2807 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000800000000000UL});
		public static readonly BitSet _TO_in_range_separator2809 = new BitSet(new ulong[]{0x0000000000000000UL,0x0200000000000000UL});
		public static readonly BitSet _WS_in_range_separator2811 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _WS_in_range_separator2816 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000800000000000UL});
		public static readonly BitSet _TO_in_range_separator2818 = new BitSet(new ulong[]{0x0000000000000000UL,0x0200000000000000UL});
		/// <summary>
		/// A one-member upper-word set, bit 0x0010000000000000, followed by the _UP_TO_ field.
		/// </summary>
		public static readonly BitSet _WS_in_range_separator2820 = new BitSet(new ulong[]{0x0000000000000000UL,0x0010000000000000UL});
		public static readonly BitSet _UP_TO_in_range_separator2822 = new BitSet(new ulong[]{0x0000000000000000UL,0x0200000000000000UL});
		public static readonly BitSet _WS_in_range_separator2824 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _WS_in_uncertainty_separator2835 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000001000000000UL});
		public static readonly BitSet _SLASH_in_uncertainty_separator2837 = new BitSet(new ulong[]{0x0000000000000000UL,0x0200000000000000UL});
		public static readonly BitSet _WS_in_uncertainty_separator2839 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _SLASH_in_uncertainty_separator2844 = new BitSet(new ulong[]{0x0000000000000002UL});
		/// <summary>
		/// The upper-word value 0x0000000004000000 repeats, one word higher, the lower-word hex of
		/// _WS_in_range_separator2793, so the two sets name types exactly 64 apart.
		/// </summary>
		public static readonly BitSet _WS_in_uncertainty_separator2849 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000004000000UL});
		public static readonly BitSet _OR_in_uncertainty_separator2851 = new BitSet(new ulong[]{0x0000000000000000UL,0x0200000000000000UL});
		public static readonly BitSet _WS_in_uncertainty_separator2853 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _ABOUT_in_about2863 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _AFTER_in_about2867 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _APPROXIMATELY_in_about2871 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _circa_in_about2875 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _LETTER_N_in_ad2884 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000010000000UL});
		public static readonly BitSet _PERIOD_in_ad2886 = new BitSet(new ulong[]{0x0000000000000000UL,0x0200000000000000UL});
		/// <summary>
		/// A one-bit lower-word set, 0x200000, shared by _WS_in_bc2942; each is followed by a
		/// _CHRIST_ field.
		/// </summary>
		public static readonly BitSet _WS_in_ad2888 = new BitSet(new ulong[]{0x0000000000200000UL});
		public static readonly BitSet _CHRIST_in_ad2890 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000010000000UL});
		public static readonly BitSet _PERIOD_in_ad2892 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _LETTER_A_in_ad2896 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000010000000UL});
		/// <summary>
		/// Equals the set of _WS_in_ad2900 below plus the common upper bit 0x0200000000000000. The
		/// pairs _PERIOD_in_ad2918 with _WS_in_ad2920 and _PERIOD_in_bc2952 with _WS_in_bc2954
		/// follow the same pattern.
		/// </summary>
		public static readonly BitSet _PERIOD_in_ad2898 = new BitSet(new ulong[]{0x4000000000000000UL,0x0200000000000000UL});
		public static readonly BitSet _WS_in_ad2900 = new BitSet(new ulong[]{0x4000000000000000UL});
		public static readonly BitSet _LETTER_D_in_ad2903 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000010000000UL});
		public static readonly BitSet _PERIOD_in_ad2905 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _CE_in_ad2909 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000010000000UL});
		public static readonly BitSet _PERIOD_in_ad2911 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _LETTER_C_in_ad2916 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000010000000UL});
		public static readonly BitSet _PERIOD_in_ad2918 = new BitSet(new ulong[]{0x8000000000000000UL,0x0200000000000000UL});
		public static readonly BitSet _WS_in_ad2920 = new BitSet(new ulong[]{0x8000000000000000UL});
		public static readonly BitSet _LETTER_E_in_ad2923 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000010000000UL});
		public static readonly BitSet _PERIOD_in_ad2925 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _LETTER_V_in_bc2938 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000010000000UL});
		public static readonly BitSet _PERIOD_in_bc2940 = new BitSet(new ulong[]{0x0000000000000000UL,0x0200000000000000UL});
		public static readonly BitSet _WS_in_bc2942 = new BitSet(new ulong[]{0x0000000000200000UL});
		public static readonly BitSet _CHRIST_in_bc2944 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000010000000UL});
		public static readonly BitSet _PERIOD_in_bc2946 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _LETTER_B_in_bc2950 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000010000000UL});
		public static readonly BitSet _PERIOD_in_bc2952 = new BitSet(new ulong[]{0x2000000000000000UL,0x0200000000000000UL});
		public static readonly BitSet _WS_in_bc2954 = new BitSet(new ulong[]{0x2000000000000000UL});
		public static readonly BitSet _LETTER_C_in_bc2957 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000010000000UL});
		/// <summary>
		/// Its one word holds the top bit, the same single member as _WS_in_ad2920, together with
		/// the low bit 0x2.
		/// </summary>
		public static readonly BitSet _PERIOD_in_bc2959 = new BitSet(new ulong[]{0x8000000000000002UL});
		public static readonly BitSet _LETTER_E_in_bc2962 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000010000000UL});
		public static readonly BitSet _PERIOD_in_bc2964 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _BCE_in_bc2970 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000010000000UL});
		public static readonly BitSet _PERIOD_in_bc2972 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _JH_in_century2987 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000010000000UL});
		public static readonly BitSet _PERIOD_in_century2989 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _JAHRH_in_century2993 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000010000000UL});
		public static readonly BitSet _PERIOD_in_century2995 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _JAHRHUNDERT_in_century2999 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _JAHRHUNDERTS_in_century3003 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _JAHRHUNDERTE_in_century3007 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _JAHRHUNDERTEN_in_century3011 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _CIRCA_in_circa3025 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _CA_in_circa3032 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000010000000UL});
		public static readonly BitSet _PERIOD_in_circa3034 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _LETTER_C_in_circa3042 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000010000000UL});
		/// <summary>
		/// A one-bit lower-word set, 0x0800000000000000, followed by the _LETTER_A_ field.
		/// </summary>
		public static readonly BitSet _PERIOD_in_circa3044 = new BitSet(new ulong[]{0x0800000000000000UL});
		public static readonly BitSet _LETTER_A_in_circa3046 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000010000000UL});
		public static readonly BitSet _PERIOD_in_circa3048 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _LETTER_C_in_circa3055 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000010000000UL});
		public static readonly BitSet _PERIOD_in_circa3057 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _years_suffex_in_declenation3067 = new BitSet(new ulong[]{0x0000000000000002UL});
		/// <summary>
		/// These fields have digits where other names have a token or rule name; like
		/// _years_suffex_in_declenation3067 above and the _LETTER_ fields below, each holds the
		/// same one-word single-bit value.
		/// </summary>
		public static readonly BitSet _128_in_declenation3071 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _130_in_declenation3075 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _123_in_declenation3079 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _124_in_declenation3083 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _126_in_declenation3087 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _LETTER_S_in_declenation3091 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _LETTER_E_in_declenation3095 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _LETTER_N_in_declenation3099 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _LETTER_R_in_declenation3103 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _DECADE_in_decade3128 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _HALF_in_half3149 = new BitSet(new ulong[]{0x8000000000000002UL,0xF800000000000320UL,0x0000000000000007UL});
		public static readonly BitSet _declenation_in_half3151 = new BitSet(new ulong[]{0x0000000000000002UL});
		/// <summary>
		/// _set_in_late3159 holds the twenty-two-field three-word triple, like _HALF_in_half3149
		/// above.
		/// </summary>
		public static readonly BitSet _set_in_late3159 = new BitSet(new ulong[]{0x8000000000000002UL,0xF800000000000320UL,0x0000000000000007UL});
		public static readonly BitSet _declenation_in_late3171 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _MIDDLE_in_middle3178 = new BitSet(new ulong[]{0x8000000000000002UL,0xF800000000000320UL,0x0000000000000007UL});
		public static readonly BitSet _declenation_in_middle3180 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _MILLENNIUM_in_millennium3189 = new BitSet(new ulong[]{0x8000000000000002UL,0xF800000000000320UL,0x0000000000000007UL});
		/// <summary>
		/// The last field closes the _declenation_ pattern: every field holding the three-word
		/// triple is followed by one of these one-word single-bit sets.
		/// </summary>
		public static readonly BitSet _declenation_in_millennium3191 = new BitSet(new ulong[]{0x0000000000000002UL});
	}
}
}
