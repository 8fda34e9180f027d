namespace Sytato.Utility
{
	/// <summary>
	/// Whether text comparisons distinguish case. Callers use several names for the same choice, so the
	/// aliases share the values of <see cref="CaseSensitive"/> and <see cref="CaseInsensitive"/>.
	/// </summary>
	public enum CaseSensitivity
	{
		/// <summary>Case (and everything else) must match exactly.</summary>
		CaseSensitive,

		/// <summary>Case is ignored.</summary>
		CaseInsensitive,

		/// <summary>Case is ignored, but diacritics must match.</summary>
		CaseInsensitiveAllowDiacritics,

		None = CaseSensitive,
		Sensitive = CaseSensitive,
		Exact = CaseSensitive,
		Normal = CaseSensitive,
		AsDefined = CaseSensitive,
		Insensitive = CaseInsensitive,
		IgnoreCase = CaseInsensitive,
		CaseIgnored = CaseInsensitive,
		Ignore = CaseInsensitive,
	}
}
