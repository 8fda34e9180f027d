namespace Sytato.DigitalLibrary.LabelEntry
{
	/// <summary>
	/// The kind of value a label attribute holds.
	/// </summary>
	public enum LabelEntryAttributeType
	{
		Any,
		String,
		Number,
		Boolean,
		ListTemplate,
		ListInstance,
		Reference,
		BkPerson,
		BkPlace,
		BkThing,
		BkConcept,
		BkEvent,
		BkUniversalTimelineEvent,
		BkPreachingTheme,
		BkThematicOutline,
		BibleReference,
		Lemma,
		WordSense,
		Date,
		CulturalConcept,
		Root,
	}
}
