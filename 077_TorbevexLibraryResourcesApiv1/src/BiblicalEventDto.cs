using System.Collections.Generic;
using Newtonsoft.Json;

namespace Torbevex.LibraryResourcesApi.v1;

[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
public sealed class BiblicalEventDto : global::Facility.Core.ServiceDto<BiblicalEventDto>
{
	public BiblicalEventDto()
	{
	}

	public IReadOnlyList<string>? DefiningTexts { get; set; }
	public int? Ordinal { get; set; }
	public IReadOnlyList<string>? Mentions { get; set; }
	public IReadOnlyList<string>? PossiblySameEvents { get; set; }
	public IReadOnlyList<string>? AssociatedPeople { get; set; }
	public IReadOnlyList<string>? AssociatedPlaces { get; set; }
	public IReadOnlyList<string>? AssociatedThings { get; set; }
	public IReadOnlyList<string>? AssociatedConcepts { get; set; }
	public IReadOnlyList<string>? AssociatedTimelineEvents { get; set; }

	public override bool IsEquivalentTo(BiblicalEventDto? other)
	{
		if (other is null)
			return false;

		if (!global::Facility.Core.ServiceDataUtility.AreEquivalentFieldValues(DefiningTexts, other.DefiningTexts))
			return false;
		if (Ordinal != other.Ordinal)
			return false;
		if (!global::Facility.Core.ServiceDataUtility.AreEquivalentFieldValues(Mentions, other.Mentions))
			return false;
		if (!global::Facility.Core.ServiceDataUtility.AreEquivalentFieldValues(PossiblySameEvents, other.PossiblySameEvents))
			return false;
		if (!global::Facility.Core.ServiceDataUtility.AreEquivalentFieldValues(AssociatedPeople, other.AssociatedPeople))
			return false;
		if (!global::Facility.Core.ServiceDataUtility.AreEquivalentFieldValues(AssociatedPlaces, other.AssociatedPlaces))
			return false;
		if (!global::Facility.Core.ServiceDataUtility.AreEquivalentFieldValues(AssociatedThings, other.AssociatedThings))
			return false;
		if (!global::Facility.Core.ServiceDataUtility.AreEquivalentFieldValues(AssociatedConcepts, other.AssociatedConcepts))
			return false;
		if (!global::Facility.Core.ServiceDataUtility.AreEquivalentFieldValues(AssociatedTimelineEvents, other.AssociatedTimelineEvents))
			return false;

		return true;
	}
}
