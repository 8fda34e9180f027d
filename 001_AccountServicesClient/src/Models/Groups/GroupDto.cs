/*
 * Describes one group as flat auto-properties, mostly nullable values and strings, so absent
 * fields stay null. Nested DTOs cover available actions, metadata, permission settings and the
 * relationship, and several enum-like values are strings. Boolean is the System type behind bool,
 * which the using System line brings in beside DateTime.
 */
using System;

using AccountServices.Models.Metadata;

namespace AccountServices.Models.Groups
{
    public class GroupDto
    {
        /// <summary>
        /// Not nullable, so it reads false when missing, unlike AllowPostByEmail below.
        /// </summary>
        public Boolean AllowReplyToMessages { get; set; }
        public Boolean? AllowPostByEmail { get; set; }
        public AvailableActionsDto AvailableActions { get; set; }
        public string AvatarUrl { get; set; }
        public string AvatarUrlLarge { get; set; }
        public string City { get; set; }
        /// <summary>
        /// CountryAbbrev and StateAbbrev differ from EventDto's CountryAbbreviation and
        /// StateAbbreviation, so mapping code cannot copy these by name.
        /// </summary>
        public string CountryAbbrev { get; set; }
        public string CoverUrl { get; set; }
        /// <summary>
        /// Keyed by user id, whereas EventDto records CreatedByAccountId.
        /// </summary>
        public int? CreatedByUserId { get; set; }
        public DateTime? DateCreated { get; set; }
        public DateTime? DateModified { get; set; }
        public string Description { get; set; }
        public string Email { get; set; }
        public DateTime? ExpirationDate { get; set; }
        public int? FollowerCount { get; set; } 
        public string FormattedAddress { get; set; }
        public string FullDescription { get; set; }
        public int? GroupId { get; set; } 
        public int? InviteCount { get; set; }
        public bool? IsDeleted { get; set; }
        /// <summary>
        /// One of the few non-nullable flags here; it reads false when not set.
        /// </summary>
        public bool IsDescriptionWikiBacked { get; set; }
        public bool? IsInviteOnly { get; set; }
        public bool? IsPinned { get; set; }
        
        // GroupKind
        public string Kind { get; set; }
        
        public decimal? Latitude { get; set; }
        public decimal? Longitude { get; set; }
        public int? MemberCount { get; set; }
        public MetadataItemCollectionDto Metadata { get; set; }
        public string Name { get; set; }
        public int? ObserverCount { get; set; }
        public string OrganizationUrl { get; set; }
        /// <summary>
        /// Role permissions as strings via MemberPermissionSettingsDto, not the object form
        /// GroupMemberPermissionSettingsDto.
        /// </summary>
        public MemberPermissionSettingsDto PermissionSettings { get; set; }
        public string Phone { get; set; }
        
        // MembershipKind
        public string PreferredMembershipKind { get; set; }
        
        // Privacy
        public string Privacy { get; set; }
        public string RawFullDescription { get; set; }
        public string RawLocation { get; set; }
        
        public RelationshipDto Relationship { get; set; }
        
        public int? RequestCount { get; set; }
        public string SearchName { get; set; }
        public DateTime? StartDate { get; set; }
        public string StateAbbrev { get; set; }
        public string TimeZone { get; set; }
        public string Token { get; set; }
        public string WikiUrl { get; set; }
    }
}
