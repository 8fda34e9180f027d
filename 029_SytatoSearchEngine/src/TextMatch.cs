namespace Sytato.SearchEngine
{
	/// <summary>
	/// Exposed to Objective-C, so member values must stay stable for callers there.
	/// </summary>
	[Sytato.Utility.ObjectiveCVisible]
	public enum TextMatch
	{
		Simple = 0,
		Stem,
		Exact,
		Regex,
		Prefix,
		Wildcard,
		Stemmed = Stem,
		StartsWith = Prefix,
		// The media search's name: tags match from the start of a word.
		StartWord = Prefix,
		WholeWord = Exact,
		// A lone "*" parses as a Wildcard term that matches every word.
		WildcardPattern = Wildcard,
		WildcardText = Wildcard,
		YearOnly = Wildcard,
		// The visual filters' names: all word forms match from the start of a word; otherwise only wildcards widen a word.
		WordBeginning = Prefix,
		WildcardsOnly = Wildcard,
		// A word matched by its stem, so every inflection of it matches.
		MatchWordStemsEvenAcrossInflections = Stem,
		// A whole word, from boundary to boundary.
		Boundary = Exact,
		// The illustrations' name: a plain text term.
		Text = Simple,
		// The important words' names: a lemma's words match in every inflection; a word matches whole.
		Loose = Stem,
		Complete = Exact,
		// The text anywhere inside a word (the guides' collection headings); the term searches it as a regular expression.
		AlwaysSubstring = 6,
		// The handouts' name for their clippings search: any form of a word matches, as with its stem.
		Any = Stem
	}
}
