/*
 * Describes one membership: the member as a full UserDto, the group id and kind, and, for events,
 * an event id and event kind.
 */
using System;
using AccountServices.Models.Users;


namespace AccountServices.Models.Memberships
{
    public class MembershipDto
    {
        public DateTime? DateJoined { get; set; }
        public int? MembershipId { get; set; }
        public UserDto User { get; set; }
        public int? GroupId { get; set; }
        public string Kind { get; set; }
        
        // Event Specific
        public int? EventId { get; set; }
        /// <summary>
        /// A string rather than an enum, so the caller parses it.
        /// </summary>
        public string EventMembershipKind { get; set; }
    }
}
