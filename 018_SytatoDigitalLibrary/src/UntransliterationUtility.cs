/*
 * Turns a romanized word back into candidate spellings in its original script, such as Greek or
 * Hebrew. Input such as "h:shalom" is split at its first colon into a language code and text. The
 * text is lowercased (except for x-tl) and checked against whole-word overrides for its script.
 * Failing that, UntransliterationResults expands it by trying every table key that prefixes the
 * remaining text and branching on each alternative. Hebrew results then get their final letter
 * forms fixed and duplicates are removed; generated results are kept in a small shared queue
 * guarded by a lock, and an IWorkState lets long expansions be canceled.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary
{
	public static class UntransliterationUtility
	{
		/// <summary>
		/// True only when the prefix before the first colon is one of the four short codes in
		/// s_dictCodeToLanguageName. Full language names, which GetLanguageAndText would accept
		/// through LanguageName.TryCreate, still return false here.
		/// </summary>
		public static bool CanUntransliterate(string input)
		{
			var match = s_reUntransliterate.Match(input);
			return match.Success && s_dictCodeToLanguageName.ContainsKey(match.Groups["language"].Value);
		}

		/// <summary>
		/// The language group is lazy, so the split happens at the first colon: "a:b:c" gives
		/// language "a" and text "b:c". Input without a colon yields (Neutral, null).
		/// </summary>
		public static (LanguageName Language, string Text) GetLanguageAndText(string input)
		{
			var languageName = LanguageName.Neutral;
			string text = null;
			var match = s_reUntransliterate.Match(input);
			if (match.Success)
			{
				var language = match.Groups["language"].Value;
				// A short code is tried first, then the prefix is parsed as a language name. Text
				// stays null when neither succeeds, which lets callers tell a failed prefix from
				// an empty word such as "h:".
				if (s_dictCodeToLanguageName.TryGetValue(language, out languageName) || LanguageName.TryCreate(language, out languageName))
					text = match.Groups["text"].Value;
			}
			return (languageName, text);
		}

		/// <summary>
		/// The language is reported even when no text was parsed, so input lacking a colon gives
		/// Neutral and an empty list.
		/// </summary>
		public static ReadOnlyCollection<string> Untransliterate(IWorkState state, string strInput, out LanguageName language)
		{
			var tuple = GetLanguageAndText(strInput);
			language = tuple.Language;

			if (tuple.Text is string text)
				return Untransliterate(state, language, text);

			return new string[0].AsReadOnly();
		}

		public static ReadOnlyCollection<string> Untransliterate(IWorkState state, LanguageName language, string text)
		{
			// Only x-tl keeps its case and lets unmatched characters through unchanged; every
			// other language is lowercased to match the lowercase table and override keys.
			var allowPassThrough = language.Language == "x-tl";
			if (!allowPassThrough)
				text = text.ToLowerInvariant();
			var script = TextScriptUtility.GetLanguageScript(language);

			IEnumerable<string> untransliterations;
			// Latin-script la bypasses the override and generation tables and uses the lowercased
			// text directly.
			if (language.Language == "la" && script == TextScript.Latin)
			{
				untransliterations = text.Enumerate();
			}
			else
			{
				// Whole-word overrides win over generation: Hebrew "zion" returns only ציון
				// without any table expansion. Matching is exact, so "zions" falls through to
				// Generate.
				var overridden = GetOverriddenUntransliterations(text, script);
				if (overridden.Count == 0)
					overridden = UntransliterationResults.Generate(text, script, allowPassThrough, state);
				untransliterations = overridden;
				// Final-form fixing also applies to override results, so a stored medial nun as in
				// צפונ comes out as צפון.
				if (script == TextScript.Hebrew)
					untransliterations = overridden.Select(HebrewFixFinalForms);
			}
			// Distinct is needed because different segmentations, or repeated Hebrew input
			// variants, can yield the same spelling; it keeps first occurrences, so order follows
			// the search.
			return AsyncEnumerableUtility.EmptyIfCanceled(untransliterations.Distinct(), state);
		}

		/// <summary>
		/// Only the four short codes resolve; null or any other string yields null rather than an
		/// exception.
		/// </summary>
		public static LanguageName? GetLanguageNameForLanguageCode(string code)
		{
			if (code == null)
				return null;
			LanguageName languageName;
			return s_dictCodeToLanguageName.TryGetValue(code, out languageName) ? (LanguageName?) languageName : null;
		}

		/// <summary>
		/// Each letter after the first is turned to medial form, then back to final form when the
		/// next non-mark character is missing or is not a letter. The first character is copied
		/// unchanged, so a one-letter word keeps its form. Example: "כנ" becomes "כן", and in "מלכ
		/// צדק" the כ before the space becomes ך.
		/// </summary>
		private static string HebrewFixFinalForms(string input)
		{
			var output = new char[input.Length];
			for (int i = 0; i < input.Length; i++)
			{
				char c = input[i];
				if (i == 0)
				{
					output[i] = c;
					continue;
				}
				c = HebrewFinalToMedial(c);
				// '0' signals that nothing follows. If only combining marks follow, the loop
				// leaves cNext on the last mark, which is not a letter, so the letter still
				// becomes final.
				char cNext = '0';

				// find next letter
				for (int j = i + 1; j < input.Length; j++)
				{
					cNext = input[j];
					if (CharUnicodeInfo.GetUnicodeCategory(cNext) != UnicodeCategory.NonSpacingMark)
					{
						cNext = input[j];
						break;
					}
				}

				if (cNext == '0' || !char.IsLetter(cNext))
					c = HebrewMedialToFinal(c);
				output[i] = c;
			}
			return new string(output);
		}

		private static char HebrewFinalToMedial(char value)
		{
			switch (value)
			{
			case 'ך': return 'כ';
			case 'ן': return 'נ';
			case 'ם': return 'מ';
			case 'ף': return 'פ';
			case 'ץ': return 'צ';
			default: return value;
			}
		}

		private static char HebrewMedialToFinal(char value)
		{
			switch (value)
			{
			case 'כ': return 'ך';
			case 'נ': return 'ן';
			case 'מ': return 'ם';
			case 'פ': return 'ף';
			case 'צ': return 'ץ';
			default: return value;
			}
		}

		/// <summary>
		/// Returns an empty list, not null, for a script without overrides, so the caller's Count
		/// check picks generation.
		/// </summary>
		private static ReadOnlyCollection<string> GetOverriddenUntransliterations(string text, TextScript script)
		{
			if (!s_dictOverrideLanguageData.TryGetValue(script, out var untransliterationOverrides))
				return ListUtility.CreateReadOnlyCollection<string>();
			return GetOverriddenUntransliterations(text, untransliterationOverrides);
		}

		/// <summary>
		/// Uses ordinal equality against each key; the first match wins and its alternatives are
		/// returned as stored.
		/// </summary>
		private static ReadOnlyCollection<string> GetOverriddenUntransliterations(string text, ReadOnlyCollection<Untransliteration> untransliterationOverrides)
		{
			foreach (var untransliterationOverride in untransliterationOverrides)
				if (text == untransliterationOverride.Transliteration)
					return untransliterationOverride.Untransliterations;
			return ListUtility.CreateReadOnlyCollection<string>();
		}

		static UntransliterationUtility()
		{
			// The text group takes everything after the first colon, including further colons or
			// nothing at all.
			s_reUntransliterate = new Regex(@"^(?'language'.*?):(?'text'.*)$");
			// These one-letter prefixes are the only codes CanUntransliterate accepts.
			s_dictCodeToLanguageName = new Dictionary<string, LanguageName>
			{
				{ "g", new LanguageName("el") },
				{ "a", new LanguageName("arc") },
				{ "h", new LanguageName("he") },
				{ "t", new LanguageName("x-tl") },
			}.AsReadOnly();
			// Whole-word overrides by script; the Untransliteration constructor normalizes their
			// keys to FormD.
			var dict = new Dictionary<TextScript, ReadOnlyCollection<Untransliteration>>();
			dict.Add(TextScript.Hebrew, new[]
			{
				new Untransliteration("elohim", "אלהים"),
				new Untransliteration("zion", "ציון"),
				new Untransliteration("zaphon", "צפונ"),
				new Untransliteration("melchizedek", "מלכי צדק", "מלכיצדק"),
				new Untransliteration("nebuchadnezzar", "נבוכדנאצר"),
				new Untransliteration("hezekiah", "חזקיה"),
				new Untransliteration("ha", "ה"),
				new Untransliteration("he", "ה"),
				new Untransliteration("zedek", "צדק"),
				new Untransliteration("isaiah", "ישׁעיה"),
				new Untransliteration("laylah", "לילה", "ליל"),
				new Untransliteration("layla", "לילה", "ליל"),
			}.AsReadOnly());
			dict.Add(TextScript.Greek, new[]
			{
				new Untransliteration("jesus", "Ἰησοῦς"),
			}.AsReadOnly());
			s_dictOverrideLanguageData = dict.AsReadOnly();
			dict = new Dictionary<TextScript, ReadOnlyCollection<Untransliteration>>();
			// Greek prefix table. Keys sharing a prefix are all tried, so "ng" yields both νγ
			// (from "n" then "g") and γγ. Punctuation keys such as "/" add combining accents.
			dict.Add(TextScript.Greek, new[]
			{
				new Untransliteration("a", "α"),
				new Untransliteration("av", "αυ"),
				new Untransliteration("af", "αυ"),
				new Untransliteration("b", "β", "μπ"),
				new Untransliteration("c", "χ"),
				new Untransliteration("ch", "χ"),
				new Untransliteration("d", "δ"),
				new Untransliteration("e", "ε", "η", "ι"),
				new Untransliteration("ev", "ευ"),
				new Untransliteration("ef", "ευ"),
				new Untransliteration("f", "φ"),
				new Untransliteration("g", "γ"),
				new Untransliteration("h", "\u0314", "η"),
				new Untransliteration("i", "ε", "η", "ι"),
				new Untransliteration("iv", "ηυ"),
				new Untransliteration("if", "ηυ"),
				new Untransliteration("j", "ͅ", "ͺ", "ι"),
				new Untransliteration("k", "κ"),
				new Untransliteration("l", "λ"),
				new Untransliteration("m", "μ"),
				new Untransliteration("n", "ν"),
				new Untransliteration("ng", "γγ"),
				new Untransliteration("nx", "γξ"),
				new Untransliteration("nch", "γχ"),
				new Untransliteration("o", "ο", "ω"),
				new Untransliteration("ou", "ου"),
				new Untransliteration("p", "π"),
				new Untransliteration("ph", "φ"),
				new Untransliteration("ps", "ψ"),
				new Untransliteration("q", "θ"),
				new Untransliteration("r", "ρ"),
				new Untransliteration("rh", "ρ"),
				new Untransliteration("s", "σ", "ς"),
				new Untransliteration("t", "τ"),
				new Untransliteration("th", "θ"),
				new Untransliteration("u", "υ", "ου"),
				new Untransliteration("v", "β", "ς"),
				new Untransliteration("w", "ω"),
				new Untransliteration("x", "ξ", "χ"),
				new Untransliteration("y", "υ", "ψ"),
				new Untransliteration("z", "ζ"),
				new Untransliteration("\\", "\u0300"),
				new Untransliteration("/", "\u0301"),
				new Untransliteration("=", "\u0303", "\u0311", "\u0342"),
				new Untransliteration("~", "\u0303", "\u0311", "\u0342"),
				new Untransliteration("]", "\u0313"),
				new Untransliteration("[", "\u0314"),
			}.AsReadOnly());
			// Hebrew prefix table. An empty alternative lets a vowel produce no letter, and
			// doubled keys such as "bb" consume a doubled consonant as one letter. Example: "sh"
			// gives ס, שׁ or שׂ followed by ה or ח, plus שׁ from the "sh" key, for seven
			// candidates.
			dict.Add(TextScript.Hebrew, new[]
			{
				new Untransliteration("a", "א", "ע", ""),
				new Untransliteration("b", "ב"),
				new Untransliteration("bb", "ב"),
				new Untransliteration("bh", "ב"),
				new Untransliteration("ch", "ח"),
				new Untransliteration("d", "ד"),
				new Untransliteration("dd", "ד"),
				new Untransliteration("dh", "ד"),
				new Untransliteration("e", "א", "י", "ע", ""),
				new Untransliteration("ê", "י", ""),
				new Untransliteration("f", "ט", "פ"),
				new Untransliteration("ff", "ט", "פ"),
				new Untransliteration("g", "ג"),
				new Untransliteration("gg", "ג"),
				new Untransliteration("gh", "ג"),
				new Untransliteration("ḥ", "ח"),
				new Untransliteration("h", "ה", "ח"),
				new Untransliteration("hh", "ה", "ח"),
				new Untransliteration("i", "י", "א", "ע", "אי", "עי", ""),
				new Untransliteration("î", "י"),
				new Untransliteration("j", "י"),
				new Untransliteration("jj", "י"),
				new Untransliteration("k", "כ"),
				new Untransliteration("kk", "כ"),
				new Untransliteration("kh", "כ", "ח"),
				new Untransliteration("l", "ל"),
				new Untransliteration("ll", "ל"),
				new Untransliteration("m", "מ"),
				new Untransliteration("mm", "מ"),
				new Untransliteration("n", "נ"),
				new Untransliteration("nn", "נ"),
				new Untransliteration("o", "ו", "א", "ע", ""),
				new Untransliteration("p", "פ"),
				new Untransliteration("pp", "פ"),
				new Untransliteration("ph", "פ"),
				new Untransliteration("q", "ק"),
				new Untransliteration("qq", "ק"),
				new Untransliteration("r", "ר"),
				new Untransliteration("rr", "ר"),
				new Untransliteration("s", "ס", "שׁ", "שׂ"),
				new Untransliteration("ss", "ס", "שׁ", "שׂ"),
				new Untransliteration("ṣ", "צ"),
				new Untransliteration("š", "שׁ"),
				new Untransliteration("sh", "שׁ"),
				new Untransliteration("ssh", "שׁ"),
				new Untransliteration("t", "ט", "ת"),
				new Untransliteration("tt", "ט", "ת"),
				new Untransliteration("ṭ", "ט"),
				new Untransliteration("th", "ת"),
				new Untransliteration("ts", "צ"),
				new Untransliteration("tz", "צ"),
				new Untransliteration("u", "ו", "א", "ע", "או", "עו", ""),
				new Untransliteration("v", "ב", "ו"),
				new Untransliteration("vv", "ב", "ו"),
				new Untransliteration("w", "ו"),
				new Untransliteration("ww", "ו"),
				new Untransliteration("y", "י"),
				new Untransliteration("yy", "י"),
				new Untransliteration("z", "ז"),
				new Untransliteration("zz", "ז"),
				new Untransliteration("'", "א", "ע"),
				new Untransliteration("\"", "ע"),
				new Untransliteration("$", "שׁ"),
				new Untransliteration("&", "שׂ"),
				new Untransliteration("#", "ש"),
				new Untransliteration(")", "א"),
				new Untransliteration("(", "ע"),
				new Untransliteration("˒", "א"),
				new Untransliteration("˓", "ע"),
				new Untransliteration("ʾ", "א"),
				new Untransliteration("ʿ", "ע"),
				new Untransliteration("+", "ט"),
				new Untransliteration(",", "ְ"),
				new Untransliteration("<", "ְ"),
				new Untransliteration(".", "ּ"),
				new Untransliteration(">", "ּ"),
				new Untransliteration("-", "־", " ", ""),
				new Untransliteration("]", "ׁ"),
				new Untransliteration("[", "ׂ"),
				new Untransliteration("`", "ע"),
				new Untransliteration(" ", " "),
			}.AsReadOnly());
			// Only apostrophe-like marks map to ʾ or ʿ; other Latin letters have no key, so
			// without pass-through they end their branch.
			dict.Add(TextScript.Latin, new[]
			{
				new Untransliteration("'", "ʾ", "ʿ"),
				new Untransliteration("\"", "ʿ"),
				new Untransliteration("`", "ʿ"),
			}.AsReadOnly());
			s_dictUntransliterationLanguageData = dict.AsReadOnly();
		}

		/// <summary>
		/// Expands one input through a prefix table. Instances are private and used once by
		/// Generate, while the static queue shares finished results across calls.
		/// </summary>
		private sealed class UntransliterationResults
		{
			public static ReadOnlyCollection<string> Generate(string text, TextScript script, bool allowPassThrough, IWorkState state)
			{
				if (!s_dictUntransliterationLanguageData.TryGetValue(script, out var untransliterations))
					return ListUtility.CreateReadOnlyCollection<string>();
				// Decomposing matches the FormD keys, so precomposed ḥ or ê becomes a base letter
				// plus a combining mark, which the decomposed keys still match.
				var decomposedText = text.Normalize(NormalizationForm.FormD);

				lock (s_lock)
				{
					// Linear search over at most 20 entries. The pass-through flag is part of the
					// key because it changes which branches complete.
					var cachedData = s_resultCache.FirstOrDefault(x => x.Input == decomposedText && x.Script == script && x.AllowPassThrough == allowPassThrough);
					if (cachedData != null)
						return cachedData.Outputs;
				}

				// Generation runs outside the lock so other threads can read the cache meanwhile;
				// two threads may then compute the same input.
				var results = new UntransliterationResults(decomposedText, script, untransliterations, allowPassThrough);
				results.DoGenerate(state);

				// A canceled run holds partial outputs, so it is not cached.
				if (!state.Canceled)
				{
					lock (s_lock)
					{
						s_resultCache.Enqueue(new UntransliterationResultsData(decomposedText, script, allowPassThrough, results.m_outputs));

						// Eviction is first-in, first-out: a cache hit does not move its entry, so
						// the oldest stored input goes first even if used often.
						while (s_resultCache.Count > 20)
							s_resultCache.Dequeue();
					}
				}

				return results.m_outputs.EmptyIfCanceled(state);
			}

			/// <summary>
			/// Hebrew starts from several spelling variants; other scripts start from one partial
			/// with nothing processed.
			/// </summary>
			private UntransliterationResults(string text, TextScript script, ReadOnlyCollection<Untransliteration> untransliterations, bool allowPassThrough)
			{
				m_untransliterations = untransliterations;
				m_allowPassThrough = allowPassThrough;
				m_inputs = GetInputs(text, script);
				m_newInputs = new List<PartialUntransliteration>();
				m_outputs = new List<string>();
			}

			/// <summary>
			/// Breadth-first expansion: each round replaces every partial with one new partial per
			/// matching key and alternative. Partials that no key matches are dropped, so
			/// unmappable text gives no output unless pass-through is on. The loop ends when no
			/// partials remain or work is canceled, and the number of partials can multiply each
			/// round.
			/// </summary>
			private void DoGenerate(IWorkState state)
			{
				while (m_inputs.Count != 0 && !state.Canceled)
				{
					m_newInputs = new List<PartialUntransliteration>();
					foreach (var input in m_inputs.UntilCanceled(state))
					{
						foreach (var untransliteration in m_untransliterations)
						{
							var processed = input.Processed;
							var remaining = input.Remaining;
							// Every matching key is taken, not just the longest, so all
							// segmentations are explored.
							if (remaining.StartsWith(untransliteration.Transliteration, StringComparison.Ordinal))
							{
								var newUntransliterations = untransliteration.Untransliterations.Select(str => processed + str);
								var newRemaining = remaining.Remove(0, untransliteration.Transliteration.Length);
								AddToOutputsOrNewInputs(newUntransliterations, newRemaining);
							}
						}

						// Pass-through adds one more branch that copies the leading text
						// unchanged, for the length GetCharacterLength reports at index 0, so
						// characters outside the table still complete.
						if (m_allowPassThrough)
						{
							var processed = input.Processed;
							var remaining = input.Remaining;
							int length = remaining.GetCharacterLength(0);
							var untransliteration = processed + remaining.Substring(0, length);
							var newRemaining = remaining.Remove(0, length);
							AddToOutputsOrNewInputs(new[] { untransliteration }, newRemaining);
						}
					}
					// m_newInputs is replaced by a new list at the top of the next round rather
					// than cleared, so m_inputs keeps this round's list intact.
					m_inputs = m_newInputs;
				}
			}

			/// <summary>
			/// A branch with nothing left is finished and its strings become outputs; otherwise
			/// each string becomes a partial sharing the same remaining text.
			/// </summary>
			private void AddToOutputsOrNewInputs(IEnumerable<string> untransliterations, string remaining)
			{
				if (remaining.Length == 0)
				{
					m_outputs.AddRange(untransliterations);
				}
				else
				{
					m_newInputs.AddRange(untransliterations.Select(untransliteration => new PartialUntransliteration(untransliteration, remaining)));
				}
			}

			private static List<PartialUntransliteration> GetInputs(string text, TextScript script)
			{
				return script == TextScript.Hebrew ? GetHebrewInputs(text) : new List<PartialUntransliteration> { new PartialUntransliteration("", text) };
			}

			/// <summary>
			/// Builds alternative readings of one Hebrew word. The order matters because the last
			/// step removes index 0. Example: "shema" adds "shema" and "shemah"; the final step
			/// then removes "shema" and adds "shema'" and "shemah", leaving "shemah", "shema'",
			/// "shemah", whose repeated results Distinct removes later.
			/// </summary>
			private static List<PartialUntransliteration> GetHebrewInputs(string text)
			{
				var textPartialUntransliterations = new List<PartialUntransliteration>();
				// The yi variant comes from the text before the apostrophe prefix and the vowel
				// fixes; when present it sits at index 0, which the final a/e step removes.
				if (Regex.IsMatch(text, "^i"))
					textPartialUntransliterations.Add(new PartialUntransliteration("", Regex.Replace(text, "^i", "yi")));

				// if a word starts with a vowel, make it hebrew.
				if (Regex.IsMatch(text, "^[aeiou]"))
					text = "'" + text;

				// handle common mistakes.
				text = text.Replace("ai", "ay");
				// An apostrophe between adjacent vowels makes the table emit א or ע there, so "aa"
				// is read as "a'a".
				text = text.Replace("aa", "a'a");
				text = text.Replace("ee", "e'e");
				text = text.Replace("ae", "a'e");
				text = text.Replace("ea", "e'a");
				textPartialUntransliterations.Add(new PartialUntransliteration("", text));

				// a or e at the end of the word may be rendered with a trailing "h".
				if (Regex.IsMatch(text, "[ae]$"))
					textPartialUntransliterations.Add(new PartialUntransliteration("", text + "h"));

				// i at the end of the word is rendered as a "iy".
				if (Regex.IsMatch(text, "[ei]$"))
					textPartialUntransliterations.Add(new PartialUntransliteration("", text + "y"));

				// o at the end of the word is rendered as a waw.
				if (Regex.IsMatch(text, "[ou]$"))
					textPartialUntransliterations.Add(new PartialUntransliteration("", text + "w"));

				// handle "ch" mistake
				if (Regex.IsMatch(text, "ch$"))
					textPartialUntransliterations.Add(new PartialUntransliteration("", Regex.Replace(text, "ch$", "k")));

				// handle edge cases
				if (Regex.IsMatch(text, "[ae]$"))
				{
					// Index 0 is the unsuffixed text, or the yi variant when the word started with
					// i. The h variant is added a second time here.
					textPartialUntransliterations.RemoveAt(0);
					textPartialUntransliterations.Add(new PartialUntransliteration("", text + "'"));
					textPartialUntransliterations.Add(new PartialUntransliteration("", text + "h"));
				}

				return textPartialUntransliterations;
			}

			/// <summary>
			/// Guards s_resultCache, which all threads and instances share.
			/// </summary>
			private static readonly object s_lock = new object();
			/// <summary>
			/// Recent results, newest at the tail, trimmed to 20 entries after each insert.
			/// </summary>
			private static readonly Queue<UntransliterationResultsData> s_resultCache = new Queue<UntransliterationResultsData>();

			/// <summary>
			/// One branch of the search: Processed holds the output built so far and Remaining the
			/// transliteration still to consume.
			/// </summary>
			private sealed class PartialUntransliteration
			{
				public PartialUntransliteration(string processed, string remaining)
				{
					m_processed = processed;
					m_remaining = remaining;
				}

				public string Processed{ get { return m_processed; } }
				public string Remaining{ get { return m_remaining; } }

				readonly string m_processed;
				readonly string m_remaining;
			}

			/// <summary>
			/// Cache entry keyed by decomposed input, script and pass-through flag.
			/// </summary>
			private sealed class UntransliterationResultsData
			{
				public UntransliterationResultsData(string input, TextScript script, bool allowPassThrough, IEnumerable<string> outputs)
				{
					Input = input;
					Script = script;
					AllowPassThrough = allowPassThrough;
					// ToList copies the outputs into a list owned by this entry.
					Outputs = outputs.ToList().AsReadOnly();
				}
				public string Input { get; }
				public TextScript Script { get; }
				public bool AllowPassThrough { get; }
				public ReadOnlyCollection<string> Outputs { get; }
			}

			readonly ReadOnlyCollection<Untransliteration> m_untransliterations;
			readonly bool m_allowPassThrough;
			readonly List<string> m_outputs;
			List<PartialUntransliteration> m_inputs;
			List<PartialUntransliteration> m_newInputs;
		}

		/// <summary>
		/// One table row: a transliteration key and its alternatives, tried in order. An empty
		/// alternative makes the key produce nothing.
		/// </summary>
		private struct Untransliteration
		{
			public Untransliteration(string strTransliteration, params string[] astrUntransliterations)
			{
				if (astrUntransliterations == null)
					throw new ArgumentNullException(nameof(astrUntransliterations));

				// The key is decomposed to match the FormD input built by Generate; a null key
				// throws here.
				m_strTransliteration = strTransliteration.Normalize(NormalizationForm.FormD);
				m_collUntransliterations = astrUntransliterations.AsReadOnly();
			}

			public string Transliteration
			{
				get { return m_strTransliteration; }
			}

			public ReadOnlyCollection<string> Untransliterations
			{
				get { return m_collUntransliterations; }
			}

			readonly string m_strTransliteration;
			readonly ReadOnlyCollection<string> m_collUntransliterations;
		}

		static readonly System.Text.RegularExpressions.Regex s_reUntransliterate;
		static readonly ReadOnlyDictionary<string, LanguageName > s_dictCodeToLanguageName;
		/// <summary>
		/// Whole-word results by script, checked before generation.
		/// </summary>
		static readonly ReadOnlyDictionary<TextScript, ReadOnlyCollection<Untransliteration>> s_dictOverrideLanguageData;
		/// <summary>
		/// Prefix tables by script for UntransliterationResults; a script without an entry
		/// generates nothing.
		/// </summary>
		static readonly ReadOnlyDictionary<TextScript, ReadOnlyCollection<Untransliteration>> s_dictUntransliterationLanguageData;
	}
}
