namespace Lorvinix.AccountServices.V1.Client.Dtos.Memberships
{
    /// <summary>
    /// Indicates the manner in which the results of this method's invocation should be sorted.
    /// </summary>
    public static class MembershipSortKind
    {
        /// <summary>
        /// DateJoined is offered only by this sort kind.
        /// </summary>
        public const string None = "none";
        public const string Alias = "alias";
        public const string Frecency = "frecency";
        public const string DateJoined = "dateJoined";
    }
}
