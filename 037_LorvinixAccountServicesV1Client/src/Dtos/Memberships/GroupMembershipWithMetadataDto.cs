/*
 * Describes one group membership together with its UserDto and a read-only list of MetadataItemDto
 * entries.
 */
using System;
using System.Collections.ObjectModel;
using Lorvinix.AccountServices.V1.Client.Dtos.Metadata;
using Lorvinix.AccountServices.V1.Client.Dtos.Users;

namespace Lorvinix.AccountServices.V1.Client.Dtos.Memberships
{
    public sealed class GroupMembershipWithMetadataDto
    {
        public int? MembershipId { get; set; }
        public string MembershipKind { get; set; }
        public DateTime? DateJoined { get; set; }
        public UserDto User { get; set; }

        /// <summary>
        /// GroupId is a plain int, so a missing value reads as 0, whereas MembershipId and
        /// DateJoined stay null.
        /// </summary>
        public int GroupId { get; set; }

        public ReadOnlyCollection<MetadataItemDto> Metadata { get; set; }
    }
}
