/*
 * Describes one event as a flat set of auto-properties, nearly all nullable values or references
 * so an absent field stays null. Nested DTOs supply the host account, the available actions, the
 * permission settings and the relationship, the last taken from the Groups namespace through the
 * using line above.
 */
using System;
using AccountServices.Models.Accounts;
using AccountServices.Models.Groups;


namespace AccountServices.Models.Events
{
    public class EventDto
    {
        public bool? AllowPostByEmail { get; set; }
        /// <summary>
        /// Plain bool, unlike AllowPostByEmail above, so a payload without this field reads as
        /// false, not unknown.
        /// </summary>
        public bool AllowReplyToMessages { get; set; }
        public string Alias { get; set; }
        public EventAvailableActionsDto AvailableActions { get; set; }
        public string AvatarUrl { get; set; }
        public string AvatarUrlLarge { get; set; }
        public string City { get; set; }
        public string CountryAbbreviation { get; set; }
        public string CoverUrl { get; set; }
        public int? CreatedByAccountId { get; set; }
        public DateTime? DateCreated { get; set; }
        public DateTime? DateModified { get; set; }
        public int? DeclinedCount { get; set; }
        public string Description { get; set; }
        public string Email { get; set; }
        public int? EventId { get; set; }
        public DateTime? ExpirationDate { get; set; }
        public string FormattedAddress { get; set; }
        public string FullDescription { get; set; }
        public int? GuestCount { get; set; }
        public AccountDto Host { get; set; }
        public int? HostGroupId { get; set; }
        public int? InvitedCount { get; set; }
        public bool? IsDeleted { get; set; }
        public bool? IsInviteOnly { get; set; }
        public string Kind { get; set; }
        /// <summary>
        /// Coordinates are decimal? rather than double, keeping exact decimal digits; either may be
        /// null on its own.
        /// </summary>
        public decimal? Latitude { get; set; }
        public decimal? Longitude { get; set; }
        public int? UndecidedCount { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Holds four role strings, not the six-object EventMemberPermissionSettingsDto, which this
        /// class does not reference.
        /// </summary>
        public EventPermissionSettingsDto PermissionSettings { get; set; }
        public string Phone { get; set; }
        public string Privacy { get; set; }
        /// <summary>
        /// Kept beside FullDescription, matching the Raw and Formatted members of
        /// FullDescriptionKind.
        /// </summary>
        public string RawFullDescription { get; set; }
        public string RawLocation { get; set; }
        public RelationshipDto Relationship { get; set; }
        public DateTime? StartDate { get; set; }
        public string StateAbbreviation { get; set; }
        public string TimeZone { get; set; }
        public string Token { get; set; }
    }
}
