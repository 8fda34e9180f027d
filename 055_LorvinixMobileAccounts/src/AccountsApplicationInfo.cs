namespace Lorvinix.Mobile.Accounts
{
    /// <summary>
    /// The app's account settings: the storefront its accounts are created under.
    /// </summary>
    public sealed class AccountsApplicationInfo
    {
        public AccountsApplicationInfo(string storefront)
        {
            Storefront = storefront;
        }

        public string Storefront { get; }
    }
}
