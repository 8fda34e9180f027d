/*
 * Defines the typed result objects for the client's admin, metadata, address, phone, role, user,
 * affiliation, event, merge, referral and permission-settings calls, nested inside the partial
 * AccountServicesClient class. Every type here is sealed, derives from AccountServicesResponseBase
 * for its error members, and adds exactly one success member named after the status it holds. OK
 * and Created carry the payload, a DTO or, in one case, an int, while NoContent and Accepted are
 * booleans for replies without a body. All of these members have private setters and nothing in
 * this file assigns them, so callers can only read them.
 */
using AccountServices.Client.Response;
using AccountServices.Models.Affiliations;
using AccountServices.Models.Events;
using AccountServices.Models.Groups;
using AccountServices.Models.Invites;
using AccountServices.Models.Memberships;
using AccountServices.Models.Metadata;
using AccountServices.Models.Referrals;
using AccountServices.Models.Requests;
using AccountServices.Models.Roles;
using AccountServices.Models.UserAddresses;
using AccountServices.Models.UserPhoneNumbers;
using AccountServices.Models.Users;

namespace AccountServices.Client
{
	public partial class AccountServicesClient
	{
		/// <summary>
		/// Accepting or rejecting a group claim reports success only through NoContent; as a bool
		/// it reads false until set, so the inherited error members are what show why a call did
		/// not succeed.
		/// </summary>
		public sealed class AcceptClaimGroupRequestResponse : AccountServicesResponseBase
		{
			public bool NoContent { get; private set; }
		}

		public sealed class RejectClaimGroupRequestResponse : AccountServicesResponseBase
		{
			public bool NoContent { get; private set; }
		}

		/// <summary>
		/// Account metadata follows a create, update, get, list and delete set: single items come
		/// back as MetadataItemDto under Created or OK, the list as MetadataItemCollectionDto, and
		/// delete only as a flag.
		/// </summary>
		public sealed class CreateAccountMetadataResponse : AccountServicesResponseBase
		{
			public MetadataItemDto Created { get; private set; }
		}

		public sealed class UpdateAccountMetadataResponse : AccountServicesResponseBase
		{
			public MetadataItemDto OK { get; private set; }
		}

		public sealed class GetAccountMetadataItemByIdResponse : AccountServicesResponseBase
		{
			public MetadataItemDto OK { get; private set; }
		}

		public sealed class ListAccountMetadataResponse : AccountServicesResponseBase
		{
			public MetadataItemCollectionDto OK { get; private set; }
		}

		public sealed class DeleteAccountMetadataResponse : AccountServicesResponseBase
		{
			public bool NoContent { get; private set; }
		}

		/// <summary>
		/// Admin phone search has its own AdminPhoneNumberSearchResultsDto, distinct from the
		/// UserPhoneNumberCollectionDto used by the per-user listing just below, so the two results
		/// cannot be handled by the same code without conversion.
		/// </summary>
		public sealed class SearchPhoneNumbersAsAdminResponse : AccountServicesResponseBase
		{
			public AdminPhoneNumberSearchResultsDto OK { get; private set; }
		}

		public sealed class GetUserPhoneNumbersAsAdminResponse : AccountServicesResponseBase
		{
			public UserPhoneNumberCollectionDto OK { get; private set; }
		}

		/// <summary>
		/// The count arrives as a plain int in OK; an int starts at 0, so a zero here matches both
		/// an empty range and a value never assigned, and the error members must be read to tell
		/// them apart.
		/// </summary>
		public sealed class GetCountUserPhoneNumbersModifiedBetweenAsAdminResponse : AccountServicesResponseBase
		{
			public int OK { get; private set; }
		}

		public sealed class PinResponse : AccountServicesResponseBase
		{
			public bool NoContent { get; private set; }
		}

		public sealed class GetInvitesForGroupAsAdminResponse : AccountServicesResponseBase
		{
			public InviteCollectionDto OK { get; private set; }
		}

		public sealed class GetInvitesForUserAsAdminResponse : AccountServicesResponseBase
		{
			public InviteCollectionDto OK { get; private set; }
		}

		/// <summary>
		/// Accepting an invite as admin yields the resulting membership rather than the invite, so
		/// Created is a MembershipDto; ApproveRequestAsAdminResponse below follows the same rule
		/// for requests.
		/// </summary>
		public sealed class AcceptInviteAsAdminResponse : AccountServicesResponseBase
		{
			public MembershipDto Created { get; private set; }
		}

		public sealed class DeleteInviteAsAdminResponse : AccountServicesResponseBase
		{
			public bool NoContent { get; private set; }
		}

		/// <summary>
		/// Group, event and user membership listings as admin all use MembershipCollectionDto, so
		/// one handler can process any of the three.
		/// </summary>
		public sealed class GetGroupMembershipsAsAdminResponse : AccountServicesResponseBase
		{
			public MembershipCollectionDto OK { get; private set; }
		}

		public sealed class GetEventMembershipsAsAdminResponse : AccountServicesResponseBase
		{
			public MembershipCollectionDto OK { get; private set; }
		}

		public sealed class GetUserMembershipsAsAdminResponse : AccountServicesResponseBase
		{
			public MembershipCollectionDto OK { get; private set; }
		}

		public sealed class DeleteMembershipAsAdminResponse : AccountServicesResponseBase
		{
			public bool NoContent { get; private set; }
		}

		/// <summary>
		/// The admin request listings for user, group and event likewise share
		/// RequestCollectionDto.
		/// </summary>
		public sealed class GetRequestsForUserAsAdminResponse : AccountServicesResponseBase
		{
			public RequestCollectionDto OK { get; private set; }
		}

		public sealed class GetRequestsForGroupAsAdminResponse : AccountServicesResponseBase
		{
			public RequestCollectionDto OK { get; private set; }
		}

		public sealed class GetRequestsForEventAsAdminResponse : AccountServicesResponseBase
		{
			public RequestCollectionDto OK { get; private set; }
		}

		public sealed class ApproveRequestAsAdminResponse : AccountServicesResponseBase
		{
			public MembershipDto Created { get; private set; }
		}

		public sealed class DeleteRequestAsAdminResponse : AccountServicesResponseBase
		{
			public bool NoContent { get; private set; }
		}

		/// <summary>
		/// Addresses and phone numbers mirror each other: a single item under OK or Created, a
		/// collection type for the list, and only NoContent on delete.
		/// </summary>
		public sealed class GetUserAddressResponse : AccountServicesResponseBase
		{
			public UserAddressDto OK { get; private set; }
		}

		public sealed class GetUserAddressesResponse : AccountServicesResponseBase
		{
			public UserAddressCollectionDto OK { get; private set; }
		}

		public sealed class CreateUserAddressResponse : AccountServicesResponseBase
		{
			public UserAddressDto Created { get; private set; }
		}

		public sealed class UpdateUserAddressResponse : AccountServicesResponseBase
		{
			public UserAddressDto OK { get; private set; }
		}

		public sealed class DeleteUserAddressResponse : AccountServicesResponseBase
		{
			public bool NoContent { get; private set; }
		}

		public sealed class GetUserPhoneNumberResponse : AccountServicesResponseBase
		{
			public UserPhoneNumberDto OK { get; private set; }
		}

		public sealed class GetUserPhoneNumbersResponse : AccountServicesResponseBase
		{
			public UserPhoneNumberCollectionDto OK { get; private set; }
		}

		public sealed class CreateUserPhoneNumberResponse : AccountServicesResponseBase
		{
			public UserPhoneNumberDto Created { get; private set; }
		}

		public sealed class UpdateUserPhoneNumberResponse : AccountServicesResponseBase
		{
			public UserPhoneNumberDto OK { get; private set; }
		}

		public sealed class DeleteUserPhoneNumberResponse : AccountServicesResponseBase
		{
			public bool NoContent { get; private set; }
		}

		/// <summary>
		/// Role listings, both the plain one and the admin ones, share RoleCollectionDto, while
		/// single-role results, the lookup for a user and the created role, use UserRoleDto.
		/// </summary>
		public sealed class GetRolesResponse : AccountServicesResponseBase
		{
			public RoleCollectionDto OK { get; private set; }
		}

		public sealed class GetUserRoleForUserAsAdminResponse : AccountServicesResponseBase
		{
			public UserRoleDto OK { get; private set; }
		}

		public sealed class GetRolesAsAdminResponse : AccountServicesResponseBase
		{
			public RoleCollectionDto OK { get; private set; }
		}

		public sealed class GetRolesForUserAsAdminResponse : AccountServicesResponseBase
		{
			public RoleCollectionDto OK { get; private set; }
		}

		public sealed class CreateRoleForUserAsAdminResponse : AccountServicesResponseBase
		{
			public UserRoleDto Created { get; private set; }
		}

		public sealed class DeleteRoleForUserAsAdminResponse : AccountServicesResponseBase
		{
			public bool NoContent { get; private set; }
		}

		/// <summary>
		/// Every single-user admin lookup, whether by email, token or id, and the admin update
		/// return UserDto under OK; only the list call uses UserCollectionDto.
		/// </summary>
		public sealed class GetUserByEmailAsAdminResponse : AccountServicesResponseBase
		{
			public UserDto OK { get; private set; }
		}

		public sealed class GetUsersAsAdminResponse : AccountServicesResponseBase
		{
			public UserCollectionDto OK { get; private set; }
		}

		public sealed class GetUserByTokenAsAdminResponse : AccountServicesResponseBase
		{
			public UserDto OK { get; private set; }
		}

		public sealed class GetUserByIdAsAdminResponse : AccountServicesResponseBase
		{
			public UserDto OK { get; private set; }
		}

		public sealed class UpdateUserAsAdminResponse : AccountServicesResponseBase
		{
			public UserDto OK { get; private set; }
		}

		public sealed class AcceptAffiliationResponse : AccountServicesResponseBase
		{
			public bool NoContent { get; private set; }
		}

		public sealed class CreateAffiliationResponse : AccountServicesResponseBase
		{
			public AffiliationDto Created { get; private set; }
		}

		public sealed class GetAffiliationsResponse : AccountServicesResponseBase
		{
			public AffiliationCollectionDto OK { get; private set; }
		}

		/// <summary>
		/// Three separate affiliation result types are used: GetAffiliationsResponse holds
		/// AffiliationCollectionDto, this one the plural AffiliationCollectionsDto, and the next
		/// one AccountAffiliationCollectionDto, so check which one a call returns before reading
		/// it.
		/// </summary>
		public sealed class GetAccountAffiliationsResponse : AccountServicesResponseBase
		{
			public AffiliationCollectionsDto OK { get; private set; }
		}

		public sealed class GetAccountAffiliationCollectionResponse : AccountServicesResponseBase
		{
			public AccountAffiliationCollectionDto OK { get; private set; }
		}

		public sealed class DeleteAffiliationResponse : AccountServicesResponseBase
		{
			public bool NoContent { get; private set; }
		}

		/// <summary>
		/// A generated affiliate name comes back under OK as AffiliateNameDto, not under Created.
		/// </summary>
		public sealed class GenerateAffiliateNameResponse : AccountServicesResponseBase
		{
			public AffiliateNameDto OK { get; private set; }
		}

		public sealed class GetEventResponse : AccountServicesResponseBase
		{
			public EventDto OK { get; private set; }
		}

		public sealed class ListEventsResponse : AccountServicesResponseBase
		{
			public EventCollectionDto OK { get; private set; }
		}

		public sealed class CreateEventResponse : AccountServicesResponseBase
		{
			public EventDto Created { get; private set; }
		}

		public sealed class UpdateEventResponse : AccountServicesResponseBase
		{
			public EventDto OK { get; private set; }
		}

		public sealed class DeleteEventResponse : AccountServicesResponseBase
		{
			public bool NoContent { get; private set; }
		}

		/// <summary>
		/// Undeleting an event returns the restored EventDto under OK, whereas DeleteEventResponse
		/// only sets NoContent.
		/// </summary>
		public sealed class UndeleteEventResponse : AccountServicesResponseBase
		{
			public EventDto OK { get; private set; }
		}

		public sealed class GetInvitesForEventResponse : AccountServicesResponseBase
		{
			public InviteCollectionDto OK { get; private set; }
		}

		public sealed class GetEmailInvitesForEventResponse : AccountServicesResponseBase
		{
			public InviteCollectionDto OK { get; private set; }
		}

		/// <summary>
		/// Creating an event invite yields no invite object: the only member is the Accepted flag,
		/// which, like the other bools, reads false until set.
		/// </summary>
		public sealed class CreateInviteForEventResponse : AccountServicesResponseBase
		{
			public bool Accepted { get; private set; }
		}

		public sealed class AcceptInviteForEventResponse : AccountServicesResponseBase
		{
			public MembershipDto Created { get; private set; }
		}

		public sealed class DeleteInviteForEventResponse : AccountServicesResponseBase
		{
			public bool NoContent { get; private set; }
		}

		public sealed class GetRequestsForEventResponse : AccountServicesResponseBase
		{
			public RequestCollectionDto OK { get; private set; }
		}

		public sealed class CreateRequestForEventResponse : AccountServicesResponseBase
		{
			public RequestDto Created { get; private set; }
		}

		public sealed class ApproveRequestForEventResponse : AccountServicesResponseBase
		{
			public MembershipDto Created { get; private set; }
		}

		/// <summary>
		/// The plural approval holds a MembershipCollectionDto under Created, while
		/// ApproveRequestForEventResponse above holds a single MembershipDto.
		/// </summary>
		public sealed class ApproveRequestsForEventResponse : AccountServicesResponseBase
		{
			public MembershipCollectionDto Created { get; private set; }
		}

		public sealed class DeleteRequestForEventResponse : AccountServicesResponseBase
		{
			public bool NoContent { get; private set; }
		}

		public sealed class GetMembershipsForEventResponse : AccountServicesResponseBase
		{
			public MembershipCollectionDto OK { get; private set; }
		}

		public sealed class CreateMembershipForEventResponse : AccountServicesResponseBase
		{
			public MembershipDto Created { get; private set; }
		}

		public sealed class UpdateMembershipForEventResponse : AccountServicesResponseBase
		{
			public MembershipDto OK { get; private set; }
		}

		public sealed class DeleteMembershipForEventResponse : AccountServicesResponseBase
		{
			public bool NoContent { get; private set; }
		}

		public sealed class ListEventsAsAdminResponse : AccountServicesResponseBase
		{
			public EventCollectionDto OK { get; private set; }
		}

		/// <summary>
		/// Merge snapshots are listed as MergeSnapshotCollectionDto, while merging and unmerging
		/// users report only through NoContent.
		/// </summary>
		public sealed class GetMergeSnapshotsAsAdminResponse : AccountServicesResponseBase
		{
			public MergeSnapshotCollectionDto OK { get; private set; }
		}

		public sealed class MergeUsersAsAdminResponse : AccountServicesResponseBase
		{
			public bool NoContent { get; private set; }
		}

		public sealed class UnmergeUsersAsAdminResponse : AccountServicesResponseBase
		{
			public bool NoContent { get; private set; }
		}

		/// <summary>
		/// Referral create, get and update all carry ReferralDto; the code-availability check
		/// instead returns a ReferralCodeValidationDto.
		/// </summary>
		public sealed class CreateReferralAsAdminResponse : AccountServicesResponseBase
		{
			public ReferralDto Created { get; private set; }
		}

		public sealed class GetReferralAsAdminResponse : AccountServicesResponseBase
		{
			public ReferralDto OK { get; private set; }
		}

		public sealed class UpdateReferralAsAdminResponse : AccountServicesResponseBase
		{
			public ReferralDto OK { get; private set; }
		}

		public sealed class DeleteReferralAsAdminResponse : AccountServicesResponseBase
		{
			public bool NoContent { get; private set; }
		}

		public sealed class IsReferralCodeAvailableAsAdminResponse : AccountServicesResponseBase
		{
			public ReferralCodeValidationDto OK { get; private set; }
		}

		/// <summary>
		/// Reading and updating member permission settings return the same DTO type, one type for
		/// groups and another for events.
		/// </summary>
		public sealed class GetGroupMemberPermissionSettingsResponse : AccountServicesResponseBase
		{
			public GroupMemberPermissionSettingsDto OK { get; private set; }
		}

		public sealed class UpdateGroupMemberPermissionSettingsResponse : AccountServicesResponseBase
		{
			public GroupMemberPermissionSettingsDto OK { get; private set; }
		}

		public sealed class GetEventMemberPermissionSettingsResponse : AccountServicesResponseBase
		{
			public EventMemberPermissionSettingsDto OK { get; private set; }
		}

		public sealed class UpdateEventMemberPermissionSettingsResponse : AccountServicesResponseBase
		{
			public EventMemberPermissionSettingsDto OK { get; private set; }
		}

		/// <summary>
		/// The count of users created since a point arrives wrapped in UsersCreatedSinceDto, unlike
		/// the phone-number count above, which is a bare int.
		/// </summary>
		public sealed class GetUsersCreatedSinceCountResponse : AccountServicesResponseBase
		{
			public UsersCreatedSinceDto OK { get; private set; }
		}
	}
}
