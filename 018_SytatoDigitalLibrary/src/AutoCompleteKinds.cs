using System;

namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// A set of flags that represent the various kinds of entries
	/// auto-complete can return.
	/// </summary>
	[Flags]
	public enum AutoCompleteKinds
	{
		/// <summary>
		/// All possible kinds.
		/// </summary>
		All = ~0,

		/// <summary>
		/// No kinds.
		/// </summary>
		None = 0,

		/// <summary>
		/// (Bible entities) Biblical events.
		/// </summary>
		BiblicalEvents = 1 << 0,

		/// <summary>
		/// (Bible entities) Biblical people.
		/// </summary>
		BiblicalPeople = 1 << 1,

		/// <summary>
		/// (Bible entities) Biblical places.
		/// </summary>
		BiblicalPlaces = 1 << 2,

		/// <summary>
		/// (Bible entities) Biblical things.
		/// </summary>
		BiblicalThings = 1 << 3,

		/// <summary>
		/// Bible references.
		/// </summary>
		BibleReferences = 1 << 4,

		/// <summary>
		/// Freebase.
		/// </summary>
		Freebase = 1 << 5,

		/// <summary>
		/// Lemmas.
		/// </summary>
		Lemmas = 1 << 6,

		/// <summary>
		/// Preaching themes.
		/// </summary>
		PreachingThemes = 1 << 7,

		/// <summary>
		/// Roots.
		/// </summary>
		Roots = 1 << 8,

		/// <summary>
		/// Search terms.
		/// </summary>
		SearchTerms = 1 << 9,

		/// <summary>
		/// Topics.
		/// </summary>
		Topics = 1 << 10,

		/// <summary>
		/// (Word Index) word senses.
		/// </summary>
		WordSenses = 1 << 11,

		/// <summary>
		/// (Bible entities) Biographies.
		/// </summary>
		Biographies = 1 << 12,

		/// <summary>
		/// (Bible entities) Cultural concepts.
		/// </summary>
		CulturalConcepts = 1 << 13,

		/// <summary>
		/// (Word Index) word forms.
		/// </summary>
		SearchTermForms = 1 << 14,

		/// <summary>
		/// Data type references.
		/// </summary>
		DataTypeReferences = 1 << 15,

		/// <summary>
		/// Dates.
		/// </summary>
		Dates = 1 << 16,

		/// <summary>
		/// Named texts.
		/// </summary>
		NamedTexts = 1 << 17,

		/// <summary>
		/// Universal timeline events.
		/// </summary>
		UniversalTimelineEvents = 1 << 18,

		/// <summary>
		/// Thematic Outlines.
		/// </summary>
		ThematicOutlines = 1 << 19,

		/// <summary>
		/// Bible Pericopes.
		/// </summary>
		BiblePericopes = 1 << 20,

		/// <summary>
		/// Translation Terms.
		/// </summary>
		TranslationTerms = 1 << 21,

		/// <summary>
		/// Composite of topics and named texts
		/// </summary>
		TopicsAndNamedTexts = Topics | NamedTexts
	}
}
