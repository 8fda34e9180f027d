/*
 * Wraps a user's stored data behind a read-only account object and parses login names that carry a
 * local-account suffix. User creates the data and documents folders when it is built, and hands
 * cookie and OAuth token changes to its UserManager by Id instead of writing UserData itself.
 * UserData builds both folder paths from the parent of the manager folder and disposes a stored
 * secret when it is replaced or when the object is disposed. It re-raises cookie-change events
 * from whichever CookieManager is attached. UserLorvinixCredentials splits a "+suffix" that
 * follows the last "@" off the user name.
 */
using System;
using System.IO;
using System.Security;
using Sytato.Utility;
using Sytato.Utility.Net;
using Sytato.Utility.Security;

namespace Sytato.DigitalLibrary
{
    /// <summary>
    /// Lorvinix user account, providing the user's data and documents storage locations.
    /// </summary>
    [ObjectiveCVisible(WrapperName = "LorvinixUser")]
    public sealed class User
    {
        /// <summary>
        /// Used only for writes; reads of every property go straight to m_data.
        /// </summary>
        private readonly UserManager m_manager;
        private readonly UserData m_data;

        public User(UserManager manager, UserData data)
        {
            m_manager = manager;
            m_data = data;
            
            // Building a User creates both folders, including any missing parents, and does
            // nothing if they exist. A bad path throws here, so no User is returned.
            Directory.CreateDirectory(m_data.DataPath);
            Directory.CreateDirectory(m_data.DocumentsPath);
        }

        public string Id { get { return m_data.Id; } }

        /// <summary>
        /// Data path for the user, i.e. where the user-specific settings, databases, etc. are stored.
        /// </summary>
        public string DataPath { get { return m_data.DataPath; } }

        /// <summary>
        /// Documents path for the user.
        /// </summary>
        public string DocumentsPath { get { return m_data.DocumentsPath; } }
        public string LorvinixId { get { return m_data.LorvinixId; } }
        
        public string LorvinixUserName { get { return m_data.LorvinixUserName; } }

        public DateTime? LastUsed { get { return m_data.LastUsed; } }
        public SecureString OAuthAccessToken { get { return m_data.OAuthAccessToken; } }
        public SecureString OAuthAccessSecret { get { return m_data.OAuthAccessSecret; } }

        // Lorvinix user's password
        public SecureString LorvinixPassword { get { return m_data.LorvinixPassword; } }

        /// <summary>
        /// Gets the cookies maintained by various clients for a user.
        /// </summary>
        public CookieManager CookieManager { get { return m_data.CookieManager; } }

        public void SetCookieManager(CookieManager cookieManager)
        {
            if (cookieManager == null)
                throw new ArgumentNullException("cookieManager");

            // The new manager goes to the UserManager keyed by Id and is not stored here, so the
            // CookieManager property reflects only what m_data holds.
            m_manager.SetCookieManager(this.Id, cookieManager);
        }

        public void SetOAuthAccessTokenAndSecret(SecureString token, SecureString secret)
        {
            if (token == null)
                throw new ArgumentNullException("token");
            if (secret == null)
                throw new ArgumentNullException("secret");
            
            // The stored password goes along with the new token and secret. It is null if no
            // password was ever set.
            m_manager.SetAuthenticationTokens(this.Id, m_data.LorvinixPassword, token, secret);
        }
    }

    /// <summary>
    /// User data includes the user ID, paths, credentials, cookies, etc.
    /// </summary>
    public sealed class UserData : IDisposable
    {
        #region Data members

        private readonly string m_strId;
        private readonly string m_strDataPath;
        private readonly string m_strDocumentsPath;
        /// <summary>
        /// Never null after construction, because the constructor attaches a new CookieManager.
        /// </summary>
        private CookieManager m_cookieManager;
        private SecureString m_lorvinixPassword;
        private SecureString m_oAuthAccessToken;
        private SecureString m_oAuthAccessSecret;

        #endregion

        #region Constructors

        public UserData(string strUserManagerFolder, string strId)
        {
            m_strId = strId;
            // Only the parent of the manager folder is used, so "Data" and "Documents" sit beside
            // it. With a trailing separator, as in "C:\App\Users\", GetDirectoryName returns
            // "C:\App\Users", and both folders land inside it instead.
            var strParentDirectory = Path.GetDirectoryName(strUserManagerFolder);
            m_strDataPath = PathUtility.Combine(strParentDirectory, "Data", strId);
            m_strDocumentsPath = PathUtility.Combine(strParentDirectory, "Documents", strId);
            // Going through SetCookieManager subscribes CookiesChanged from the start, so changes
            // are forwarded even if the manager is never replaced.
            SetCookieManager(new CookieManager());
        }

        #endregion

        #region Properties

        public string Id { get { return m_strId; } }

        public string DataPath { get { return m_strDataPath; } }

        public string DocumentsPath { get { return m_strDocumentsPath; } }

        public string LorvinixId { get; set; }

        public string LorvinixUserName { get; set; }

        public DateTime? LastUsed { get; set; }

        public SecureString OAuthAccessToken
        {
            get { return m_oAuthAccessToken; }
            set { SetSecureStringValue(ref m_oAuthAccessToken, value); }
        }

        public SecureString OAuthAccessSecret
        {
            get { return m_oAuthAccessSecret; }
            set { SetSecureStringValue(ref m_oAuthAccessSecret, value); }
        }

        public SecureString LorvinixPassword
        {
            get { return m_lorvinixPassword; }
            set { SetSecureStringValue(ref m_lorvinixPassword, value); }
        }

        #endregion
        
        public CookieManager CookieManager { get { return m_cookieManager; } }

        public void SetCookieManager(CookieManager cookieManager)
        {
            if (cookieManager == null)
                throw new ArgumentNullException("cookieManager");

            // Detaching the old manager stops it from still raising this object's CookiesChanged
            // and from holding a reference to this instance.
            if (m_cookieManager != null)
                m_cookieManager.CookiesChanged -= CookieManager_CookiesSet;

            m_cookieManager = cookieManager;
            m_cookieManager.CookiesChanged += CookieManager_CookiesSet;
        }

        public event EventHandler CookiesChanged;

        #region IDisposable implementation

        /// <summary>
        /// Only the three secrets are released. The cookie manager stays attached.
        /// </summary>
        public void Dispose()
        {
            DisposableUtility.Dispose(ref m_lorvinixPassword);
            DisposableUtility.Dispose(ref m_oAuthAccessToken);
            DisposableUtility.Dispose(ref m_oAuthAccessSecret);
        }

        #endregion

        #region Private methods

        private void SetSecureStringValue(ref SecureString member, SecureString value)
        {
            // Assigning the value the getter returned hits this return. Without it, the stored
            // string would be disposed and then passed to CopyAsReadOnly.
            if (member == value)
                return;
            
            DisposableUtility.Dispose(ref member);
            // What is stored is the result of CopyAsReadOnly, not the caller's instance. A null
            // value just clears the secret.
            member = value == null ? null : SecureStringUtility.CopyAsReadOnly(value);
        }
        
        private void CookieManager_CookiesSet(object sender, EventArgs e)
        {
            // The sender is this UserData, not the CookieManager that fired.
            EventHandlerUtility.Raise(CookiesChanged, this);                
        }

        #endregion // Private methods
    }

    #region UserLorvinixCredentials

    // Username and password encapsultion.
    public sealed class UserLorvinixCredentials : IDisposable
    {
        #region Private data members

        private readonly string m_strUserName;
        private readonly string m_strLocalAccount;
        private SecureString m_ssPassword;

        #endregion

        #region Public API

        public string LocalUserName
        {
            get
            {
                return (m_strLocalAccount.Length > 0) ? (m_strUserName + '+' + m_strLocalAccount) : m_strUserName;
            }
        }

        /// <summary>
        /// The user name used to log in, without any local account suffix.
        /// </summary>
        public string LogInUserName
        {
            get { return m_strUserName; }
        }

        internal string LocalAccount
        {
            get { return m_strLocalAccount; }
        }

        public SecureString Password
        {    
            get { return m_ssPassword; }
        }

        #endregion

        #region IDisposable implementatin
        
        public void Dispose()
        {
            DisposableUtility.Dispose(ref m_ssPassword);
        }
        
        #endregion // IDisposable

        #region Factory

        public static UserLorvinixCredentials Create(string userName, SecureString password)
        {
            if (userName == null)
                throw new ArgumentNullException("userName");
            
            string localAccount;            
            // userName is overwritten with the suffix removed before it is stored.
            ParseLocalAccountSuffix(ref userName, out localAccount);

            return new UserLorvinixCredentials(userName, localAccount, password);
        }
        
        #endregion // Factory

        #region Constructor

        // Only used from the static creation helper.
        private UserLorvinixCredentials(string userName, string localAccount, SecureString password)
        {
            m_strUserName = userName;
            m_strLocalAccount = localAccount;            
            // A null password is accepted, and Password then returns null.
            m_ssPassword = password == null ? null : SecureStringUtility.CopyAsReadOnly(password);            
        }

        #endregion        

        #region Private methods

        /// <summary>
        /// Static parser for local machine account user name.
        /// </summary>
        private static void ParseLocalAccountSuffix(ref string userName, out string localAccount)
        {
            int nIndexOfAt = userName.LastIndexOf('@');
            int nIndexOfPlus = userName.LastIndexOf('+');

            // A "+" after the "@" separates the local computer account from the user name.
            if (nIndexOfPlus != -1 && nIndexOfAt != -1 && nIndexOfPlus > nIndexOfAt)
            {
                // A trailing "+", as in "a@b+", yields an empty account, so LocalUserName then
                // returns just "a@b".
                localAccount = userName.Substring(nIndexOfPlus + 1); // get "Account" from "USER+Account"
                userName = userName.Substring(0, nIndexOfPlus);      // get "USER" from "USER+Account", update the reference
            }
            else
            {
                localAccount = "";
            }
        }

        #endregion
        
        /// <summary>
        /// Exposes the private parser to the rest of the assembly with the same ref/out contract.
        /// </summary>
        internal static void Test_ParseLocalAccountSuffix(ref string userName, out string localAccount)
        {
             ParseLocalAccountSuffix(ref userName, out localAccount);
        }
    }
    
    #endregion // UserLorvinixCredentials
}
