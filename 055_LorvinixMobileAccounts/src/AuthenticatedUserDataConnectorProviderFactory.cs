namespace Lorvinix.Mobile.Accounts
{
    /// <summary>
    /// Opens the databases of the signed-in user in that user's folder ("Users/{id}"); signed out, in the root.
    /// </summary>
    public sealed class AuthenticatedUserDataConnectorProviderFactory : UserDataConnectorProviderFactory
    {
        private readonly AuthenticationManager m_authenticationManager;

        public AuthenticatedUserDataConnectorProviderFactory(AuthenticationManager authenticationManager)
        {
            m_authenticationManager = authenticationManager;
        }

        protected override string GetUserDataPath()
        {
            return m_authenticationManager.User.GetUserDataPath();
        }
    }
}
