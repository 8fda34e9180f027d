using System.Collections.Generic;
using Newtonsoft.Json;

namespace Torbevex.LibraryResourcesApi.v1;

[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
public sealed class BiblicalPersonDto : global::Facility.Core.ServiceDto<BiblicalPersonDto>
{
	public BiblicalPersonDto()
	{
	}

	public string? PreferredName { get; set; }
	public BiblicalPersonKind? PersonKind { get; set; }
	public IReadOnlyList<BiblicalPersonRelativeDto>? Relatives { get; set; }
	public IReadOnlyList<BiblicalPersonRoleDto>? Roles { get; set; }

	public override bool IsEquivalentTo(BiblicalPersonDto? other)
	{
		if (other is null)
			return false;

		if (PreferredName != other.PreferredName)
			return false;
		if (PersonKind != other.PersonKind)
			return false;
		if (!global::Facility.Core.ServiceDataUtility.AreEquivalentFieldValues(Relatives, other.Relatives))
			return false;
		if (!global::Facility.Core.ServiceDataUtility.AreEquivalentFieldValues(Roles, other.Roles))
			return false;

		return true;
	}
}
