namespace Lorvinix.AccountServices.V1.Client.Dtos
{
    /// <summary>
    /// Use the referral source header to specify details about the site/widget/app that the user created the account with.
    /// </summary>
    /// <example>
    /// client.DefaultRequestHeaders.Add(ReferralSource.ReferralSourceHeader, "MNB Site");
    /// </example>
    public static class ReferralSource
    {
        /// <summary>
        /// Value format is free text, as in "MNB Site".
        /// </summary>
        public const string ReferralSourceHeader = "X-LorvinixReferralSource";
    }
}
