/*
 * Carries a mutable collection of account ids; this class does not prevent duplicates or a null
 * collection.
 */
using System.Collections.Generic;


namespace Lorvinix.AccountServices.V1.Client.Dtos.Memberships
{
    public sealed class MembershipAccountIdsDto
    {
        public ICollection<int> AccountIds { get; set; }
    }
}
