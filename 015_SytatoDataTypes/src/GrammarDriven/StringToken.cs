using System.Collections.Generic;
using Sytato.Utility;

namespace Sytato.DataTypes.GrammarDriven
{
	internal static class StringToken
	{
		/// <summary>
		/// Consecutive characters of one class group into a token; punctuation and symbols are each
		/// their own token. "ab12, c" gives "ab", "12", ",", " ", "c". Empty input gives an empty
		/// list.
		/// </summary>
		public static IList<string> Tokenize(string str)
		{
			List<string> tokenList = new List<string>();

			if (str.Length > 0)
			{
				int tokenStart = 0;
				UnicodeCharacterClass prevClass = GetClass(str[0]);

				for (int i = 1; i < str.Length; i++)
				{
					UnicodeCharacterClass thisClass = GetClass(str[i]);

					// always start a new token when these sorts of characters appear
					bool startNewToken = prevClass == UnicodeCharacterClass.Punctuation
						|| thisClass == UnicodeCharacterClass.Punctuation
						|| prevClass == UnicodeCharacterClass.Symbol
						|| thisClass == UnicodeCharacterClass.Symbol

					// when transitioning between whitepace and non-whitespace characters creat a new token
						|| ((prevClass == UnicodeCharacterClass.Whitespace) != (thisClass == UnicodeCharacterClass.Whitespace))

					// when transitioning between digit and non-digit characters create a new token
						|| ((prevClass == UnicodeCharacterClass.Digit) != (thisClass == UnicodeCharacterClass.Digit));

					if (startNewToken)
					{
						tokenList.Add(str.Substring(tokenStart, i - tokenStart));
						tokenStart = i;
					}

					prevClass = thisClass;
				}

				// add the last token
				if (tokenStart != str.Length)
					tokenList.Add(str.Substring(tokenStart));
			}

			return tokenList;
		}

		/// <summary>
		/// Order matters: whitespace and digits are tested first, and anything unmatched counts as
		/// a letter.
		/// </summary>
		private static UnicodeCharacterClass GetClass(char ch)
		{
			return char.IsWhiteSpace(ch)
					? UnicodeCharacterClass.Whitespace
					: char.IsDigit(ch)
							? UnicodeCharacterClass.Digit
							: char.IsPunctuation(ch)
								? UnicodeCharacterClass.Punctuation
								: char.IsSymbol(ch)
									? UnicodeCharacterClass.Symbol
									: UnicodeCharacterClass.Letter;
		}
	}
}
