/*
 * Lists the membership sort keys none, alias, email and phone as lowercase strings.
 */
namespace Lorvinix.AccountServices.V1.Client.Dtos.Memberships
{
    public static class MembershipWithMetadataSortKind
    {
        public const string None = "none";
        public const string Alias = "alias";
        public const string Email = "email";
        public const string Phone = "phone";
    }
}
