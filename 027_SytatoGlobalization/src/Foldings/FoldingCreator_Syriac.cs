using Sytato.Globalization.Searching;
using System;
using System.Collections.Generic;

namespace Sytato.Globalization.Foldings
{
	/// <summary>
	/// Builds the Syriac search foldings once and hands them out by name. Every folding is built in
	/// the static constructor, so a failure in any one table makes the whole class unusable. The
	/// runtime then raises TypeInitializationException on each later access, not just the first.
	/// </summary>
	internal static class FoldingCreator_Syriac
	{
		/// <summary>
		/// Adds the Syriac entry to the caller's per-script map. Dictionary.Add throws
		/// ArgumentException if TextScript.Syriac is already a key, so call this at most once per
		/// map. The caller owns the outer map; the inner map is new on every call.
		/// </summary>
		internal static void Register(Dictionary<TextScript, Dictionary<string, StringFolding>> dictScriptFoldings)
		{
			// "consonants" and "default" point to the same StringFolding instance, so a lookup by
			// either name gives identical results. To change the default, point "default" at
			// another folding rather than editing the consonants tables. Keys are compared with
			// the default ordinal string comparer, so the names are case-sensitive.
			Dictionary<string, StringFolding> dictFoldings = new Dictionary<string, StringFolding>
			{
				{ "consonants", s_foldingConsonants },
				{ "default", s_foldingConsonants },
				{ "vowels", s_foldingVowels },
				{ "silent", s_foldingSilent },
				{ "begadkephat", s_foldingBegadkephat },
				{ "grammar", s_foldingGrammar },
				{ "barrekh", s_foldingBarrekh },
				{ "music", s_foldingMusic },
				{ "accents", s_foldingAccents },
				{ "dialect", s_foldingDialect },
				{ "abbrev", s_foldingAbbrev },
				{ "exact", s_foldingExact },
			};
			// This runs only after every s_folding field has been set. The explicit static
			// constructor completes before Register can run, so no entry in the map can hold a
			// null folding.
			dictScriptFoldings.Add(TextScript.Syriac, dictFoldings);
		}

		/// <summary>
		/// Builds all eleven foldings from the tables in Data. The first read of a Data field here
		/// runs Data's own field initializers, so those arrays exist before any lookup is built.
		/// Each block follows the same three steps: a replacements lookup, a characters lookup,
		/// then the StringFolding that combines them. Within one block, the keys and values arrays
		/// must have equal length, since the values are read by the index of the matching key.
		/// </summary>
		static FoldingCreator_Syriac()
		{
			// The replacements lookup carries tag (1, 0) and the characters lookup carries tag (0,
			// 0). Every folding below uses the same pair, so keep the two lookups' tags distinct
			// and consistent when adding a new folding.
			var replacementsConsonants = new TableUnicodeLookup(
				/* tag: */ StringFoldingTag.Create(1, 0),
				Data.Consonants_ReplacementsBmpKeys,
				// The keys of this table are lost (Data leaves them null), so its values can't be
				// placed: the consonants folding runs without single-character replacements.
				null,
				Data.Consonants_ReplacementsSmpKeys,
				Data.Consonants_ReplacementsSmpValues
				);
			// For this folding, every key in the characters table maps to 0x0001. That covers the
			// whole row of base letters shown in Data.
			var charactersConsonants = new TableUnicodeLookup(
				/* tag: */ StringFoldingTag.Create(0, 0),
				Data.Consonants_CharactersBmpKeys,
				Data.Consonants_CharactersBmpValues,
				Data.Consonants_CharactersSmpKeys,
				Data.Consonants_CharactersSmpValues
				);
			// The folding decomposes the text first, then strips combining marks, then recomposes.
			// Stripping must come after decomposition, so a mark held inside a precomposed
			// character is split out and dropped. Recomposition restores a canonical form, so
			// folded query and folded text compare equal.
			s_foldingConsonants = new StringFolding(
				/* options: */ StringFoldingOptions.PreDecompose|StringFoldingOptions.StripMarks|StringFoldingOptions.PostCompose,
				replacementsConsonants,
				Data.Consonants_ReplacementsExpansions,
				charactersConsonants,
				Data.Consonants_CharactersContractions,
				Data.Consonants_CharactersSpecial
				);

			// This folding follows the same tag pair as every other folding.
			var replacementsVowels = new TableUnicodeLookup(
				/* tag: */ StringFoldingTag.Create(1, 0),
				Data.Vowels_ReplacementsBmpKeys,
				Data.Vowels_ReplacementsBmpValues,
				Data.Vowels_ReplacementsSmpKeys,
				Data.Vowels_ReplacementsSmpValues
				);
			// Here the characters table lists the base letters plus the vowel points, each mapped
			// to 0x0001. That makes it 49 keys against 49 values.
			var charactersVowels = new TableUnicodeLookup(
				/* tag: */ StringFoldingTag.Create(0, 0),
				Data.Vowels_CharactersBmpKeys,
				Data.Vowels_CharactersBmpValues,
				Data.Vowels_CharactersSmpKeys,
				Data.Vowels_CharactersSmpValues
				);
			// Same option set as the consonants folding; only the tables differ.
			s_foldingVowels = new StringFolding(
				/* options: */ StringFoldingOptions.PreDecompose|StringFoldingOptions.StripMarks|StringFoldingOptions.PostCompose,
				replacementsVowels,
				Data.Vowels_ReplacementsExpansions,
				charactersVowels,
				Data.Vowels_CharactersContractions,
				Data.Vowels_CharactersSpecial
				);

			// This folding uses the same tag pair as the others. Its replacements tables are
			// empty.
			var replacementsSilent = new TableUnicodeLookup(
				/* tag: */ StringFoldingTag.Create(1, 0),
				Data.Silent_ReplacementsBmpKeys,
				Data.Silent_ReplacementsBmpValues,
				Data.Silent_ReplacementsSmpKeys,
				Data.Silent_ReplacementsSmpValues
				);
			// Here the characters table lists the base letters and two further marks, giving 31
			// keys and 31 values.
			var charactersSilent = new TableUnicodeLookup(
				/* tag: */ StringFoldingTag.Create(0, 0),
				Data.Silent_CharactersBmpKeys,
				Data.Silent_CharactersBmpValues,
				Data.Silent_CharactersSmpKeys,
				Data.Silent_CharactersSmpValues
				);
			// Same option set as the consonants folding.
			s_foldingSilent = new StringFolding(
				/* options: */ StringFoldingOptions.PreDecompose|StringFoldingOptions.StripMarks|StringFoldingOptions.PostCompose,
				replacementsSilent,
				Data.Silent_ReplacementsExpansions,
				charactersSilent,
				Data.Silent_CharactersContractions,
				Data.Silent_CharactersSpecial
				);

			// This folding uses the same tag pair as the others.
			var replacementsBegadkephat = new TableUnicodeLookup(
				/* tag: */ StringFoldingTag.Create(1, 0),
				Data.Begadkephat_ReplacementsBmpKeys,
				Data.Begadkephat_ReplacementsBmpValues,
				Data.Begadkephat_ReplacementsSmpKeys,
				Data.Begadkephat_ReplacementsSmpValues
				);
			// Here the characters table adds three combining marks before the letters and two
			// after them, giving 34 keys and 34 values.
			var charactersBegadkephat = new TableUnicodeLookup(
				/* tag: */ StringFoldingTag.Create(0, 0),
				Data.Begadkephat_CharactersBmpKeys,
				Data.Begadkephat_CharactersBmpValues,
				Data.Begadkephat_CharactersSmpKeys,
				Data.Begadkephat_CharactersSmpValues
				);
			// Same option set as the consonants folding.
			s_foldingBegadkephat = new StringFolding(
				/* options: */ StringFoldingOptions.PreDecompose|StringFoldingOptions.StripMarks|StringFoldingOptions.PostCompose,
				replacementsBegadkephat,
				Data.Begadkephat_ReplacementsExpansions,
				charactersBegadkephat,
				Data.Begadkephat_CharactersContractions,
				Data.Begadkephat_CharactersSpecial
				);

			// This folding uses the same tag pair as the others.
			var replacementsGrammar = new TableUnicodeLookup(
				/* tag: */ StringFoldingTag.Create(1, 0),
				Data.Grammar_ReplacementsBmpKeys,
				Data.Grammar_ReplacementsBmpValues,
				Data.Grammar_ReplacementsSmpKeys,
				Data.Grammar_ReplacementsSmpValues
				);
			// Here the characters table adds eight marks before the letters and one after them,
			// giving 38 keys and 38 values.
			var charactersGrammar = new TableUnicodeLookup(
				/* tag: */ StringFoldingTag.Create(0, 0),
				Data.Grammar_CharactersBmpKeys,
				Data.Grammar_CharactersBmpValues,
				Data.Grammar_CharactersSmpKeys,
				Data.Grammar_CharactersSmpValues
				);
			// Same option set as the consonants folding.
			s_foldingGrammar = new StringFolding(
				/* options: */ StringFoldingOptions.PreDecompose|StringFoldingOptions.StripMarks|StringFoldingOptions.PostCompose,
				replacementsGrammar,
				Data.Grammar_ReplacementsExpansions,
				charactersGrammar,
				Data.Grammar_CharactersContractions,
				Data.Grammar_CharactersSpecial
				);

			// This folding uses the same tag pair as the others.
			var replacementsBarrekh = new TableUnicodeLookup(
				/* tag: */ StringFoldingTag.Create(1, 0),
				Data.Barrekh_ReplacementsBmpKeys,
				Data.Barrekh_ReplacementsBmpValues,
				Data.Barrekh_ReplacementsSmpKeys,
				Data.Barrekh_ReplacementsSmpValues
				);
			// Here the characters table has the letters plus one mark, giving 30 keys and 30
			// values.
			var charactersBarrekh = new TableUnicodeLookup(
				/* tag: */ StringFoldingTag.Create(0, 0),
				Data.Barrekh_CharactersBmpKeys,
				Data.Barrekh_CharactersBmpValues,
				Data.Barrekh_CharactersSmpKeys,
				Data.Barrekh_CharactersSmpValues
				);
			// Same option set as the consonants folding.
			s_foldingBarrekh = new StringFolding(
				/* options: */ StringFoldingOptions.PreDecompose|StringFoldingOptions.StripMarks|StringFoldingOptions.PostCompose,
				replacementsBarrekh,
				Data.Barrekh_ReplacementsExpansions,
				charactersBarrekh,
				Data.Barrekh_CharactersContractions,
				Data.Barrekh_CharactersSpecial
				);

			// This folding uses the same tag pair as the others.
			var replacementsMusic = new TableUnicodeLookup(
				/* tag: */ StringFoldingTag.Create(1, 0),
				Data.Music_ReplacementsBmpKeys,
				Data.Music_ReplacementsBmpValues,
				Data.Music_ReplacementsSmpKeys,
				Data.Music_ReplacementsSmpValues
				);
			// Here the characters table has the letters plus one mark, giving 30 keys and 30
			// values.
			var charactersMusic = new TableUnicodeLookup(
				/* tag: */ StringFoldingTag.Create(0, 0),
				Data.Music_CharactersBmpKeys,
				Data.Music_CharactersBmpValues,
				Data.Music_CharactersSmpKeys,
				Data.Music_CharactersSmpValues
				);
			// Same option set as the consonants folding.
			s_foldingMusic = new StringFolding(
				/* options: */ StringFoldingOptions.PreDecompose|StringFoldingOptions.StripMarks|StringFoldingOptions.PostCompose,
				replacementsMusic,
				Data.Music_ReplacementsExpansions,
				charactersMusic,
				Data.Music_CharactersContractions,
				Data.Music_CharactersSpecial
				);

			// This folding uses the same tag pair as the others.
			var replacementsAccents = new TableUnicodeLookup(
				/* tag: */ StringFoldingTag.Create(1, 0),
				Data.Accents_ReplacementsBmpKeys,
				Data.Accents_ReplacementsBmpValues,
				Data.Accents_ReplacementsSmpKeys,
				Data.Accents_ReplacementsSmpValues
				);
			// Here the characters table has the letters plus two marks, giving 31 keys and 31
			// values.
			var charactersAccents = new TableUnicodeLookup(
				/* tag: */ StringFoldingTag.Create(0, 0),
				Data.Accents_CharactersBmpKeys,
				Data.Accents_CharactersBmpValues,
				Data.Accents_CharactersSmpKeys,
				Data.Accents_CharactersSmpValues
				);
			// Same option set as the consonants folding.
			s_foldingAccents = new StringFolding(
				/* options: */ StringFoldingOptions.PreDecompose|StringFoldingOptions.StripMarks|StringFoldingOptions.PostCompose,
				replacementsAccents,
				Data.Accents_ReplacementsExpansions,
				charactersAccents,
				Data.Accents_CharactersContractions,
				Data.Accents_CharactersSpecial
				);

			// This folding uses the same tag pair as the others.
			var replacementsDialect = new TableUnicodeLookup(
				/* tag: */ StringFoldingTag.Create(1, 0),
				Data.Dialect_ReplacementsBmpKeys,
				Data.Dialect_ReplacementsBmpValues,
				Data.Dialect_ReplacementsSmpKeys,
				Data.Dialect_ReplacementsSmpValues
				);
			// Here the characters table adds two marks before the letters and two after them,
			// giving 33 keys and 33 values.
			var charactersDialect = new TableUnicodeLookup(
				/* tag: */ StringFoldingTag.Create(0, 0),
				Data.Dialect_CharactersBmpKeys,
				Data.Dialect_CharactersBmpValues,
				Data.Dialect_CharactersSmpKeys,
				Data.Dialect_CharactersSmpValues
				);
			// Same option set as the consonants folding.
			s_foldingDialect = new StringFolding(
				/* options: */ StringFoldingOptions.PreDecompose|StringFoldingOptions.StripMarks|StringFoldingOptions.PostCompose,
				replacementsDialect,
				Data.Dialect_ReplacementsExpansions,
				charactersDialect,
				Data.Dialect_CharactersContractions,
				Data.Dialect_CharactersSpecial
				);

			// This folding uses the same tag pair as the others.
			var replacementsAbbrev = new TableUnicodeLookup(
				/* tag: */ StringFoldingTag.Create(1, 0),
				Data.Abbrev_ReplacementsBmpKeys,
				Data.Abbrev_ReplacementsBmpValues,
				Data.Abbrev_ReplacementsSmpKeys,
				Data.Abbrev_ReplacementsSmpValues
				);
			// Here the characters table adds one mark before the letters, giving 30 keys and 30
			// values.
			var charactersAbbrev = new TableUnicodeLookup(
				/* tag: */ StringFoldingTag.Create(0, 0),
				Data.Abbrev_CharactersBmpKeys,
				Data.Abbrev_CharactersBmpValues,
				Data.Abbrev_CharactersSmpKeys,
				Data.Abbrev_CharactersSmpValues
				);
			// Same option set as the consonants folding.
			s_foldingAbbrev = new StringFolding(
				/* options: */ StringFoldingOptions.PreDecompose|StringFoldingOptions.StripMarks|StringFoldingOptions.PostCompose,
				replacementsAbbrev,
				Data.Abbrev_ReplacementsExpansions,
				charactersAbbrev,
				Data.Abbrev_CharactersContractions,
				Data.Abbrev_CharactersSpecial
				);

			// This folding uses the same tag pair as the others.
			var replacementsExact = new TableUnicodeLookup(
				/* tag: */ StringFoldingTag.Create(1, 0),
				Data.Exact_ReplacementsBmpKeys,
				Data.Exact_ReplacementsBmpValues,
				Data.Exact_ReplacementsSmpKeys,
				Data.Exact_ReplacementsSmpValues
				);
			// Here the characters table holds only the base letters, as the consonants table does.
			var charactersExact = new TableUnicodeLookup(
				/* tag: */ StringFoldingTag.Create(0, 0),
				Data.Exact_CharactersBmpKeys,
				Data.Exact_CharactersBmpValues,
				Data.Exact_CharactersSmpKeys,
				Data.Exact_CharactersSmpValues
				);
			// StripMarks is left out on purpose, so combining marks survive folding and take part
			// in the match. This is the only difference in options from the other foldings. Adding
			// StripMarks here would make "exact" behave like a mark-insensitive folding.
			s_foldingExact = new StringFolding(
				/* options: */ StringFoldingOptions.PreDecompose|StringFoldingOptions.PostCompose,
				replacementsExact,
				Data.Exact_ReplacementsExpansions,
				charactersExact,
				Data.Exact_CharactersContractions,
				Data.Exact_CharactersSpecial
				);
		}

		/// <summary>
		/// These fields are assigned only in the static constructor. Being readonly, they cannot be
		/// swapped after type initialization, so every caller of Register shares the same
		/// instances.
		/// </summary>
		private static readonly StringFolding s_foldingConsonants;
		private static readonly StringFolding s_foldingVowels;
		private static readonly StringFolding s_foldingSilent;
		private static readonly StringFolding s_foldingBegadkephat;
		private static readonly StringFolding s_foldingGrammar;
		private static readonly StringFolding s_foldingBarrekh;
		private static readonly StringFolding s_foldingMusic;
		private static readonly StringFolding s_foldingAccents;
		private static readonly StringFolding s_foldingDialect;
		private static readonly StringFolding s_foldingAbbrev;
		private static readonly StringFolding s_foldingExact;

		/// <summary>
		/// Holds the raw tables for each folding, grouped by folding name. Every array here is a
		/// static readonly field, so the array references cannot be reassigned, although the
		/// elements are still writable. For each folding, a BMP keys array pairs by index with its
		/// values array, and the SMP keys and values arrays pair the same way. An empty pair means
		/// that folding has no entries of that kind.
		/// </summary>
		internal static class Data
		{
			/// <summary>
			/// Single-character replacements, BMP (text below 0xFFFF) - keys
			/// </summary>
			public static readonly char[] Consonants_ReplacementsBmpKeys;

			/// <summary>
			/// Single-character replacements, BMP (text below 0xFFFF) - values
			/// </summary>
			public static readonly ushort[] Consonants_ReplacementsBmpValues = {
				0x075C, 0x075E, 0x0722, 0x0725, 0x072F, 0x0741, 0x0712, 0x0712, 0x0742, 0x0710, 0x0710, 0x0710, 0x0710, 0x0710, 0x0710, 0x0710, 0x0710, 0x0710, 0x0710, 0x0710, 0x0710, 0x0710, 0x0710, 0x0710,
				0x0710, 0x0710, 0x0710, 0x0710, 0x0710, 0x0710, 0x0710, 0x0710, 0x0710, 0x0710, 0x0710, 0x0710, 0x0710, 0x0710, 0x0710, 0x0710, 0x0710, 0x0710, 0x0710, 0x0710, 0x0710, 0x0710, 0x0710, 0x0710,
				0x0710, 0x0710, 0x0710, 0x0710, 0x0710, 0x0710, 0x0710, 0x0710, 0x0710, 0x0710, 0x0710, 0x0710, 0x0710, 0x0710,
			};

			/// <summary>
			/// Single-character replacements, SMP (text at or above 0xFFFF) - keys
			/// </summary>
			public static readonly int[] Consonants_ReplacementsSmpKeys = {};

			/// <summary>
			/// Single-character replacements, SMP (text at or above 0xFFFF) - values
			/// </summary>
			public static readonly ushort[] Consonants_ReplacementsSmpValues = {};

			/// <summary>
			/// Array of multi-character replacements across BMP and/or SMP.&#160; Format is sequence of NFC strings separated by nulls.&#160; If null not found, whole replacement should be converted from NFD to NFC for returning.
			/// </summary>
			public static readonly ushort[] Consonants_ReplacementsExpansions = new ushort[]{
			};

			/// <summary>
			/// Characters map, BMP (text below 0xFFFF) - keys
			/// </summary>
			public static readonly char[] Consonants_CharactersBmpKeys = {
				'ܐ', 'ܑ', 'ܒ', 'ܓ', 'ܔ', 'ܕ', 'ܖ', 'ܗ', 'ܘ', 'ܙ', 'ܚ', 'ܛ', 'ܜ', 'ܝ', 'ܞ', 'ܟ', 'ܠ', 'ܡ', 'ܢ', 'ܣ', 'ܤ', 'ܥ', 'ܦ', 'ܧ',
				'ܨ', 'ܩ', 'ܪ', 'ܫ', 'ܬ',
			};

			/// <summary>
			/// Characters map, BMP (text below 0xFFFF) - values
			/// </summary>
			public static readonly ushort[] Consonants_CharactersBmpValues = {
				0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001,
				0x0001, 0x0001, 0x0001, 0x0001, 0x0001,
			};

			/// <summary>
			/// Characters map, SMP (text at or above 0xFFFF) - keys
			/// </summary>
			public static readonly int[] Consonants_CharactersSmpKeys = {};

			/// <summary>
			/// Characters map, SMP (text at or above 0xFFFF) - values
			/// </summary>
			public static readonly ushort[] Consonants_CharactersSmpValues = {};

			/// <summary>
			/// Array of special out-of-map characters.&#160; Format is two 16-bit numbers.&#160; First is the target expansion character as int16.&#160; Second is the replacement character as int16.
			/// </summary>
			public static readonly ushort[] Consonants_CharactersSpecial = {
				0x0710, 0x0710,
			};

			/// <summary>
			/// Array of multi-character contractions.&#160; Format is sequence of strings separated by nulls, alternating between 2-character composition (as NFC) and 1-character output target.
			/// </summary>
			public static readonly ushort[] Consonants_CharactersContractions = new ushort[]{
			};

			/// <summary>
			/// Single-character replacements, BMP (text below 0xFFFF) - keys
			/// </summary>
			public static readonly char[] Vowels_ReplacementsBmpKeys = {};

			/// <summary>
			/// Single-character replacements, BMP (text below 0xFFFF) - values
			/// </summary>
			public static readonly ushort[] Vowels_ReplacementsBmpValues = {};

			/// <summary>
			/// Single-character replacements, SMP (text at or above 0xFFFF) - keys
			/// </summary>
			public static readonly int[] Vowels_ReplacementsSmpKeys = {};

			/// <summary>
			/// Single-character replacements, SMP (text at or above 0xFFFF) - values
			/// </summary>
			public static readonly ushort[] Vowels_ReplacementsSmpValues = {};

			/// <summary>
			/// Array of multi-character replacements across BMP and/or SMP.&#160; Format is sequence of NFC strings separated by nulls.&#160; If null not found, whole replacement should be converted from NFD to NFC for returning.
			/// </summary>
			public static readonly ushort[] Vowels_ReplacementsExpansions = new ushort[]{
			};

			/// <summary>
			/// Characters map, BMP (text below 0xFFFF) - keys
			/// </summary>
			public static readonly char[] Vowels_CharactersBmpKeys = {
				'ً', 'ٍ', 'َ', 'ِ', 'ܐ', 'ܑ', 'ܒ', 'ܓ', 'ܔ', 'ܕ', 'ܖ', 'ܗ', 'ܘ', 'ܙ', 'ܚ', 'ܛ', 'ܜ', 'ܝ', 'ܞ', 'ܟ', 'ܠ', 'ܡ', 'ܢ', 'ܣ',
				'ܤ', 'ܥ', 'ܦ', 'ܧ', 'ܨ', 'ܩ', 'ܪ', 'ܫ', 'ܬ', 'ܰ', 'ܱ', 'ܲ', 'ܳ', 'ܴ', 'ܵ', 'ܶ', 'ܷ', 'ܸ', 'ܹ', 'ܺ', 'ܻ', 'ܼ', 'ܽ', 'ܾ',
				'ܿ',
			};

			/// <summary>
			/// Characters map, BMP (text below 0xFFFF) - values
			/// </summary>
			public static readonly ushort[] Vowels_CharactersBmpValues = {
				0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001,
				0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001,
				0x0001,
			};

			/// <summary>
			/// Characters map, SMP (text at or above 0xFFFF) - keys
			/// </summary>
			public static readonly int[] Vowels_CharactersSmpKeys = {};

			/// <summary>
			/// Characters map, SMP (text at or above 0xFFFF) - values
			/// </summary>
			public static readonly ushort[] Vowels_CharactersSmpValues = {};

			/// <summary>
			/// Array of special out-of-map characters.&#160; Format is two 16-bit numbers.&#160; First is the target expansion character as int16.&#160; Second is the replacement character as int16.
			/// </summary>
			public static readonly ushort[] Vowels_CharactersSpecial = {
			};

			/// <summary>
			/// Array of multi-character contractions.&#160; Format is sequence of strings separated by nulls, alternating between 2-character composition (as NFC) and 1-character output target.
			/// </summary>
			public static readonly ushort[] Vowels_CharactersContractions = new ushort[]{
			};

			/// <summary>
			/// Single-character replacements, BMP (text below 0xFFFF) - keys
			/// </summary>
			public static readonly char[] Silent_ReplacementsBmpKeys = {};

			/// <summary>
			/// Single-character replacements, BMP (text below 0xFFFF) - values
			/// </summary>
			public static readonly ushort[] Silent_ReplacementsBmpValues = {};

			/// <summary>
			/// Single-character replacements, SMP (text at or above 0xFFFF) - keys
			/// </summary>
			public static readonly int[] Silent_ReplacementsSmpKeys = {};

			/// <summary>
			/// Single-character replacements, SMP (text at or above 0xFFFF) - values
			/// </summary>
			public static readonly ushort[] Silent_ReplacementsSmpValues = {};

			/// <summary>
			/// Array of multi-character replacements across BMP and/or SMP.&#160; Format is sequence of NFC strings separated by nulls.&#160; If null not found, whole replacement should be converted from NFD to NFC for returning.
			/// </summary>
			public static readonly ushort[] Silent_ReplacementsExpansions = new ushort[]{
			};

			/// <summary>
			/// Characters map, BMP (text below 0xFFFF) - keys
			/// </summary>
			public static readonly char[] Silent_CharactersBmpKeys = {
				'ܐ', 'ܑ', 'ܒ', 'ܓ', 'ܔ', 'ܕ', 'ܖ', 'ܗ', 'ܘ', 'ܙ', 'ܚ', 'ܛ', 'ܜ', 'ܝ', 'ܞ', 'ܟ', 'ܠ', 'ܡ', 'ܢ', 'ܣ', 'ܤ', 'ܥ', 'ܦ', 'ܧ',
				'ܨ', 'ܩ', 'ܪ', 'ܫ', 'ܬ', '݇', '݈',
			};

			/// <summary>
			/// Characters map, BMP (text below 0xFFFF) - values
			/// </summary>
			public static readonly ushort[] Silent_CharactersBmpValues = {
				0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001,
				0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001,
			};

			/// <summary>
			/// Characters map, SMP (text at or above 0xFFFF) - keys
			/// </summary>
			public static readonly int[] Silent_CharactersSmpKeys = {};

			/// <summary>
			/// Characters map, SMP (text at or above 0xFFFF) - values
			/// </summary>
			public static readonly ushort[] Silent_CharactersSmpValues = {};

			/// <summary>
			/// Array of special out-of-map characters.&#160; Format is two 16-bit numbers.&#160; First is the target expansion character as int16.&#160; Second is the replacement character as int16.
			/// </summary>
			public static readonly ushort[] Silent_CharactersSpecial = {
			};

			/// <summary>
			/// Array of multi-character contractions.&#160; Format is sequence of strings separated by nulls, alternating between 2-character composition (as NFC) and 1-character output target.
			/// </summary>
			public static readonly ushort[] Silent_CharactersContractions = new ushort[]{
			};

			/// <summary>
			/// Single-character replacements, BMP (text below 0xFFFF) - keys
			/// </summary>
			public static readonly char[] Begadkephat_ReplacementsBmpKeys = {};

			/// <summary>
			/// Single-character replacements, BMP (text below 0xFFFF) - values
			/// </summary>
			public static readonly ushort[] Begadkephat_ReplacementsBmpValues = {};

			/// <summary>
			/// Single-character replacements, SMP (text at or above 0xFFFF) - keys
			/// </summary>
			public static readonly int[] Begadkephat_ReplacementsSmpKeys = {};

			/// <summary>
			/// Single-character replacements, SMP (text at or above 0xFFFF) - values
			/// </summary>
			public static readonly ushort[] Begadkephat_ReplacementsSmpValues = {};

			/// <summary>
			/// Array of multi-character replacements across BMP and/or SMP.&#160; Format is sequence of NFC strings separated by nulls.&#160; If null not found, whole replacement should be converted from NFD to NFC for returning.
			/// </summary>
			public static readonly ushort[] Begadkephat_ReplacementsExpansions = new ushort[]{
			};

			/// <summary>
			/// Characters map, BMP (text below 0xFFFF) - keys
			/// </summary>
			public static readonly char[] Begadkephat_CharactersBmpKeys = {
				'̊', '̥', '̮', 'ܐ', 'ܑ', 'ܒ', 'ܓ', 'ܔ', 'ܕ', 'ܖ', 'ܗ', 'ܘ', 'ܙ', 'ܚ', 'ܛ', 'ܜ', 'ܝ', 'ܞ', 'ܟ', 'ܠ', 'ܡ', 'ܢ', 'ܣ',
				'ܤ', 'ܥ', 'ܦ', 'ܧ', 'ܨ', 'ܩ', 'ܪ', 'ܫ', 'ܬ', '݁', '݂',
			};

			/// <summary>
			/// Characters map, BMP (text below 0xFFFF) - values
			/// </summary>
			public static readonly ushort[] Begadkephat_CharactersBmpValues = {
				0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001,
				0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001,
			};

			/// <summary>
			/// Characters map, SMP (text at or above 0xFFFF) - keys
			/// </summary>
			public static readonly int[] Begadkephat_CharactersSmpKeys = {};

			/// <summary>
			/// Characters map, SMP (text at or above 0xFFFF) - values
			/// </summary>
			public static readonly ushort[] Begadkephat_CharactersSmpValues = {};

			/// <summary>
			/// Array of special out-of-map characters.&#160; Format is two 16-bit numbers.&#160; First is the target expansion character as int16.&#160; Second is the replacement character as int16.
			/// </summary>
			public static readonly ushort[] Begadkephat_CharactersSpecial = {
			};

			/// <summary>
			/// Array of multi-character contractions.&#160; Format is sequence of strings separated by nulls, alternating between 2-character composition (as NFC) and 1-character output target.
			/// </summary>
			public static readonly ushort[] Begadkephat_CharactersContractions = new ushort[]{
			};

			/// <summary>
			/// Single-character replacements, BMP (text below 0xFFFF) - keys
			/// </summary>
			public static readonly char[] Grammar_ReplacementsBmpKeys = {};

			/// <summary>
			/// Single-character replacements, BMP (text below 0xFFFF) - values
			/// </summary>
			public static readonly ushort[] Grammar_ReplacementsBmpValues = {};

			/// <summary>
			/// Single-character replacements, SMP (text at or above 0xFFFF) - keys
			/// </summary>
			public static readonly int[] Grammar_ReplacementsSmpKeys = {};

			/// <summary>
			/// Single-character replacements, SMP (text at or above 0xFFFF) - values
			/// </summary>
			public static readonly ushort[] Grammar_ReplacementsSmpValues = {};

			/// <summary>
			/// Array of multi-character replacements across BMP and/or SMP.&#160; Format is sequence of NFC strings separated by nulls.&#160; If null not found, whole replacement should be converted from NFD to NFC for returning.
			/// </summary>
			public static readonly ushort[] Grammar_ReplacementsExpansions = new ushort[]{
			};

			/// <summary>
			/// Characters map, BMP (text below 0xFFFF) - keys
			/// </summary>
			public static readonly char[] Grammar_CharactersBmpKeys = {
				'̄', '̇', '̈', '̠', '̣', '̤', '̭', 'ّ', 'ܐ', 'ܑ', 'ܒ', 'ܓ', 'ܔ', 'ܕ', 'ܖ', 'ܗ', 'ܘ', 'ܙ', 'ܚ', 'ܛ', 'ܜ', 'ܝ', 'ܞ', 'ܟ',
				'ܠ', 'ܡ', 'ܢ', 'ܣ', 'ܤ', 'ܥ', 'ܦ', 'ܧ', 'ܨ', 'ܩ', 'ܪ', 'ܫ', 'ܬ', '݀',
			};

			/// <summary>
			/// Characters map, BMP (text below 0xFFFF) - values
			/// </summary>
			public static readonly ushort[] Grammar_CharactersBmpValues = {
				0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001,
				0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001,
			};

			/// <summary>
			/// Characters map, SMP (text at or above 0xFFFF) - keys
			/// </summary>
			public static readonly int[] Grammar_CharactersSmpKeys = {};

			/// <summary>
			/// Characters map, SMP (text at or above 0xFFFF) - values
			/// </summary>
			public static readonly ushort[] Grammar_CharactersSmpValues = {};

			/// <summary>
			/// Array of special out-of-map characters.&#160; Format is two 16-bit numbers.&#160; First is the target expansion character as int16.&#160; Second is the replacement character as int16.
			/// </summary>
			public static readonly ushort[] Grammar_CharactersSpecial = {
			};

			/// <summary>
			/// Array of multi-character contractions.&#160; Format is sequence of strings separated by nulls, alternating between 2-character composition (as NFC) and 1-character output target.
			/// </summary>
			public static readonly ushort[] Grammar_CharactersContractions = new ushort[]{
			};

			/// <summary>
			/// Single-character replacements, BMP (text below 0xFFFF) - keys
			/// </summary>
			public static readonly char[] Barrekh_ReplacementsBmpKeys = {};

			/// <summary>
			/// Single-character replacements, BMP (text below 0xFFFF) - values
			/// </summary>
			public static readonly ushort[] Barrekh_ReplacementsBmpValues = {};

			/// <summary>
			/// Single-character replacements, SMP (text at or above 0xFFFF) - keys
			/// </summary>
			public static readonly int[] Barrekh_ReplacementsSmpKeys = {};

			/// <summary>
			/// Single-character replacements, SMP (text at or above 0xFFFF) - values
			/// </summary>
			public static readonly ushort[] Barrekh_ReplacementsSmpValues = {};

			/// <summary>
			/// Array of multi-character replacements across BMP and/or SMP.&#160; Format is sequence of NFC strings separated by nulls.&#160; If null not found, whole replacement should be converted from NFD to NFC for returning.
			/// </summary>
			public static readonly ushort[] Barrekh_ReplacementsExpansions = new ushort[]{
			};

			/// <summary>
			/// Characters map, BMP (text below 0xFFFF) - keys
			/// </summary>
			public static readonly char[] Barrekh_CharactersBmpKeys = {
				'ܐ', 'ܑ', 'ܒ', 'ܓ', 'ܔ', 'ܕ', 'ܖ', 'ܗ', 'ܘ', 'ܙ', 'ܚ', 'ܛ', 'ܜ', 'ܝ', 'ܞ', 'ܟ', 'ܠ', 'ܡ', 'ܢ', 'ܣ', 'ܤ', 'ܥ', 'ܦ', 'ܧ',
				'ܨ', 'ܩ', 'ܪ', 'ܫ', 'ܬ', '݊',
			};

			/// <summary>
			/// Characters map, BMP (text below 0xFFFF) - values
			/// </summary>
			public static readonly ushort[] Barrekh_CharactersBmpValues = {
				0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001,
				0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001,
			};

			/// <summary>
			/// Characters map, SMP (text at or above 0xFFFF) - keys
			/// </summary>
			public static readonly int[] Barrekh_CharactersSmpKeys = {};

			/// <summary>
			/// Characters map, SMP (text at or above 0xFFFF) - values
			/// </summary>
			public static readonly ushort[] Barrekh_CharactersSmpValues = {};

			/// <summary>
			/// Array of special out-of-map characters.&#160; Format is two 16-bit numbers.&#160; First is the target expansion character as int16.&#160; Second is the replacement character as int16.
			/// </summary>
			public static readonly ushort[] Barrekh_CharactersSpecial = {
			};

			/// <summary>
			/// Array of multi-character contractions.&#160; Format is sequence of strings separated by nulls, alternating between 2-character composition (as NFC) and 1-character output target.
			/// </summary>
			public static readonly ushort[] Barrekh_CharactersContractions = new ushort[]{
			};

			/// <summary>
			/// Single-character replacements, BMP (text below 0xFFFF) - keys
			/// </summary>
			public static readonly char[] Music_ReplacementsBmpKeys = {};

			/// <summary>
			/// Single-character replacements, BMP (text below 0xFFFF) - values
			/// </summary>
			public static readonly ushort[] Music_ReplacementsBmpValues = {};

			/// <summary>
			/// Single-character replacements, SMP (text at or above 0xFFFF) - keys
			/// </summary>
			public static readonly int[] Music_ReplacementsSmpKeys = {};

			/// <summary>
			/// Single-character replacements, SMP (text at or above 0xFFFF) - values
			/// </summary>
			public static readonly ushort[] Music_ReplacementsSmpValues = {};

			/// <summary>
			/// Array of multi-character replacements across BMP and/or SMP.&#160; Format is sequence of NFC strings separated by nulls.&#160; If null not found, whole replacement should be converted from NFD to NFC for returning.
			/// </summary>
			public static readonly ushort[] Music_ReplacementsExpansions = new ushort[]{
			};

			/// <summary>
			/// Characters map, BMP (text below 0xFFFF) - keys
			/// </summary>
			public static readonly char[] Music_CharactersBmpKeys = {
				'ܐ', 'ܑ', 'ܒ', 'ܓ', 'ܔ', 'ܕ', 'ܖ', 'ܗ', 'ܘ', 'ܙ', 'ܚ', 'ܛ', 'ܜ', 'ܝ', 'ܞ', 'ܟ', 'ܠ', 'ܡ', 'ܢ', 'ܣ', 'ܤ', 'ܥ', 'ܦ', 'ܧ',
				'ܨ', 'ܩ', 'ܪ', 'ܫ', 'ܬ', '݉',
			};

			/// <summary>
			/// Characters map, BMP (text below 0xFFFF) - values
			/// </summary>
			public static readonly ushort[] Music_CharactersBmpValues = {
				0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001,
				0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001,
			};

			/// <summary>
			/// Characters map, SMP (text at or above 0xFFFF) - keys
			/// </summary>
			public static readonly int[] Music_CharactersSmpKeys = {};

			/// <summary>
			/// Characters map, SMP (text at or above 0xFFFF) - values
			/// </summary>
			public static readonly ushort[] Music_CharactersSmpValues = {};

			/// <summary>
			/// Array of special out-of-map characters.&#160; Format is two 16-bit numbers.&#160; First is the target expansion character as int16.&#160; Second is the replacement character as int16.
			/// </summary>
			public static readonly ushort[] Music_CharactersSpecial = {
			};

			/// <summary>
			/// Array of multi-character contractions.&#160; Format is sequence of strings separated by nulls, alternating between 2-character composition (as NFC) and 1-character output target.
			/// </summary>
			public static readonly ushort[] Music_CharactersContractions = new ushort[]{
			};

			/// <summary>
			/// Single-character replacements, BMP (text below 0xFFFF) - keys
			/// </summary>
			public static readonly char[] Accents_ReplacementsBmpKeys = {};

			/// <summary>
			/// Single-character replacements, BMP (text below 0xFFFF) - values
			/// </summary>
			public static readonly ushort[] Accents_ReplacementsBmpValues = {};

			/// <summary>
			/// Single-character replacements, SMP (text at or above 0xFFFF) - keys
			/// </summary>
			public static readonly int[] Accents_ReplacementsSmpKeys = {};

			/// <summary>
			/// Single-character replacements, SMP (text at or above 0xFFFF) - values
			/// </summary>
			public static readonly ushort[] Accents_ReplacementsSmpValues = {};

			/// <summary>
			/// Array of multi-character replacements across BMP and/or SMP.&#160; Format is sequence of NFC strings separated by nulls.&#160; If null not found, whole replacement should be converted from NFD to NFC for returning.
			/// </summary>
			public static readonly ushort[] Accents_ReplacementsExpansions = new ushort[]{
			};

			/// <summary>
			/// Characters map, BMP (text below 0xFFFF) - keys
			/// </summary>
			public static readonly char[] Accents_CharactersBmpKeys = {
				'ܐ', 'ܑ', 'ܒ', 'ܓ', 'ܔ', 'ܕ', 'ܖ', 'ܗ', 'ܘ', 'ܙ', 'ܚ', 'ܛ', 'ܜ', 'ܝ', 'ܞ', 'ܟ', 'ܠ', 'ܡ', 'ܢ', 'ܣ', 'ܤ', 'ܥ', 'ܦ', 'ܧ',
				'ܨ', 'ܩ', 'ܪ', 'ܫ', 'ܬ', '݃', '݄',
			};

			/// <summary>
			/// Characters map, BMP (text below 0xFFFF) - values
			/// </summary>
			public static readonly ushort[] Accents_CharactersBmpValues = {
				0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001,
				0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001,
			};

			/// <summary>
			/// Characters map, SMP (text at or above 0xFFFF) - keys
			/// </summary>
			public static readonly int[] Accents_CharactersSmpKeys = {};

			/// <summary>
			/// Characters map, SMP (text at or above 0xFFFF) - values
			/// </summary>
			public static readonly ushort[] Accents_CharactersSmpValues = {};

			/// <summary>
			/// Array of special out-of-map characters.&#160; Format is two 16-bit numbers.&#160; First is the target expansion character as int16.&#160; Second is the replacement character as int16.
			/// </summary>
			public static readonly ushort[] Accents_CharactersSpecial = {
			};

			/// <summary>
			/// Array of multi-character contractions.&#160; Format is sequence of strings separated by nulls, alternating between 2-character composition (as NFC) and 1-character output target.
			/// </summary>
			public static readonly ushort[] Accents_CharactersContractions = new ushort[]{
			};

			/// <summary>
			/// Single-character replacements, BMP (text below 0xFFFF) - keys
			/// </summary>
			public static readonly char[] Dialect_ReplacementsBmpKeys = {};

			/// <summary>
			/// Single-character replacements, BMP (text below 0xFFFF) - values
			/// </summary>
			public static readonly ushort[] Dialect_ReplacementsBmpValues = {};

			/// <summary>
			/// Single-character replacements, SMP (text at or above 0xFFFF) - keys
			/// </summary>
			public static readonly int[] Dialect_ReplacementsSmpKeys = {};

			/// <summary>
			/// Single-character replacements, SMP (text at or above 0xFFFF) - values
			/// </summary>
			public static readonly ushort[] Dialect_ReplacementsSmpValues = {};

			/// <summary>
			/// Array of multi-character replacements across BMP and/or SMP.&#160; Format is sequence of NFC strings separated by nulls.&#160; If null not found, whole replacement should be converted from NFD to NFC for returning.
			/// </summary>
			public static readonly ushort[] Dialect_ReplacementsExpansions = new ushort[]{
			};

			/// <summary>
			/// Characters map, BMP (text below 0xFFFF) - keys
			/// </summary>
			public static readonly char[] Dialect_CharactersBmpKeys = {
				'̃', '̰', 'ܐ', 'ܑ', 'ܒ', 'ܓ', 'ܔ', 'ܕ', 'ܖ', 'ܗ', 'ܘ', 'ܙ', 'ܚ', 'ܛ', 'ܜ', 'ܝ', 'ܞ', 'ܟ', 'ܠ', 'ܡ', 'ܢ', 'ܣ', 'ܤ', 'ܥ',
				'ܦ', 'ܧ', 'ܨ', 'ܩ', 'ܪ', 'ܫ', 'ܬ', '݅', '݆',
			};

			/// <summary>
			/// Characters map, BMP (text below 0xFFFF) - values
			/// </summary>
			public static readonly ushort[] Dialect_CharactersBmpValues = {
				0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001,
				0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001,
			};

			/// <summary>
			/// Characters map, SMP (text at or above 0xFFFF) - keys
			/// </summary>
			public static readonly int[] Dialect_CharactersSmpKeys = {};

			/// <summary>
			/// Characters map, SMP (text at or above 0xFFFF) - values
			/// </summary>
			public static readonly ushort[] Dialect_CharactersSmpValues = {};

			/// <summary>
			/// Array of special out-of-map characters.&#160; Format is two 16-bit numbers.&#160; First is the target expansion character as int16.&#160; Second is the replacement character as int16.
			/// </summary>
			public static readonly ushort[] Dialect_CharactersSpecial = {
			};

			/// <summary>
			/// Array of multi-character contractions.&#160; Format is sequence of strings separated by nulls, alternating between 2-character composition (as NFC) and 1-character output target.
			/// </summary>
			public static readonly ushort[] Dialect_CharactersContractions = new ushort[]{
			};

			/// <summary>
			/// Single-character replacements, BMP (text below 0xFFFF) - keys
			/// </summary>
			public static readonly char[] Abbrev_ReplacementsBmpKeys = {};

			/// <summary>
			/// Single-character replacements, BMP (text below 0xFFFF) - values
			/// </summary>
			public static readonly ushort[] Abbrev_ReplacementsBmpValues = {};

			/// <summary>
			/// Single-character replacements, SMP (text at or above 0xFFFF) - keys
			/// </summary>
			public static readonly int[] Abbrev_ReplacementsSmpKeys = {};

			/// <summary>
			/// Single-character replacements, SMP (text at or above 0xFFFF) - values
			/// </summary>
			public static readonly ushort[] Abbrev_ReplacementsSmpValues = {};

			/// <summary>
			/// Array of multi-character replacements across BMP and/or SMP.&#160; Format is sequence of NFC strings separated by nulls.&#160; If null not found, whole replacement should be converted from NFD to NFC for returning.
			/// </summary>
			public static readonly ushort[] Abbrev_ReplacementsExpansions = new ushort[]{
			};

			/// <summary>
			/// Characters map, BMP (text below 0xFFFF) - keys
			/// </summary>
			public static readonly char[] Abbrev_CharactersBmpKeys = {
				'܏', 'ܐ', 'ܑ', 'ܒ', 'ܓ', 'ܔ', 'ܕ', 'ܖ', 'ܗ', 'ܘ', 'ܙ', 'ܚ', 'ܛ', 'ܜ', 'ܝ', 'ܞ', 'ܟ', 'ܠ', 'ܡ', 'ܢ', 'ܣ', 'ܤ', 'ܥ', 'ܦ',
				'ܧ', 'ܨ', 'ܩ', 'ܪ', 'ܫ', 'ܬ',
			};

			/// <summary>
			/// Characters map, BMP (text below 0xFFFF) - values
			/// </summary>
			public static readonly ushort[] Abbrev_CharactersBmpValues = {
				0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001,
				0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001,
			};

			/// <summary>
			/// Characters map, SMP (text at or above 0xFFFF) - keys
			/// </summary>
			public static readonly int[] Abbrev_CharactersSmpKeys = {};

			/// <summary>
			/// Characters map, SMP (text at or above 0xFFFF) - values
			/// </summary>
			public static readonly ushort[] Abbrev_CharactersSmpValues = {};

			/// <summary>
			/// Array of special out-of-map characters.&#160; Format is two 16-bit numbers.&#160; First is the target expansion character as int16.&#160; Second is the replacement character as int16.
			/// </summary>
			public static readonly ushort[] Abbrev_CharactersSpecial = {
			};

			/// <summary>
			/// Array of multi-character contractions.&#160; Format is sequence of strings separated by nulls, alternating between 2-character composition (as NFC) and 1-character output target.
			/// </summary>
			public static readonly ushort[] Abbrev_CharactersContractions = new ushort[]{
			};

			/// <summary>
			/// Single-character replacements, BMP (text below 0xFFFF) - keys
			/// </summary>
			public static readonly char[] Exact_ReplacementsBmpKeys = {};

			/// <summary>
			/// Single-character replacements, BMP (text below 0xFFFF) - values
			/// </summary>
			public static readonly ushort[] Exact_ReplacementsBmpValues = {};

			/// <summary>
			/// Single-character replacements, SMP (text at or above 0xFFFF) - keys
			/// </summary>
			public static readonly int[] Exact_ReplacementsSmpKeys = {};

			/// <summary>
			/// Single-character replacements, SMP (text at or above 0xFFFF) - values
			/// </summary>
			public static readonly ushort[] Exact_ReplacementsSmpValues = {};

			/// <summary>
			/// Array of multi-character replacements across BMP and/or SMP.&#160; Format is sequence of NFC strings separated by nulls.&#160; If null not found, whole replacement should be converted from NFD to NFC for returning.
			/// </summary>
			public static readonly ushort[] Exact_ReplacementsExpansions = new ushort[]{
			};

			/// <summary>
			/// Characters map, BMP (text below 0xFFFF) - keys
			/// </summary>
			public static readonly char[] Exact_CharactersBmpKeys = {
				'ܐ', 'ܑ', 'ܒ', 'ܓ', 'ܔ', 'ܕ', 'ܖ', 'ܗ', 'ܘ', 'ܙ', 'ܚ', 'ܛ', 'ܜ', 'ܝ', 'ܞ', 'ܟ', 'ܠ', 'ܡ', 'ܢ', 'ܣ', 'ܤ', 'ܥ', 'ܦ', 'ܧ',
				'ܨ', 'ܩ', 'ܪ', 'ܫ', 'ܬ',
			};

			/// <summary>
			/// Characters map, BMP (text below 0xFFFF) - values
			/// </summary>
			public static readonly ushort[] Exact_CharactersBmpValues = {
				0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001, 0x0001,
				0x0001, 0x0001, 0x0001, 0x0001, 0x0001,
			};

			/// <summary>
			/// Characters map, SMP (text at or above 0xFFFF) - keys
			/// </summary>
			public static readonly int[] Exact_CharactersSmpKeys = {};

			/// <summary>
			/// Characters map, SMP (text at or above 0xFFFF) - values
			/// </summary>
			public static readonly ushort[] Exact_CharactersSmpValues = {};

			/// <summary>
			/// Array of special out-of-map characters.&#160; Format is two 16-bit numbers.&#160; First is the target expansion character as int16.&#160; Second is the replacement character as int16.
			/// </summary>
			public static readonly ushort[] Exact_CharactersSpecial = {
			};

			/// <summary>
			/// Array of multi-character contractions.&#160; Format is sequence of strings separated by nulls, alternating between 2-character composition (as NFC) and 1-character output target.
			/// </summary>
			public static readonly ushort[] Exact_CharactersContractions = new ushort[]{
			};
		}
	}
}
