/*
 * Maps six event roles, organizer through non-participant, each to its own
 * EventMemberPermissionsDto; any role may be null.
 */
namespace AccountServices.Models.Events
{
    public sealed class EventMemberPermissionSettingsDto
    {
        public EventMemberPermissionsDto Organizer { get; set; }
        public EventMemberPermissionsDto Guest { get; set; }
        public EventMemberPermissionsDto Undecided { get; set; }
        public EventMemberPermissionsDto Declined { get; set; }
        public EventMemberPermissionsDto Invited { get; set; }
        public EventMemberPermissionsDto NonParticipant { get; set; }
    }
}
