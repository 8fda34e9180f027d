namespace Lorvinix.AccountServices.V1.Client.Dtos
{
    /// <summary>
    /// Indicates which accounts to display in the result set returned by this method.
    /// </summary>
    public static class ObjectFilterKind
    {
        /// <summary>
        /// The value that limits results to group accounts.
        /// </summary>
        public const string Group = "group";
        public const string Event = "event";
        /// <summary>
        /// Includes both groups and events.
        /// </summary>
        public const string All = "all";
    }
}
