using System;
using System.Collections.Generic;
using Sytato.Globalization.Foldings;

namespace Sytato.Globalization
{
	/// <summary>
	/// The named foldings of each script. A script or name without tables of its own folds with
	/// the generic foldings: "exact" only normalizes, every other name also strips the marks.
	/// </summary>
	public static class StringFoldings
	{
		/// <summary>
		/// Keeps every character; the text is only normalized (and case folded if asked).
		/// </summary>
		public static StringFolding Exact
		{
			get { return s_exact; }
		}

		public static StringFolding GetFolding(TextScript script)
		{
			return GetFolding(script, "default");
		}

		public static StringFolding GetFolding(TextScript script, string name)
		{
			if (name == null)
				throw new ArgumentNullException("name");
			Dictionary<string, StringFolding> dictFoldings;
			StringFolding folding;
			if (s_dictScriptFoldings.TryGetValue(script, out dictFoldings) && dictFoldings.TryGetValue(name, out folding))
				return folding;
			return name == "exact" ? s_exact : s_stripMarks;
		}

		private static Dictionary<TextScript, Dictionary<string, StringFolding>> CreateScriptFoldings()
		{
			var dictScriptFoldings = new Dictionary<TextScript, Dictionary<string, StringFolding>>();
			FoldingCreator_Syriac.Register(dictScriptFoldings);
			return dictScriptFoldings;
		}

		static readonly StringFolding s_exact = new StringFolding(
			StringFoldingOptions.PreDecompose | StringFoldingOptions.PostCompose, null, null, null, null, null);
		static readonly StringFolding s_stripMarks = new StringFolding(
			StringFoldingOptions.PreDecompose | StringFoldingOptions.StripMarks | StringFoldingOptions.PostCompose, null, null, null, null, null);
		static readonly Dictionary<TextScript, Dictionary<string, StringFolding>> s_dictScriptFoldings = CreateScriptFoldings();
	}
}
