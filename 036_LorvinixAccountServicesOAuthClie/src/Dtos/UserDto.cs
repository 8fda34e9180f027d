/*
 * Holds one account's profile. Most fields are PrivacyPairDto wrappers, so each value carries its
 * own privacy string and overrides. Multi-item data such as addresses, group memberships, posts
 * and phone numbers keeps its privacy string and override list as separate fields. Most value-type
 * fields are nullable, so an absent value can be told apart from zero or false.
 */
using System;
using System.Collections.ObjectModel;

namespace Lorvinix.AccountServices.OAuth.Client.Dtos
{
    public class UserDto
    {
        /// <summary>
        /// A new instance starts with AccountType "user" and UserType "User". Every other property
        /// is a reference or nullable type, so each starts as null.
        /// </summary>
        public UserDto()
        {
            AccountType = "user";
            // Uses the one-argument constructor, so Privacy and PrivacyOverrides stay null, the
            // same as assigning the plain string through the implicit conversion.
            UserType = new PrivacyPairDto<string>("User");
        }
        public PrivacyPairDto<string> About { get; set; }
        public string AccountType { get; set; }
        public ActivityVisibilityDto ActivityVisibility { get; set; }
        /// <summary>
        /// No address value is held in this type, so the privacy for addresses sits here as a bare
        /// string plus overrides instead of a pair. Group membership, posts and phone numbers
        /// follow the same split.
        /// </summary>
        public string AddressesPrivacy { get; set; }
        public ReadOnlyCollection<int> AddressesPrivacyOverrides { get; set; }
        public PrivacyPairDto<string> Alias { get; set; }
        public PrivacyPairDto<bool> AllowTorbevexDigest { get; set; }
        public PrivacyPairDto<bool> AllowProclaimNotification { get; set; }
        public PrivacyPairDto<bool?> AutoLogin { get; set; }
        public PrivacyPairDto<AccountAvatarsDto> AvatarUrls { get; set; }
        public PrivacyPairDto<int?> BirthDay { get; set; }
        public PrivacyPairDto<int?> BirthMonth { get; set; }
        public PrivacyPairDto<int?> BirthYear { get; set; }
        public string CoverUrl { get; set; }
        public PrivacyPairDto<string> CultureName { get; set; }
        public DateTime? DateCreated { get; set; }
        public DateTime? DateModified { get; set; }
        public PrivacyPairDto<string> DayPhone { get; set; }
        public PrivacyPairDto<string> Denomination { get; set; }
        public PrivacyPairDto<int?> DefaultCurrencyId { get; set; }
        public PrivacyPairDto<FullDescriptionDto> Description { get; set; }
        public PrivacyPairDto<string> Email { get; set; }
        public PrivacyPairDto<string> EveningPhone { get; set; }
        public PrivacyPairDto<string> Gender { get; set; }
        public string GroupMembershipPrivacy { get; set; }
        public ReadOnlyCollection<int> GroupMembershipPrivacyOverrides { get; set; }
        public PrivacyPairDto<bool?> HasAcademicRole { get; set; }
        public PrivacyPairDto<string> HashPassword { get; set; }
        public PrivacyPairDto<string> PasswordValidationToken { get; set; }
        public PrivacyPairDto<string> HomePageUrl { get; set; }
        /// <summary>
        /// Id is a plain nullable int, not a pair, so no privacy is attached to it.
        /// </summary>
        public int? Id { get; set; }
        public PrivacyPairDto<string> ImpersonatorId { get; set; }
        public PrivacyPairDto<bool?> IsMarried { get; set; }
        public PrivacyPairDto<bool> IsSolicitable { get; set; }
        public PrivacyPairDto<DateTime?> LastActivity { get; set; }
        public PrivacyPairDto<DateTime?> LastLogin { get; set; }
        public PrivacyPairDto<DateTime?> LastPasswordChange { get; set; }
        /// <summary>
        /// Latitude and Longitude carry no privacy of their own, unlike the Location and
        /// RawLocation pairs.
        /// </summary>
        public decimal? Latitude { get; set; }
        public decimal? Longitude { get; set; }
        public PrivacyPairDto<string> Location { get; set; }
        public PrivacyPairDto<string> MaritalStatus { get; set; }
        public string MyTorbevexPostPrivacy { get; set; }
        public ReadOnlyCollection<int> MyTorbevexPostPrivacyOverrides { get; set; }
        public string MyTorbevexPostVisibility { get; set; }
        public PrivacyPairDto<string> Name { get; set; }
        public PrivacyPairDto<string> Organization { get; set; }
        public PrivacyPairDto<string> OrganizationUrl { get; set; }
        public PrivacyPairDto<string> Password { get; set; }
        public string PhoneNumbersPrivacy { get; set; }
        public ReadOnlyCollection<int> PhoneNumbersPrivacyOverrides { get; set; }
        public double? ProfileCompleteness { get; set; }
        public PrivacyPairDto<string> ProfileToken { get; set; }
        public PrivacyPairDto<string> RawLocation { get; set; }
        /// <summary>
        /// The whole list of role names shares one privacy setting, because the pair wraps the
        /// collection rather than each name.
        /// </summary>
        public PrivacyPairDto<ReadOnlyCollection<string>> RoleNames { get; set; }
        public PrivacyPairDto<string> Source { get; set; }
        public PrivacyPairDto<string> StatusId { get; set; }
        public PrivacyPairDto<string> TimeZone { get; set; }
        public PrivacyPairDto<string> Title { get; set; }
        public PrivacyPairDto<string> UserType { get; set; }
    }
}
