/*
 * Carries a mutable collection of account ids and has the same shape as MembershipAccountIdsDto.
 */
using System.Collections.Generic;


namespace Lorvinix.AccountServices.V1.Client.Dtos.Memberships
{
    public sealed class SelectMembershipDto
    {
        public ICollection<int> AccountIds { get; set; }
    }
}
