/*
 * One metadata item of an account, with its identifiers, audit dates and privacy, plus one typed
 * property for each metadata kind. Kind is a string naming the item's kind. Each property below it
 * holds the payload for one such kind, through the matching Dto class in this namespace.
 */
using System;

namespace AccountServices.Models.Metadata
{
    public sealed class MetadataItemDto
    {
        public int? MetadataItemId { get; set; }
        public string Kind { get; set; }
        /// <summary>
        /// A plain int, unlike the nullable ids here, so it reads 0 when a response omits it.
        /// </summary>
        public int AccountId { get; set; }
        public DateTime? CreatedDate { get; set; }
        public DateTime? ModifiedDate { get; set; }
        public int? CreatedByUserId { get; set; }
        /// <summary>
        /// A string, not the UserPrivacy enum, so no value range is enforced here.
        /// </summary>
        public string Privacy { get; set; }
        public AddressDto Address { get; set; }
        public AuthorsDto Authors { get; set; }
        public BandMembersDto BandMembers { get; set; }
        public BooksDto Books { get; set; }
        public ChurchDto Church { get; set; }
        public ContactInfoDto ContactInfo { get; set; }
        public CourseNumberDto CourseNumber { get; set; }
        public DenominationDto Denomination { get; set; }
        public DiscographyDto Discography { get; set; }
        public EmailDto Email { get; set; }
        public LocationDto Location { get; set; }
        public MusicGenreDto MusicGenre { get; set; }
        public OrganizationDto Organization { get; set; }
        public PhoneDto Phone { get; set; }
        public ProfessorDto Professor { get; set; }
        public SchoolDto School { get; set; }
        public SkypeDto Skype { get; set; }
        /// <summary>
        /// The property is named SocialNetworkInfo although its type is SocialNetworkDto.
        /// </summary>
        public SocialNetworkDto SocialNetworkInfo { get; set; }
        public SportDto Sport { get; set; }
        public WebLinkDto WebLink { get; set; }
    }
}
