using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Sytato.Globalization.Searching;
using Sytato.Utility;

namespace Sytato.Globalization
{
	/// <summary>
	/// One way of folding text for search, so that forms which differ only in what the folding
	/// ignores (marks, case, variant letters) compare equal.
	/// </summary>
	/// <remarks>
	/// Each character is looked up in the replacements table (see <see cref="StringFoldingTag"/>),
	/// which keeps, removes or replaces it, or puts an expansion from the expansions array in its
	/// place. Each resulting character is then looked up in the characters table: a character in
	/// that map is kept; one outside it is first swapped by the specials (pairs of target and
	/// replacement), and with StripMarks a mark outside it is dropped. The contractions (pairs of a
	/// two-character string and its one-character target) are applied last. Either table may be
	/// null, which keeps every character and leaves none in the map.
	/// </remarks>
	public sealed class StringFolding
	{
		public StringFolding(StringFoldingOptions options, IUnicodeLookup replacements, ushort[] expansions,
			IUnicodeLookup characters, ushort[] contractions, ushort[] specials)
		{
			if (specials != null && specials.Length % 2 != 0)
				throw new ArgumentException("Specials must be pairs of target and replacement.", "specials");
			m_options = options;
			m_replacements = replacements;
			m_expansions = SplitOnNulls(expansions);
			m_characters = characters;
			m_specials = specials ?? new ushort[0];
			List<string> contractionParts = SplitOnNulls(contractions);
			if (contractionParts.Count % 2 != 0)
				throw new ArgumentException("Contractions must be pairs of composition and target.", "contractions");
			m_contractions = contractionParts;
		}

		public StringFoldingOptions Options
		{
			get { return m_options; }
		}

		/// <summary>
		/// Folds the text, ignoring case.
		/// </summary>
		public string Fold(string text)
		{
			byte[] foldMap;
			return Fold(text, CaseSensitivity.CaseInsensitive, out foldMap);
		}

		/// <summary>
		/// Folds the text. CaseInsensitive also folds case; CaseInsensitiveAllowDiacritics folds
		/// case but keeps the marks. foldMap has one byte for each character of the text (after
		/// decomposition): 0 kept, 1 changed, 2 removed.
		/// </summary>
		public string Fold(string text, CaseSensitivity caseSensitivity, out byte[] foldMap)
		{
			if (text == null)
				throw new ArgumentNullException("text");
			bool bPreDecompose = (m_options & StringFoldingOptions.PreDecompose) != 0;
			bool bStripMarks = (m_options & StringFoldingOptions.StripMarks) != 0 &&
				caseSensitivity != CaseSensitivity.CaseInsensitiveAllowDiacritics;
			bool bFoldCase = caseSensitivity != CaseSensitivity.CaseSensitive;
			string source = bPreDecompose ? text.Normalize(NormalizationForm.FormD) : text;

			var sb = new StringBuilder(source.Length);
			foldMap = new byte[source.Length];
			for (int nIndex = 0; nIndex < source.Length; )
			{
				int nLength = UnicodeUtility.GetCharacterLength(source, nIndex);
				int nCodePoint = nLength == 2 ? char.ConvertToUtf32(source, nIndex) : source[nIndex];
				string strOriginal = source.Substring(nIndex, nLength);
				string strReplaced = FoldCharacters(Replace(nCodePoint, strOriginal), bStripMarks, bFoldCase);
				sb.Append(strReplaced);
				byte nFold = strReplaced.Length == 0 ? c_removed : strReplaced == strOriginal ? c_kept : c_changed;
				for (int nOffset = 0; nOffset < nLength; nOffset++)
					foldMap[nIndex + nOffset] = nFold;
				nIndex += nLength;
			}
			for (int nPair = 0; nPair < m_contractions.Count; nPair += 2)
				sb.Replace(m_contractions[nPair], m_contractions[nPair + 1]);

			string result = sb.ToString();
			return (m_options & StringFoldingOptions.PostCompose) != 0 ? result.Normalize(NormalizationForm.FormC) : result;
		}

		private string Replace(int nCodePoint, string strOriginal)
		{
			if (m_replacements == null)
				return strOriginal;
			ushort nValue = m_replacements.GetUInt16(nCodePoint);
			if (!StringFoldingTag.IsTag(nValue))
				return ((char) nValue).ToString();
			switch (StringFoldingTag.GetKind(nValue))
			{
			case StringFoldingTag.RemoveKind:
				return "";
			case StringFoldingTag.ExpansionKind:
				return m_expansions[StringFoldingTag.GetIndex(nValue)];
			default:
				return strOriginal;
			}
		}

		private string FoldCharacters(string str, bool bStripMarks, bool bFoldCase)
		{
			var sb = new StringBuilder(str.Length);
			for (int nIndex = 0; nIndex < str.Length; nIndex += UnicodeUtility.GetCharacterLength(str, nIndex))
			{
				int nCodePoint = char.ConvertToUtf32(str, nIndex);
				bool bInMap = m_characters != null && !StringFoldingTag.IsTag(m_characters.GetUInt16(nCodePoint));
				if (!bInMap)
				{
					for (int nSpecial = 0; nSpecial < m_specials.Length; nSpecial += 2)
					{
						if (m_specials[nSpecial] == nCodePoint)
						{
							nCodePoint = m_specials[nSpecial + 1];
							break;
						}
					}
					if (bStripMarks && UnicodeUtility.GetCharacterClass(char.ConvertFromUtf32(nCodePoint), 0) == UnicodeCharacterClass.Mark)
						continue;
				}
				string strCharacter = char.ConvertFromUtf32(nCodePoint);
				sb.Append(bFoldCase ? strCharacter.ToLowerInvariant() : strCharacter);
			}
			return sb.ToString();
		}

		private static List<string> SplitOnNulls(ushort[] values)
		{
			var parts = new List<string>();
			if (values == null || values.Length == 0)
				return parts;
			var sb = new StringBuilder();
			foreach (ushort value in values)
			{
				if (value == 0)
				{
					parts.Add(sb.ToString());
					sb.Length = 0;
				}
				else
				{
					sb.Append((char) value);
				}
			}
			// A last part without its null is whole as given; it is composed for returning.
			if (sb.Length != 0)
				parts.Add(sb.ToString().Normalize(NormalizationForm.FormC));
			return parts;
		}

		const byte c_kept = 0;
		const byte c_changed = 1;
		const byte c_removed = 2;

		readonly StringFoldingOptions m_options;
		readonly IUnicodeLookup m_replacements;
		readonly List<string> m_expansions;
		readonly IUnicodeLookup m_characters;
		readonly ushort[] m_specials;
		readonly List<string> m_contractions;
	}
}
