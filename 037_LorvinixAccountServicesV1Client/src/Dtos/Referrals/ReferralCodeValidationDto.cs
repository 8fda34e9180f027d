namespace Lorvinix.AccountServices.V1.Client.Dtos.Referrals
{
    /// <summary>
    /// A referral code to check, and whether it is still free.
    /// </summary>
    public class ReferralCodeValidationDto
    {
        public string Code { get; set; }
        public bool? IsAvailable { get; set; }
    }
}
