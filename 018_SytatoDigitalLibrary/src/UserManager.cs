/*
 * Keeps local user records in a SQLite database named UserManager.db inside the given folder: each
 * row holds a Lorvinix ID, a user name, a protected password blob and a last-used time, and
 * cookies sit in a separate table. Every user ID gets one cached UserData in a dictionary guarded
 * by a lock. LoadUser reads a row and its cookies, fills that UserData and wraps it in a User. The
 * write methods update the database first and then the cached UserData. Passwords and OAuth tokens
 * are protected together into one Base64 blob that starts with a version marker, and cookie
 * changes raised by UserData are written back through an event handler.
 */
using Sytato.DigitalLibrary;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.Json;
using Sytato.Utility.Logging;
using Sytato.Utility.Net;
using Sytato.Utility.SQLite;
using Sytato.Utility.Security;
using Sytato.Utility.Security.Cryptography;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Security;
using System.Text;

namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// Manages Local User information.
	/// </summary>
	[ObjectiveCVisible]
	public sealed class UserManager : DisposableService
	{
		/// <summary>
		/// Guards m_dictUserData and every change made to a cached UserData; GetUserData relies on
		/// its callers holding it.
		/// </summary>
		private readonly object m_objLock = new object();
		/// <summary>
		/// One UserData per user ID, shared by every User built for that ID, so a change made
		/// through one User is seen by the others. It is set to null on dispose.
		/// </summary>
		private Dictionary<string, UserData> m_dictUserData = new Dictionary<string, UserData>();

		/// <summary>
		/// Creates the schema at version 4 in one pass, so a new database needs none of the scripts
		/// from GetUpgradeSql.
		/// </summary>
		private const string c_strSqlCreateTables = @"
			create table Info (
				Version integer not null
				);

			create table Users (
				UserId text not null primary key,
				LorvinixId text,
				LorvinixUserName text,
				LorvinixPassword text,
				LastUsed datetime not null				
				);

			create table Cookies (
				UserId text not null,
				Uri text not null,
				CookieHeader text not null
			);
			create unique index Cookies_UserIdUri on Cookies(UserId, Uri);
			";

		private const string c_strSqlGetInfo = @"select Version from Info limit 1;";
		private const string c_strSqlSetInfo = @"insert into Info (Version) values (@Version);";

		/// <summary>
		/// Used by LoadUser when it is given a null user ID; it returns the row with the latest
		/// LastUsed.
		/// </summary>
		private const string c_strSqlGetLastUser = @"
			select UserId, LorvinixId, LorvinixUserName, LorvinixPassword, LastUsed
			from Users
			order by LastUsed desc
			limit 1;";

		private const string c_strSqlGetUser = @"
			select UserId, LorvinixId, LorvinixUserName, LorvinixPassword, LastUsed
			from Users
			where UserId = @UserId
			limit 1;";

		private const string c_strSqlInsertUser = @"
			insert into Users(UserId, LastUsed)
			values(@UserId, @LastUsed);";

		private const string c_strSqlSetLastUsed = @"
			update Users
			set LastUsed = @LastUsed
			where UserId = @UserId;";

		/// <summary>
		/// LorvinixId is stored as "lorvinixId|localAccount", so callers must pass the combined value to
		/// find a match.
		/// </summary>
		private const string c_strSqlGetUserIdForLorvinixId = @"select UserId from Users where LorvinixId = @LorvinixId;";
		/// <summary>
		/// Finds a row that has never been bound to a Lorvinix ID, so it can be taken over instead of
		/// creating a new one.
		/// </summary>
		private const string c_strSqlGetUserIdForNullLorvinixId = @"select UserId from Users where LorvinixId is null;";

		private const string c_strSqlSetLorvinixId = @"update Users set LorvinixId = @LorvinixId where UserId = @UserId;";

		private const string c_strSqlSetLorvinixCredentials = @"
			update Users
			set LorvinixUserName = @LorvinixUserName, LorvinixPassword = @LorvinixPassword
			where UserId = @UserId;";

		private const string c_strSqlSetLorvinixPassword = @"
			update Users
			set LorvinixPassword = @LorvinixPassword
			where UserId = @UserId;";

		private const string c_strSqlDeletePassword = @"
			update Users
			set LorvinixPassword = NULL
			where UserId = @UserId;";

		private const string c_strSqlDeleteCookies =
			@"delete from Cookies where UserId = @UserId;";
		private const string c_strSqlInsertCookie =
			@"insert into Cookies(UserId, Uri, CookieHeader) values(@UserId, @Uri, @CookieHeader);";
		private const string c_strSqlGetCookies =
			@"select Uri, CookieHeader from Cookies where UserId = @UserId;";

		/// <summary>
		/// Must match the version that the last script in GetUpgradeSql writes into Info, and the
		/// version that CreateNewDatabase stores.
		/// </summary>
		private const int c_nCurrentSchemaVersion = 4;

		/// <summary>
		/// The first three bytes of a decoded password blob; the byte after them is the encoding
		/// version as an ASCII digit.
		/// </summary>
		private static readonly byte[] s_passwordEncodingVersionIdentifier = new byte[] {
			(byte)'L', (byte)'E', (byte)'S' };
		private static readonly Logger Log = LogManager.GetLogger("UserManager");

		/// <summary>
		/// This value goes into the marker as one ASCII digit, which is why
		/// GetCurrentPasswordEncodingVersionMarker requires it to be below 10.
		/// </summary>
		private const byte c_currentPasswordEncodingVersion = 3; // update me whenever you create a new scheme. This alwasy moves forward never backwards in time

		/*********************************************************************
		 * Methods
		 *********************************************************************/
		/*================================================================
		 * Constructors
		 *================================================================*/

		public UserManager(string strUserManagerFolder)
		{
			// The folder must already exist, because the constructor does not create it;
			// CreateCommon creates its Users subfolder before calling here.
			if(strUserManagerFolder == null)
				throw new ArgumentNullException("strUserManagerFolder");

			Log.Info("Opening UserManager in {0}.", strUserManagerFolder);

			DirectoryInfo dirUserManager = new DirectoryInfo(strUserManagerFolder);
			if(!dirUserManager.Exists)
				throw new InvalidOperationException("User Manager folder does not exist: " + strUserManagerFolder);

			m_strUserManagerFolder = strUserManagerFolder;
			string dbFilename = Path.Combine(dirUserManager.FullName, "UserManager.db");
			// The first callback upgrades an existing file by reading Version from Info and
			// running the scripts from GetUpgradeSql; the second builds a new file.
			m_db = SQLiteUtility.CreateLocalFileDatabase(dbFilename,
				conn => conn.UpgradeDatabase(c_nCurrentSchemaVersion, c_strSqlGetInfo, GetUpgradeSql),
				CreateNewDatabase);
		}

		private readonly string m_strUserManagerFolder;
		private LocalFileDatabase m_db;

		internal string UserManagerFolder
		{
			get { return m_strUserManagerFolder; }
		}

		private static string GetUpgradeSql(int nCurrentVersion)
		{
			// The key is the version the database has now. Each script brings it up one step and
			// writes the new version into Info itself, so a version 2 database goes through 2 to 3
			// and then 3 to 4.
			switch(nCurrentVersion)
			{
			case 2:
				return @"
						create table Cookies (
							UserId text not null,
							Uri text not null,
							CookieHeader text not null
						);
						create index Cookies_UserId on Cookies(UserId);
						update Info set Version = 3;
					";
			// Version 4 replaces the plain index with a unique index on (UserId, Uri), so a user
			// can store at most one cookie header per URI.
			case 3:
				return @"
						drop index Cookies_UserId;
						create unique index Cookies_UserIdUri on Cookies(UserId, Uri);
						update Info set Version = 4;
					";
			}
			// No script exists for any other version, including 4.
			return null;
		}

		private static void CreateNewDatabase(IConnector conn)
		{
			conn.ExecuteNonQuery(c_strSqlCreateTables);
			conn.ExecuteNonQuery(c_strSqlSetInfo, "Version", c_nCurrentSchemaVersion);
		}

		/*================================================================
		 * Methods
		 *================================================================*/

		public User GetUser(string strId)
		{
			return LoadUser(strId, false);
		}

		public User GetLastUser()
		{
			return LoadUser(null, false);
		}

		/// <summary>
		/// Adds a row with only UserId and LastUsed; the Lorvinix ID and credentials are set
		/// afterwards by the caller.
		/// </summary>
		public User CreateNewUser(string lorvinixId, string localAccount)
		{
			// local account can be passed in as null, in which case only lorvinix id will be
			// used to create the new user.
			string userId;
			// With no local account, the ID is a random file-name-safe string. Otherwise every
			// character that is invalid in a file name becomes '_', and the Lorvinix ID is
			// appended: local account "a/b" with Lorvinix ID "L1" gives "a_b_L1".
			if(String.IsNullOrEmpty(localAccount))
			{
				userId = Path.GetRandomFileName();
			}
			else
			{
				userId = Path.GetInvalidFileNameChars().Aggregate(localAccount, (current, c) => current.Replace(c, '_')) + "_" + lorvinixId;
			}

			Log.Info("Creating new user '{0}'.", userId);

			UserData userData;
			// The cached UserData is created before the row exists, so the User returned below
			// shares it with any later LoadUser for this ID.
			lock(m_objLock)
			{
				userData = GetUserData(userId);
			}

			User user = new User(this, userData);

			using(var conn = m_db.CreateConnector())
			{
				using(conn.OpenConnection())
				{
					// UserId is the primary key, so a second call with the same local account and
					// Lorvinix ID makes this insert fail.
					conn.ExecuteNonQuery(c_strSqlInsertUser, "UserId", userId, "LastUsed", DateTime.UtcNow);
				}
			}

			return user;
		}

		public User GetOrCreateUserForLorvinixId(string lorvinixId, UserLorvinixCredentials credentials, bool setLastUsed = true)
		{
			bool createdNewUser;
			return GetOrCreateUserForLorvinixId(lorvinixId, credentials, out createdNewUser, setLastUsed);
		}

		/// <summary>
		/// Links to the user found for the Lorvinix ID, or else takes over or creates one, and then
		/// always overwrites the stored user name and encrypted password.
		/// </summary>
		public User GetOrCreateUserForLorvinixId(string lorvinixId, UserLorvinixCredentials credentials, out bool createdNewUser, bool setLastUsed = true)
		{
			// Lorvinix ID remains the same for the same DAAS user. DAAS user should have one Lorvinix ID
			// and the Lorvinix ID should be one DAAS user.
			// Lorvinix user name and password are tied to a DAAS user and can change over time.
			if(lorvinixId == null) throw new ArgumentNullException("lorvinixId");
			if(credentials == null) throw new ArgumentNullException("credentials");

			using(var conn = m_db.CreateConnector())
			{
				using(conn.OpenConnection())
				{
					// The lookup and the credential write share one open connection; CreateNewUser
					// and LoadUser still open their own.
					var user = GetOrCreateUserForLorvinixId(conn, lorvinixId, credentials.LocalAccount, out createdNewUser, setLastUsed);

					// This runs for both found and new users, so the stored user name and password
					// always match the credentials passed in.
					SetLorvinixCredentials(conn, user, credentials.LocalUserName, credentials.Password);

					return user;
				}
			}
		}

		public IReadOnlyList<User> GetAllUsers()
		{
			using(var conn = m_db.CreateConnector())
			{
				using(conn.OpenConnection())
				{
					// Each ID is loaded through LoadUser with setLastUsed false, so listing the
					// users leaves their LastUsed order as it is.
					using(var rd = conn.ExecuteReader(@"select UserId from Users"))
					{
						return rd.ReadToEnd(record =>
						{
							return LoadUser(record.GetValue<string>(0), false);
						});
					}
				}
			}
		}

		public static UserManager CreateCommon(string path)
		{
			var directory = Path.Combine(path, "Users");
			Directory.CreateDirectory(directory);
			return new UserManager(directory);
		}

		/// <summary>
		/// Lookup order: the exact "lorvinixId|localAccount" key, then the bare lorvinixId written by
		/// older clients, then any user with no Lorvinix ID, and only then a new user.
		/// </summary>
		private User GetOrCreateUserForLorvinixId(IConnector conn, string lorvinixId, string localAccount, out bool createdNewUser, bool setLastUsed)
		{
			createdNewUser = false;

			// With a null local account, concatenation gives "L1|" for Lorvinix ID "L1", so this
			// step only finds rows that were written with an empty account part.
			var userId = conn.ExecuteScalar<string>(c_strSqlGetUserIdForLorvinixId,
				"LorvinixId", (lorvinixId + "|" + localAccount));

			if (null != userId)
			{
				return LoadUser(userId, setLastUsed);
			}
			else if (string.IsNullOrEmpty(localAccount))
			{
				// Case where older versions of Lorvinix set the lorvinix id without the local account.
				userId = conn.ExecuteScalar<string>(c_strSqlGetUserIdForLorvinixId,
					"LorvinixId", lorvinixId);
				if(null != userId)
					return LoadUser(userId, setLastUsed);
			}

			// A row with a null Lorvinix ID is reused before a new one is created. createdNewUser
			// is true only when no such row exists.
			userId = conn.ExecuteScalar<string>(c_strSqlGetUserIdForNullLorvinixId);
			createdNewUser = userId == null;

			// A new user gets LastUsed when it is inserted, so setLastUsed matters only for a
			// reused row.
			var user = createdNewUser ? CreateNewUser(lorvinixId, localAccount) : LoadUser(userId, setLastUsed);

			// This also rewrites a legacy bare Lorvinix ID into the combined form for any user
			// reached by this path.
			conn.ExecuteNonQuery(c_strSqlSetLorvinixId, "UserId", user.Id, "LorvinixId", (lorvinixId + "|" + localAccount));

			// The cache keeps only the bare Lorvinix ID, the part before '|', which is the same
			// value LoadUser takes from the stored column.
			lock(m_objLock)
				GetUserData(user.Id).LorvinixId = lorvinixId;

			return user;
		}

		private void SetLorvinixCredentials(IConnector conn, User user, string lorvinixUserName, SecureString lorvinixPassword)
		{
			// The user's current OAuth token and secret are encrypted back into the blob, so
			// replacing the password does not drop them. A null password produces a null blob,
			// which clears the column.
			string passworData = EncryptPasswordData(lorvinixPassword, user.OAuthAccessToken, user.OAuthAccessSecret);
			conn.ExecuteNonQuery(c_strSqlSetLorvinixCredentials, "UserId", user.Id, "LorvinixUserName", lorvinixUserName, "LorvinixPassword", passworData);

			lock(m_objLock)
			{
				var userData = GetUserData(user.Id);
				userData.LorvinixUserName = lorvinixUserName;
				userData.LorvinixPassword = lorvinixPassword;
			}
		}

		/// <summary>
		/// Only the database is cleared: the user's cookies and password go in one transaction,
		/// while the cached UserData keeps its cookie manager and password until the user is loaded
		/// again.
		/// </summary>
		public void InvalidateStoredCredentials(User user)
		{
			Log.Info("Clearing stored credentials for {0}.".FormatInvariant(user.Id));
			using (var conn = m_db.CreateConnector())
			using (conn.BeginTransaction())
			{
				conn.ExecuteNonQuery(c_strSqlDeleteCookies, "UserId", user.Id);
				conn.ExecuteNonQuery(c_strSqlDeletePassword, "UserId", user.Id);
				conn.CommitTransaction();
			}
		}

		/// <summary>
		/// All IDs are cleared in one transaction, so the changes are committed together. An empty
		/// sequence commits nothing.
		/// </summary>
		public void InvalidateStoredCredentialsForUsersWithIds(IEnumerable<string> userIds)
		{
			if (userIds == null)
				throw new ArgumentNullException("userIds");

			Log.Info("Clearing stored credentials for " + userIds.Join(", ") + ".");
			using (var conn = m_db.CreateConnector())
			using (conn.BeginTransaction())
			{
				foreach (var userId in userIds)
				{
					conn.ExecuteNonQuery(c_strSqlDeleteCookies, "UserId", userId);
					conn.ExecuteNonQuery(c_strSqlDeletePassword, "UserId", userId);
				}
				conn.CommitTransaction();
			}
		}

		/// <summary>
		/// The cookies are written to the database before the cached UserData gets the new manager.
		/// </summary>
		internal void SetCookieManager(string strUserId, CookieManager cookieManager)
		{
			using(var conn = m_db.CreateConnector())
			{
				using(conn.OpenConnection())
				{
					SaveCookies(conn, strUserId, cookieManager);
				}
			}

			lock(m_objLock)
				GetUserData(strUserId).SetCookieManager(cookieManager);
		}

		/// <summary>
		/// Only the password column is rewritten, with the password and tokens protected together.
		/// The cached UserData gets the new tokens, but its LorvinixPassword is left as it was.
		/// </summary>
		internal void SetAuthenticationTokens(string id, SecureString password, SecureString oAuthAccessToken, SecureString oAuthAccessSecret)
		{
			using(var conn = m_db.CreateConnector())
			{
				using(conn.OpenConnection())
				{
					var data = EncryptPasswordData(password, oAuthAccessToken, oAuthAccessSecret);
					conn.ExecuteNonQuery(c_strSqlSetLorvinixPassword, "UserId", id, "LorvinixPassword", data);
				}
			}

			lock(m_objLock)
			{
				var userData = GetUserData(id);
				userData.OAuthAccessToken = oAuthAccessToken;
				userData.OAuthAccessSecret = oAuthAccessSecret;
			}
		}

		protected override void Dispose(bool disposing)
		{
			try
			{
				if(disposing)
				{
					// Each handler is removed before its UserData is disposed, so no cookie event
					// can reach UserData_CookiesChanged while the database is being closed below.
					if(m_dictUserData != null)
					{
						foreach(var kvp in m_dictUserData)
						{
							var data = kvp.Value;
							data.CookiesChanged -= UserData_CookiesChanged;
							data.Dispose();
						}

						m_dictUserData = null;
					}

					DisposableUtility.Dispose(ref m_db);
				}
			}
			finally
			{
				base.Dispose(disposing);
			}
		}

		private User LoadUser(string userId, bool setLastUsed)
		{
			using(var conn = m_db.CreateConnector())
			{
				using(conn.OpenConnection())
				{
					string strLorvinixId, strLorvinixUserName, strEncryptedPassword;

					// A null userId selects the most recently used row, which is how GetLastUser
					// works. Either query returns at most one row, and no row gives null.
					using(var rd = conn.ExecuteReader(userId == null ? c_strSqlGetLastUser : c_strSqlGetUser, "UserId", userId))
					{
						if(!rd.Read())
							return null;

						userId = rd.GetValue<string>(0);
						strLorvinixId = rd.GetValue<string>(1);
						strLorvinixUserName = rd.GetValue<string>(2);
						strEncryptedPassword = rd.GetValue<string>(3);
						// LastUsed is read but not kept.
						rd.GetValue<DateTime?>(4);
					}

					CookieManager cookieManager;
					try
					{
						// Each cookie row becomes a header bound to its absolute URI. A
						// CookieException on load drops every saved cookie for this user rather
						// than failing the load, and the table keeps those rows until the next
						// save replaces them.
						using(var rdCookies = conn.ExecuteReader(c_strSqlGetCookies, "UserId", userId))
						{
							cookieManager = new CookieManager(rdCookies.ReadToEnd(r =>
							{
								Uri uri = new Uri(r.GetString(0));
								return new UriCookieHeader(uri, r.GetString(1));
							}));
						}
					}
					catch(CookieException ex)
					{
						Log.Error("Loading cookies failed; ignoring saved cookies: {0}", ex.Message);
						cookieManager = new CookieManager();
					}

					User user;
					// A null or unreadable blob gives null passwordData, and the password and both
					// tokens are then set to null.
					using (PasswordData passwordData = DecryptPasswordData(strEncryptedPassword))
					{
						lock(m_objLock)
						{
							UserData userData = GetUserData(userId);
							userData.SetCookieManager(cookieManager);
							// A stored value of "L1|acct" is cached as "L1"; a legacy bare "L1"
							// stays "L1".
							userData.LorvinixId = (null == strLorvinixId) ? null : strLorvinixId.Split('|')[0];
							userData.LorvinixUserName = strLorvinixUserName;
							userData.LorvinixPassword = (null == passwordData) ? null : passwordData.Password;
							userData.OAuthAccessToken = (null == passwordData) ? null : passwordData.OAuthAccessToken;
							userData.OAuthAccessSecret = (null == passwordData) ? null : passwordData.OAuthAccessSecret;
							user = new User(this, userData);
						}
					}

					// LastUsed is written only after the user has been built, so a row that fails
					// to load keeps its old time.
					if(setLastUsed)
						conn.ExecuteNonQuery(c_strSqlSetLastUsed, "LastUsed", DateTime.UtcNow, "UserId", user.Id);

					return user;
				}
			}
		}

		// Used to wrap the password and user's tokens
		// This class allows us to easily add more data to the wrapped object in the future
		private sealed class PasswordData : IDisposable
		{
			public SecureString Password { get; private set; }
			public SecureString OAuthAccessToken { get; private set; }
			public SecureString OAuthAccessSecret { get; private set; }

			/// <summary>
			/// The password and both tokens are serialized as one JSON object; missing tokens are
			/// written as null. This is the payload of encoding version 3.
			/// </summary>
			public static string ToPasswordString(SecureString password, SecureString oAuthAccessToken, SecureString oAuthAccessSecret)
			{
				return JsonUtility.ToJson(new Dto
				{
					Password = SecureStringUtility.ToString(password),
					Token = oAuthAccessToken == null ? null : SecureStringUtility.ToString(oAuthAccessToken),
					Secret = oAuthAccessSecret == null ? null : SecureStringUtility.ToString(oAuthAccessSecret)
				});
			}

			/// <summary>
			/// Versions 1 and 2 protected only the password, so the whole decrypted text is the
			/// password and no tokens exist.
			/// </summary>
			public static PasswordData FromPasswordString(string text)
			{
				return new PasswordData(SecureStringUtility.FromString(text), null, null);
			}

			/// <summary>
			/// Returns null when the text is not a JSON object of this shape, and
			/// DecryptPasswordData passes that null on.
			/// </summary>
			public static PasswordData FromPasswordDataString(string text)
			{
				SecureString password = null, oAuthAccessToken = null, oAuthAccessSecret = null;
				try
				{
					var dto = JsonUtility.FromJson<Dto>(text);
					if(dto != null)
					{
						password = SecureStringUtility.FromString(dto.Password);
						oAuthAccessToken = dto.Token == null ? null : SecureStringUtility.FromString(dto.Token);
						oAuthAccessSecret = dto.Secret == null ? null : SecureStringUtility.FromString(dto.Secret);
					}
					else
					{
						Log.Warn("Unable to parse password data.");
						return null;
					}
				}
				catch(JsonReaderException ex)
				{
					Log.Warn("Unable to parse password data. " + ex.Message);
					return null;
				}
				return new PasswordData(password, oAuthAccessToken, oAuthAccessSecret);
			}

			private PasswordData(SecureString password, SecureString oAuthAccessToken, SecureString oAuthAccessSecret)
			{
				this.Password = password;
				this.OAuthAccessToken = oAuthAccessToken;
				this.OAuthAccessSecret = oAuthAccessSecret;
			}

			public void Dispose()
			{
				Password.Dispose();
				OAuthAccessToken?.Dispose();
				OAuthAccessSecret?.Dispose();
			}

			private class Dto
			{
				public string Password { get; set; }
				public string Token { get; set; }
				public string Secret { get; set; }
			}
		}

		private static PasswordData DecryptPasswordData(string input)
		{
			if (null == input)
				return null;

			string strProtectedPassword;
			byte[] encodedBytesWithoutMarker;

			byte[] decoded;
			try 
			{
				// Text that is not Base64 means the stored blob is unreadable, and the user is
				// loaded with no password.
				decoded = Convert.FromBase64String(input); 
			}
			catch (FormatException fe)
			{
				Log.Warn("Couldn't convert from Base64 string: {0}", fe.Message);
				return null;
			}

			PasswordEncodingVersionInfo passwordEncodingVersionInfo = GetPasswordEncodingVersionInfoFromBytes(decoded);

			// Versions 2 and 3 share one layout: a 4-byte marker, 16 random entropy bytes, then
			// the protected string as UTF-8. For a version 3 blob, bytes 0 to 3 hold the prefix
			// and '3', bytes 4 to 19 the entropy, and the text starts at i = 4 + 16 = 20.
			switch (passwordEncodingVersionInfo.Version)
			{
				// A version 1 blob has no marker, so the original Base64 input is itself the
				// protected string and no entropy is used.
				case 1:
					strProtectedPassword = input;
					encodedBytesWithoutMarker = null;
					break;
				case 2:
				case 3:
					byte[] markerTemp = new byte[16];
					Array.Copy(decoded, passwordEncodingVersionInfo.MarkerLength, markerTemp, 0, markerTemp.Length);
					// The entropy is rebuilt in the same order EncryptPasswordData builds it: the
					// application bytes first, then the 16 random bytes read from the blob.
					encodedBytesWithoutMarker = ArrayUtility.Concatenate(
						GetApplicationEntropy(),
						markerTemp);

					int i = passwordEncodingVersionInfo.MarkerLength + markerTemp.Length;

					strProtectedPassword = Encoding.UTF8.GetString(decoded, i, decoded.Length - i);
					break;
				// A version digit above 3 comes from a newer encoder, and the user then loads with
				// no password.
				default:
					Log.Info("User's password data is from a future version: {0}", passwordEncodingVersionInfo.Version);
					return null;
			}

			string sAppData;
			try
			{
				sAppData = ProtectedDataUtility.Unprotect(strProtectedPassword, encodedBytesWithoutMarker);
			}
			catch (CryptographicException cex)
			{
				Log.Warn("Couldn't unprotect user's password data: {0}", cex.Message);
				return null;
			}

			// The format of the decrypted text depends on the version: only version 3 holds JSON
			// with tokens.
			switch (passwordEncodingVersionInfo.Version)
			{
				case 3:
					return PasswordData.FromPasswordDataString(sAppData);
				default:
					return PasswordData.FromPasswordString(sAppData);
			}
		}

		private static string EncryptPasswordData(SecureString password, SecureString oAuthAccessToken, SecureString oAuthAccessSecret)
		{
			// Fresh random entropy for each call means that protecting the same password twice
			// gives different blobs; the bytes are stored in the blob so DecryptPasswordData can
			// rebuild the entropy.
			byte[] randomEntropy = RandomNumberGeneratorUtility.GetBytes(16);
			byte[] applicationEntropy = ArrayUtility.Concatenate(
				GetApplicationEntropy(),
				randomEntropy
				);
			try
			{
				// A null password produces no blob, so any tokens passed with it are not stored
				// either.
				if (null != password)
				{
					string strProtectedPassword = ProtectedDataUtility.Protect(PasswordData.ToPasswordString(password, oAuthAccessToken, oAuthAccessSecret), applicationEntropy);

					// The layout written here is marker, random entropy, UTF-8 protected string,
					// which is what DecryptPasswordData reads for version 3.
					return Convert.ToBase64String(
						ArrayUtility.Concatenate(
							GetCurrentPasswordEncodingVersionMarker(),
							randomEntropy,
							Encoding.UTF8.GetBytes(strProtectedPassword)));
				}
			}
			catch (CryptographicException cex)
			{
				Log.Warn("Couldn't protect user's string {0}", cex.Message);
				if (cex.InnerException != null)
				{
					Log.Warn("Inner Exception is: {0}", cex.InnerException.Message);
				}
			}
			// Reached for a null password or a protection failure; callers then store NULL in the
			// password column.
			return null;
		}

		
		/// <summary>
		/// Every caller holds m_objLock around this, because the dictionary is not locked here. The
		/// UserData is created on first use and subscribed to CookiesChanged once, when it is
		/// added.
		/// </summary>
		private UserData GetUserData(string strUserId)
		{
			return m_dictUserData.GetOrAddValue(strUserId, () => 
			{
				var userData = new UserData(m_strUserManagerFolder, strUserId);
				userData.CookiesChanged += UserData_CookiesChanged; 
				return userData;
			});
		}

		/// <summary>
		/// Runs whenever a cached UserData reports changed cookies, and replaces that user's stored
		/// cookies with its current set.
		/// </summary>
		void UserData_CookiesChanged(object sender, EventArgs e)
		{
			UserData userData = (UserData)sender;
			using(var conn = m_db.CreateConnector())
			{
				SaveCookies(conn, userData.Id, userData.CookieManager);
			}
		}

		/// <summary>
		/// Deletes the user's cookie rows and inserts the current ones in one transaction, so the
		/// table ends up holding exactly the manager's cookies. Two cookies with the same absolute
		/// URI would break the unique (UserId, Uri) index and make an insert fail.
		/// </summary>
		private static void SaveCookies(IConnector conn, string strUserId, CookieManager cookieManager)
		{
			using(conn.BeginTransaction())
			{
				conn.ExecuteNonQuery(c_strSqlDeleteCookies, "UserId", strUserId);
				foreach(var h in cookieManager.GetCookies())
				{
					conn.ExecuteNonQuery(c_strSqlInsertCookie, "UserId", strUserId, "Uri", h.Uri.AbsoluteUri, "CookieHeader", h.CookieHeader);
				}
				conn.CommitTransaction();
			}
		}

		/// <summary>
		/// Yields the same fixed application bytes on every call, and both EncryptPasswordData and
		/// DecryptPasswordData put these bytes in front of the per-blob random entropy.
		/// </summary>
		private static byte[] GetApplicationEntropy()
		{
			using (Aes aesAppAlgor = Aes.Create())
			{
				byte[] keyEncrypted = Convert.FromBase64String("ENCRYPTED_APPLICATION_ENTROPY_BASE64");
				using (var decryptor = aesAppAlgor.CreateDecryptor(new byte[aesAppAlgor.BlockSize / 8], new byte[aesAppAlgor.BlockSize / 8]))
				{
					return decryptor.TransformFinalBlock(keyEncrypted, 0, keyEncrypted.Length);
				} 
			}
		}

		/// <summary>
		/// Describes a decoded blob: its encoding version and how many marker bytes come before the
		/// entropy.
		/// </summary>
		private class PasswordEncodingVersionInfo
		{
			public int Version { get; set; }
			public int MarkerLength { get; set; }
		}

		private static PasswordEncodingVersionInfo GetPasswordEncodingVersionInfoFromBytes(Byte[] bytes) 
		{
			// A marked blob needs more than 20 bytes, 4 for the marker and 16 for the entropy, and
			// it must start with the three-byte prefix.
			if (bytes.Length > 20
				&& bytes.Take(s_passwordEncodingVersionIdentifier.Length).SequenceEqual(s_passwordEncodingVersionIdentifier))
			{
				// The fourth byte is read as an ASCII digit: '3' gives 3. A value of 1 or less,
				// including any non-digit below '2', falls through and is treated as version 1.
				var versionNumber = (int)(bytes[3] - ('0' + 0));
				if (versionNumber > 1)
					return new PasswordEncodingVersionInfo { Version = versionNumber, MarkerLength = s_passwordEncodingVersionIdentifier.Length + 1 };
			}
			// An unmarked blob is version 1, with no marker bytes to skip.
			return new PasswordEncodingVersionInfo { Version = 1, MarkerLength = 0 };
		}

		private static byte[] GetCurrentPasswordEncodingVersionMarker()
		{
			Sytato.Utility.Verify.IsTrue(c_currentPasswordEncodingVersion < 10);

			// The marker is the three-byte prefix plus the version digit, giving 4 bytes for
			// version 3; GetPasswordEncodingVersionInfoFromBytes reads it back the same way.
			return s_passwordEncodingVersionIdentifier.Append((byte)('0' + c_currentPasswordEncodingVersion)).ToArray();
		}
	}
}
