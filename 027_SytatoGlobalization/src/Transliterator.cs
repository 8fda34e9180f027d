using System;
using System.Collections.Generic;

namespace Sytato.Globalization
{
	/// <summary>
	/// Transliterates text with an ICU transliterator named by its ID (e.g. "Greek-Latin"), through ICU4N.
	/// </summary>
	public static class Transliterator
	{
		/// <summary>
		/// Transliterates the input with the transliterator of the given ID; an ID ICU does not know throws
		/// <see cref="ArgumentException"/>.
		/// </summary>
		public static string Transliterate(string input, string id)
		{
			if (input == null)
				throw new ArgumentNullException("input");
			if (id == null)
				throw new ArgumentNullException("id");

			ICU4N.Text.Transliterator transliterator;
			lock (s_dictTransliterators)
			{
				if (!s_dictTransliterators.TryGetValue(id, out transliterator))
				{
					transliterator = ICU4N.Text.Transliterator.GetInstance(id);
					s_dictTransliterators.Add(id, transliterator);
				}
			}

			// A transliterator instance is not safe to use on several threads at once.
			lock (transliterator)
				return transliterator.Transliterate(input);
		}

		static readonly Dictionary<string, ICU4N.Text.Transliterator> s_dictTransliterators = new Dictionary<string, ICU4N.Text.Transliterator>(StringComparer.Ordinal);
	}
}
