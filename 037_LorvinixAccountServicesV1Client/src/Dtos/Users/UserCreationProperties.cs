/*
 * Carries string settings that accompany the creation of a user, such as referral data, request
 * details, DuplicateBehavior and EmailTemplatePrefix. None of them are checked here, so any string
 * is stored as given.
 */
namespace Lorvinix.AccountServices.V1.Client.Dtos.Users
{
    public sealed class UserCreationProperties
    {
        public string ReferralSource { get; set; }
        public string ExternalReferrer { get; set; }
        public string UserAgent { get; set; }
        public string RequestIpAddress { get; set; }

        public string DuplicateBehavior { get; set; }

        public string EmailTemplatePrefix { get; set; }
    }
}
