/*
 * Identifies a custom dictionary entry by a language and a second text part, both immutable and
 * compared by value. CreateTruncatedSyncId checks a language and word, joins them as
 * "language/word", passes that through SyncUtility.CreateLegalIdFromText, then parses the output
 * by splitting on '/'. Render joins the two stored parts the same way and runs them through
 * CreateLegalIdFromText again. Equality and hashing use both parts, so ids built from equal
 * strings match as dictionary or set keys.
 */
using System;
using Sytato.Utility;
using Lorvinix.Sync;

namespace Lorvinix.CustomDictionaryServices
{
	public sealed class SyncId : IEquatable<SyncId>
	{
		public static SyncId CreateTruncatedSyncId(string language, string word)
		{
			if (language == null)
				throw new ArgumentNullException("language");
			if (language.IsNullOrWhiteSpace())
				throw new ArgumentException("language must not be whitespace or empty", "language");
			// A language of exactly 5 characters, such as "en-US", passes; 6 characters throw.
			if (language.Length > MaxLanguageLength)
				throw new ArgumentException("Language must be less than {0} characters".FormatInvariant(MaxLanguageLength), "language");
			if (language.IndexOfAny(s_invalidCharacters) != -1)
				throw new ArgumentException("language must not contain invalid characters.", "language");
			if (word == null)
				throw new ArgumentNullException("word");
			if (word.IsNullOrWhiteSpace())
				throw new ArgumentException("word must not be whitespace", "word");
			if (word.IndexOfAny(s_invalidCharacters) != -1)
				throw new ArgumentException("word must not contain invalid characters.", "word");

			return Parse(
				SyncUtility.CreateLegalIdFromText("{0}/{1}".FormatInvariant(language, word)));
		}

		/// <summary>
		/// Returns null instead of throwing for whitespace, overlong or non-two-part input:
		/// "en/abc" gives Language "en" and HashedWord "abc", while "en" or "en/a/b" give null.
		/// Split always returns at least one element, so reading tokens[0] before the count check
		/// cannot go out of range. The parts are not checked against MaxLanguageLength or
		/// s_invalidCharacters here.
		/// </summary>
		public static SyncId TryParse(string syncId)
		{
			if (syncId.IsNullOrWhiteSpace())
				return null;
			if (syncId.Length > SyncUtility.MaxIdLength)
				return null;
			var tokens = syncId.Split('/');
			var language = tokens[0];
			if (tokens.Length != 2)
				return null;
			var hashedWord = tokens[1];
			return new SyncId(language, hashedWord);
		}

		/// <summary>
		/// The null and length checks run first so those cases get their own exception and message;
		/// every other rejection from TryParse becomes the generic invalid-SyncId error.
		/// </summary>
		public static SyncId Parse(string syncId)
		{
			if (syncId == null)
				throw new ArgumentNullException("syncId");
			if (syncId.Length > SyncUtility.MaxIdLength)
				throw new ArgumentException("syncId must not be longer than {0} characters".FormatInvariant(SyncUtility.MaxIdLength),
					"syncId");
			var result = TryParse(syncId);
			if (result == null)
				throw new ArgumentException("syncId must be a valid SyncId.", "syncId");
			return result;
		}

		public override bool Equals(object obj)
		{
			// A non-SyncId object becomes null through the as cast and so compares unequal.
			return obj != null && Equals(obj as SyncId);
		}

		public override int GetHashCode()
		{
			return HashCodeUtility.CombineHashCodes(
				m_language.GetHashCode(),
				m_hashedWord.GetHashCode());
		}

		public bool Equals(SyncId other)
		{
			return other != null && other.Language == Language && other.HashedWord == HashedWord;
		}

		public string Render()
		{
			return SyncUtility.CreateLegalIdFromText("{0}/{1}".FormatInvariant(m_language, m_hashedWord));
		}

		public const int MaxLanguageLength = 5;

		public string Language
		{
			get { return m_language; }
		}

		public string HashedWord
		{
			get { return m_hashedWord; }
		}

		private SyncId(string language, string hashedWord)
		{
			m_language = language;
			m_hashedWord = hashedWord;
		}

		private readonly string m_hashedWord;
		private readonly string m_language;

		/// <summary>
		/// Characters CreateTruncatedSyncId rejects in a language or word; '/' is among them
		/// because it separates the two parts of the id.
		/// </summary>
		private static readonly char[] s_invalidCharacters = { '!', '*', '\'', '(', ')', ';', ':', '@', '&', '=', '+', '$', ',', '/', '?', '#', '`', '[', ']', '%', '{', '}', '|', '\\', '^' };
	}
}
