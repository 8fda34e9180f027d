using System;

namespace Lorvinix.AccountServices.V1.Client.Dtos.Referrals
{
    /// <summary>
    /// A referral code and the account it credits.
    /// </summary>
    public class ReferralDto
    {
        public string Id { get; set; }
        public string Code { get; set; }
        public int? AccountId { get; set; }
        public string Description { get; set; }
        public DateTime? DateCreated { get; set; }
    }
}
