namespace Lorvinix.AccountServices.V1.Client.Dtos.Users
{
    /// <summary>
    /// Indicates the kind of object an account is associated with.
    /// </summary>
    public static class AccountType
    {
        /// <summary>
        /// Matches the AccountDto.AccountType values.
        /// </summary>
        public const string User = "user";
        public const string Group = "group";
        public const string Event = "event";
    }
}
