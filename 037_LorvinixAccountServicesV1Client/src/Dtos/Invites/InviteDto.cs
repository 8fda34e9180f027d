using System;

namespace Lorvinix.AccountServices.V1.Client.Dtos.Invites
{
    /// <summary>
    /// An invitation to a group or event; Kind and EventMembershipKind hold MembershipKind values.
    /// </summary>
    public class InviteDto
    {
        public int? InviteId { get; set; }
        public Guid? InviteToken { get; set; }
        public int? GroupId { get; set; }
        public int? EventId { get; set; }
        public int? UserId { get; set; }
        public int? InvitedByUserId { get; set; }
        public string Email { get; set; }
        public string Kind { get; set; }
        public string EventMembershipKind { get; set; }
        public DateTime? DateCreated { get; set; }
    }
}
