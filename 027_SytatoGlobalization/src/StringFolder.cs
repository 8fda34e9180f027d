using System;
using Sytato.Utility;

namespace Sytato.Globalization
{
	/// <summary>
	/// Folds text for search with the folding that suits its script.
	/// </summary>
	public class StringFolder
	{
		/// <summary>
		/// Folds each script with its "default" folding.
		/// </summary>
		public static StringFolder Default
		{
			get { return s_default; }
		}

		/// <summary>
		/// The folder that search indexes are built with; it folds as <see cref="Default"/> does,
		/// so that folded queries find indexed text.
		/// </summary>
		public static StringFolder Index
		{
			get { return s_default; }
		}

		public virtual StringFolding GetFolding(TextScript script)
		{
			return StringFoldings.GetFolding(script);
		}

		/// <summary>
		/// Folds the text, ignoring case.
		/// </summary>
		public string Fold(string text)
		{
			byte[] foldMap;
			return Fold(text, CaseSensitivity.CaseInsensitive, out foldMap);
		}

		public string Fold(string text, CaseSensitivity caseSensitivity, out byte[] foldMap)
		{
			if (text == null)
				throw new ArgumentNullException("text");
			return GetFolding(TextScriptUtility.GetTextScript(text)).Fold(text, caseSensitivity, out foldMap);
		}

		static readonly StringFolder s_default = new StringFolder();
	}
}
