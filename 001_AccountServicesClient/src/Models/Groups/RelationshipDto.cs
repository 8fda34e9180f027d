/*
 * Describes a relationship through optional membership, invite and request objects, with the
 * relationship kind and event membership kind held as strings.
 */
using AccountServices.Models.Invites;
using AccountServices.Models.Memberships;
using AccountServices.Models.Requests;

namespace AccountServices.Models.Groups
{
    public class RelationshipDto
    {
        public MembershipDto Membership { get; set; }
        
        public InviteDto Invite { get; set; }
        
        public RequestDto Request { get; set; }
        
        // RelationshipKind
        public string Kind { get; set; }

        // MembershipKind
        public string EventRelationshipKind { get; set; }
    }
}
