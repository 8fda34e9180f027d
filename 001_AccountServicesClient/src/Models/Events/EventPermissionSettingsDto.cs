/*
 * Maps four event roles to permission values held as plain strings, not objects.
 */
namespace AccountServices.Models.Events
{
    public sealed class EventPermissionSettingsDto
    {
        public string Organizer { get; set; }
        public string Guest { get; set; }
        public string Undecided { get; set; }
        public string Declined { get; set; }
    }
}
