namespace AccountServices.Client
{
    /// <summary>
    /// The One constant is sent as the user agent against the 1.0 API.
    /// </summary>
    public static class AccountServicesClientVersions
    {
        /// <summary>
        /// The User Agent to use in requests from the client when accessing the 1.0 API.
        /// </summary>
        public const string One = "AccountServiceClient/1.0";
    }
}
