/*
 * UserAccount holds an account's identity and credentials. Only UserId and ApplicationName can be
 * read back, because the other properties store into private fields that have no getter.
 * IAccountStore lists the accounts for one application name and adds or updates one account. A
 * single reauthentication service is kept in a static slot for shared use.
 */
namespace Lorvinix.Mobile.Accounts
{
    public sealed class UserAccount
    {
        public int UserId { get; set; }
        /// <summary>
        /// Write-only: the value goes into m_impersonatorId and cannot be read through this type,
        /// as with the setters below.
        /// </summary>
        public int? ImpersonatorId { set { m_impersonatorId = value; } }
        public string Email { set { m_emailAddress = value; } }
        public string Alias { set { m_alias = value; } }
        public string AccessToken { set { m_accessToken = value; } }
        public string AccessSecret { set { m_accessSecret = value; } }
        public string ConsumerToken { set { m_consumerToken = value; } }
        public string ApplicationName {  get; set; }

        private int? m_impersonatorId;
        private string m_emailAddress;
        private string m_alias;
        private string m_accessToken;
        private string m_accessSecret;
        private string m_consumerToken;
    }

    public static class UserReauthenticationServiceProvider
    {
        /// <summary>
        /// Null until RegisterService is called; each later call replaces the previous service.
        /// </summary>
        public static IUserReauthenticationService Service { get; private set; }

        public static void RegisterService(IUserReauthenticationService service) => Service = service;
    }

    public interface IAccountStore
    {
        System.Collections.ObjectModel.ReadOnlyCollection<UserAccount> GetUserAccounts(string applicationName);

        void AddOrUpdateUserAccount(UserAccount userAccount);
    }

    public interface IUserReauthenticationService
    {
        bool IsSignedIn { get; }

        void Reauthenticate();
    }
}
