namespace Lorvinix.AccountServices.V1.Client
{
    /// <summary>
    /// Use these constants to set the client version header to the value specific to your implementation.
    /// </summary>
    /// <example>
    /// client.DefaultRequestHeaders.Add(AccountServicesClientVersions.HeaderName, AccountServicesClientVersions.One);
    /// </example>
    public static class AccountServicesClientVersions
    {
        /// <summary>
        /// Header name to send on each request. The value must be one of the constants below.
        /// </summary>
        public const string HeaderName = "x-accounts-client-version";
        /// <summary>
        /// For example, version 2 sends "AccountServiceClient/2.0".
        /// </summary>
        public const string One = "AccountServiceClient/1.0";
        public const string Two = "AccountServiceClient/2.0";
        public const string Three = "AccountServiceClient/3.0";
    }
}
