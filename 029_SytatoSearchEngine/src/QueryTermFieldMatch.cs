namespace Sytato.SearchEngine
{
	/// <summary>
	/// Require and Deny each come in an all-fields and an any-field form.
	/// </summary>
	public enum QueryTermFieldMatch
	{
		RequireAll = 0, // all fields must match
		RequireAny, // any field must match
		DenyAny, // any field must not match
		DenyAll, // all fields must not match
		Default = RequireAll,
		All = RequireAll,
		ContainsAllTerms = RequireAll,
		AllTermsMatchInOrder = RequireAll,
		MatchInField = RequireAny,
		Prefix = RequireAll, // the fields as a path from its outermost: all must match
		// The media search's name: the term occurs in one of the fields.
		Inclusive = RequireAny,
		// The markup searches' names: every listed markup, any of them, none of them; exact and "is" matches are
		// their own values (the visual markup search refuses them).
		Contains = RequireAll,
		ContainsAny = RequireAny,
		NotContains = DenyAny,
		// No special field rule: the term is in the listed fields (the guides' collections search headings so).
		None = RequireAll,
		// The illustrations' names: the term is in the listed field (its text match says how the words match).
		Exact = RequireAll,
		Start = Prefix,
		// The important words' name: the term is in any of the listed fields.
		Any = RequireAny,
		// The Septuagint translations' name: the term is in the listed field.
		ExactMatch = Exact,
		ContainsExact = 4,
		Is = 5
	}
}
