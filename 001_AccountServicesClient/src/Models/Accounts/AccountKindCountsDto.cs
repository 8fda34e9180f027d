/*
 * Holds three non-nullable tallies of users, groups and events, so each reads zero when not set.
 */
namespace AccountServices.Models.Accounts
{
    public sealed class AccountKindCountsDto
    {
        public int UserCount { get; set; }

        public int GroupCount { get; set; }

        public int EventCount { get; set; }
    }
}
