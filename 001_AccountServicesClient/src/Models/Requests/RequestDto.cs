using System;

namespace AccountServices.Models.Requests
{
    /// <summary>
    /// A request to join a group or event; EventMembershipKind holds a MembershipKind value.
    /// </summary>
    public class RequestDto
    {
        public int? RequestId { get; set; }
        public int? GroupId { get; set; }
        public int? EventId { get; set; }
        public int? UserId { get; set; }
        public string Kind { get; set; }
        public string EventMembershipKind { get; set; }
        public DateTime? DateCreated { get; set; }
    }
}
