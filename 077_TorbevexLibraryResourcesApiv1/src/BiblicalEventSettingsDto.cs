using Newtonsoft.Json;

namespace Torbevex.LibraryResourcesApi.v1;

[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
public sealed class BiblicalEventSettingsDto : global::Facility.Core.ServiceDto<BiblicalEventSettingsDto>
{
	public BiblicalEventSettingsDto()
	{
	}

	public bool? DefiningTextsField { get; set; }
	public bool? OrdinalField { get; set; }
	public bool? MentionsField { get; set; }
	public bool? PossiblySameEventsField { get; set; }
	public bool? AssociatedPeopleField { get; set; }
	public bool? AssociatedPlacesField { get; set; }
	public bool? AssociatedThingsField { get; set; }
	public bool? AssociatedConceptsField { get; set; }
	public bool? AssociatedTimelineEventsField { get; set; }

	public override bool IsEquivalentTo(BiblicalEventSettingsDto? other)
	{
		if (other is null)
			return false;

		if (DefiningTextsField != other.DefiningTextsField)
			return false;
		if (OrdinalField != other.OrdinalField)
			return false;
		if (MentionsField != other.MentionsField)
			return false;
		if (PossiblySameEventsField != other.PossiblySameEventsField)
			return false;
		if (AssociatedPeopleField != other.AssociatedPeopleField)
			return false;
		if (AssociatedPlacesField != other.AssociatedPlacesField)
			return false;
		if (AssociatedThingsField != other.AssociatedThingsField)
			return false;
		if (AssociatedConceptsField != other.AssociatedConceptsField)
			return false;
		if (AssociatedTimelineEventsField != other.AssociatedTimelineEventsField)
			return false;

		return true;
	}
}
