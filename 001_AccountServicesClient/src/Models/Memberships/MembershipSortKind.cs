namespace AccountServices.Models.Memberships
{
    /// <summary>
    /// Indicates the manner in which the results of this method's invocation should be sorted.
    /// </summary>
    public enum MembershipSortKind
    {
        /// <summary>
        /// DateJoined is offered only by this sort kind.
        /// </summary>
        None,
        Alias,
        Frecency,
        DateJoined,
    }
}
