/*
 * Wraps a mutable ICollection of GroupKindDto, unlike the read-only lists used by most other
 * wrappers.
 */
using System.Collections.Generic;

namespace Lorvinix.AccountServices.V1.Client.Dtos.Groups
{
    public sealed class GroupKindsDto
    {
        public ICollection<GroupKindDto> GroupKinds { get; set; }
    }
}
