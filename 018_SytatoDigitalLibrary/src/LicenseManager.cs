using System;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.SQLite;

namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// Manages product licenses and the pending products stored in the local license manager folder.
	/// </summary>
	[ObjectiveCVisible]
	public sealed class LicenseManager : IDisposable
	{
		#region Private constants

		/// <summary>
		/// Stored product files are renamed to random names in this subfolder, and those names are
		/// what the Products table keys on.
		/// </summary>
		private const string c_strProductsDatabaseFilename = "Products.db";
		private const string c_strProductsFolder = "Products";
		/// <summary>
		/// Must match the highest version GetUpgradeSql can reach; CreateDatabase writes it to Info
		/// for a fresh database.
		/// </summary>
		private const int c_nSchemaVersion = 2;

		/// <summary>
		/// The Data table always holds exactly one row, so the LicensesLastRemoved query reads that
		/// single row.
		/// </summary>
		private const string c_strSqlCreateTables =
			@"
			create table Info (
				Version integer not null
				);

			create table Data (
				LicensesLastRemoved text
				);

			insert into Data(LicensesLastRemoved) values(null);

			create table Products (
				FileName text not null primary key,
				ProductId text,
				SerialNumber text,
				SerialNumberDate datetime
				);";

		private const string c_strSqlGetInfo = "select Version from Info limit 1;";
		private const string c_strSqlSetInfo = "insert into Info (Version) values (@Version);";

		private const string c_strSqlInsertProduct = "insert into Products(FileName) values (@FileName);";
		private const string c_strGetLicensesLastRemoved = "select LicensesLastRemoved from Data limit 1;";

		#endregion

		#region Private Static Data Members

		private static Sytato.Utility.Logging.Logger Log = Sytato.Utility.Logging.LogManager.GetLogger("LicenseManager");

		#endregion

		#region Private data members

		private readonly string m_strLicenseManagerFolder;
		private LocalFileDatabase m_db;
		private SafeLicenseManagerCoreHandle m_core;

		#endregion

		#region Constructors

		/// <param name="strLicenseManagerFolder">Path to local folder where we can write stuff (our db, key files, zip files, etc.).</param>
		/// <param name="strSharedProductsFolder">Path to shared folder where zip files will be put.</param>
		public LicenseManager(string strLicenseManagerFolder, string strSharedProductsFolder)
		{
			if (strLicenseManagerFolder == null)
				throw new ArgumentNullException("strLicenseManagerFolder");

			if (strSharedProductsFolder == null)
				throw new ArgumentNullException("strSharedProductsFolder");

			if (!Directory.Exists(strLicenseManagerFolder))
				throw new InvalidOperationException("License manager folder does not exist: " + strLicenseManagerFolder);

			m_strLicenseManagerFolder = strLicenseManagerFolder;

			Log.Info("Opening LicenseManager in {0}; products folder is {1}", m_strLicenseManagerFolder, strSharedProductsFolder);

			// The core is created before the database because CreateConnection asks the core for
			// the database password.
			m_core = NativeMethods.LicenseManagerCore_New(strLicenseManagerFolder);

			string strDatabasePath = Path.Combine(strLicenseManagerFolder, c_strProductsDatabaseFilename);

			// Opening, upgrading, creating and corruption checks are all delegated to
			// LocalFileDatabase through these callbacks.
			m_db = new LocalFileDatabase(strDatabasePath, new LocalFileDatabaseSettings(
				path => CreateConnection(path),
				conn => LocalFileDatabaseUtility.UpgradeDatabase(conn, c_nSchemaVersion, c_strSqlGetInfo, GetUpgradeSql),
				CreateDatabase,
				SQLiteUtility.IsDatabaseCorrupt));

			// Move any new products from the shared folder into the local products folder.
			if (Directory.Exists(strSharedProductsFolder))
				AddNewPendingProducts(strSharedProductsFolder);

			// Loading runs last, after pending products from the shared folder have been moved and
			// recorded.
			NativeMethods.LicenseManagerCore_LoadCore(m_core);
		}

		#endregion

		#region Public static methods

		#region Initialize

		static void Initialize()
		{
			Initialize1("Read this code");
		}

		static void Initialize1(string burmaShaveMessage)
		{
			Initialize2("the easy way:");
		}

		static void Initialize2(string burmaShaveMessage)
		{
			Initialize3("With comments");
		}

		static void Initialize3(string burmaShaveMessage)
		{
			Initialize4("in it!");
		}

		static void Initialize4(string burmaShaveMessage)
		{
			Initialize5("Don't delay");
		}

		static void Initialize5(string burmaShaveMessage)
		{
			new Uri("https://www.bookvendor.example/jobs");
		}

		#endregion

		#endregion

		#region Public methods

		public IntPtr UnsafeGetCore()
		{
			// The raw handle stays valid only while this manager holds m_core; disposing or
			// replacing the core leaves it dangling.
			return GetCore().DangerousGetHandle();
		}

		/// <summary>Get the long-lived Lorvinix user ID.</summary>
		public string LorvinixUserId
		{
			get { return NativeMethods.LicenseManagerCore_GetLorvinixUserIdCore(GetCore()); }
		}

		/// <summary>The VersionString element of the server's Licenses.xml.sec.</summary>
		public string ServerLicensesVersion
		{
			// A null from the core becomes an empty string, so callers never see null.
			get { return NativeMethods.LicenseManagerCore_GetServerLicensesVersionCore(GetCore()) ?? ""; }
		}

		/// <summary>The VersionString element of the current Licenses.xml.sec.</summary>
		public string LocalLicensesVersion
		{
			get { return NativeMethods.LicenseManagerCore_GetLocalLicensesVersionCore(GetCore()) ?? ""; }
		}

		/// <summary>Gets the key used for encryption of custom books.</summary>
		/// <param name="commerceId">Retrieves the commerce ID of the inserted custom book.</param>
		/// <param name="encryptionKey">Retrieves the encryption key of the inserted custom book.</param>
		/// <returns>True if personal books are enabled, false otherwise.</returns>
		/// <remarks>The encryption key is always 16 bytes long.</remarks>
		public bool GetPersonalBookBuilderKey(out string commerceId, out byte[] encryptionKey)
		{
			// The core fills a caller-supplied buffer and reports its length through the ref
			// argument, which must come back as 16.
			encryptionKey = new byte[16];
			int length = encryptionKey.Length;
			bool result = NativeMethods.LicenseManagerCore_GetPersonalBookBuilderKey(GetCore(), out commerceId, encryptionKey, ref length);
			Verify.IsTrue(length == encryptionKey.Length);
			return result;
		}

		/// <summary>
		/// Returns the timestamp for the last time a user's licenses were removed, or null if licenses
		/// haven't been removed.
		/// </summary>
		/// <exception cref="LocalFileDatabaseException">The database is corrupt.</exception>
		public string LicensesLastRemovedDate
		{
			get
			{
				using (IConnector conn = m_db.CreateConnector())
				using (conn.OpenConnection())
					return conn.ExecuteScalar<string>(c_strGetLicensesLastRemoved);
			}
		}

		/// <summary>If there are updated products for which licenses are required.</summary>
		public ReadOnlyCollection<PendingProduct> PendingProducts
		{
			get
			{
				// The count is read once, so the indices passed below run from 0 to count minus
				// one.
				int nCount = NativeMethods.LicenseManagerCore_GetPendingProductCountCore(GetCore());
				var vecReturn = new System.Collections.Generic.List<PendingProduct>(nCount);
				for (int i = 0; i < nCount; i++)
				{
					string strFileName;
					string strHardwareId;
					string strRequestedSerialNumber;
					int nExpireSeconds = 0;
					NativeMethods.LicenseManagerCore_GetPendingProductCore(GetCore(), i, out strFileName, out strHardwareId, out strRequestedSerialNumber, ref nExpireSeconds);

					// A negative seconds value from the core means no expiry and becomes null.
					TimeSpan? timeExpire = (nExpireSeconds < 0) ? null : (TimeSpan?)TimeSpan.FromSeconds(nExpireSeconds);

					vecReturn.Add(new PendingProduct(this, strFileName, strHardwareId, strRequestedSerialNumber ?? "", timeExpire));
				}
				return vecReturn.AsReadOnly();
			}
		}

		/// <summary>
		/// Passes the licenses read from the specified stream to the license manager core.
		/// </summary>
		public bool SetLicenses(Stream stream)
		{
			if (stream == null)
				throw new ArgumentNullException("stream");

			if (!stream.CanRead)
				throw new ArgumentException("The stream must be readable.", "stream");

			SafeLicenseManagerCoreHandle core = GetCore();
			// The core needs a seekable stream, so a forward-only stream is first copied into
			// memory.
			Stream streamSeekable = stream.CanSeek ? stream : StreamUtility.CopyToMemoryStream(stream);

			using (ManagedStreamProxy proxy = new ManagedStreamProxy(streamSeekable))
				return NativeMethods.LicenseManagerCore_SetLicensesCore(core, proxy.Handle);
		}

		/// <summary>
		/// Gets whether the inserted custom book is enabled (the commerce ID has been acquired by the LicenseManager).
		/// </summary>
		/// <remarks>
		/// The core must be loaded before this method is called.
		/// </remarks>
		public bool IsFeatureUnlocked(string strCommerceId)
		{
			return NativeMethods.LicenseManagerCore_IsFeatureUnlockedCore(GetCore(), strCommerceId);
		}

		public void Dispose()
		{
			// The database goes first because its connections take their password from the core.
			DisposableUtility.Dispose(ref m_db);
			DisposableUtility.Dispose(ref m_core);
		}

		public SafeLicenseManagerCoreHandle GetCore()
		{
			// A null or invalid handle counts as disposed, so every core call after Dispose throws
			// ObjectDisposedException.
			if (m_core == null || m_core.IsInvalid)
				throw new ObjectDisposedException(GetType().Name);

			return m_core;
		}

		#endregion

		#region Private methods

		/// <summary>
		/// The returned scope keeps the given objects reachable until it is disposed.
		/// </summary>
		Scope KeepAlive(params object[] objects)
		{
			return Scope.Create(() =>
				{
					foreach (object o in objects)
						GC.KeepAlive(o);
				});
		}

		void AddNewPendingProducts(string strSharedProductsFolder)
		{
			foreach (string strSourcePath in Directory.GetFiles(strSharedProductsFolder))
			{
				string strLicensesDirectory = Path.Combine(m_strLicenseManagerFolder, c_strProductsFolder);
				// The folder is created only when there is at least one file to move.
				Directory.CreateDirectory(strLicensesDirectory);

				// A random name avoids clashes between products that share a file name in the
				// shared folder.
				string strProductsFileName = Path.GetRandomFileName();

				string strDestinationPath = Path.Combine(strLicensesDirectory, strProductsFileName);

				bool bSucceeded = false;
				try
				{
					// A failed move is logged and skipped, so one bad file does not stop the
					// others and leaves no database row.
					File.Move(strSourcePath, strDestinationPath);
					bSucceeded = true;
				}
				catch (IOException e)
				{
					Log.Error("Couldn't move {0} to {1}: {2}", strSourcePath, strDestinationPath, e.Message);
				}

				if (bSucceeded)
				{
					using (IConnector conn = m_db.CreateConnector())
					using (conn.OpenConnection())
					{
						// The row is added only after the file has arrived, so every row names an
						// existing file.
						conn.ExecuteNonQuery(c_strSqlInsertProduct, "@FileName", strProductsFileName);
					}
				}
			}
		}

		IDbConnection CreateConnection(string strPath)
		{
			// Truncate mode empties the journal file instead of deleting it after each
			// transaction.
			const string c_strJournalMode = "Truncate";

			// Open the SQLite database connection.
			string strConnectionString = ConnectionUtility.CreateConnectionString(
				"Data Source", strPath,
				"Default Timeout", SQLiteUtility.DefaultTimeout,
				"Password", NativeMethods.LicenseManagerCore_GetDatabaseEncryptionKey(GetCore()),
				"Journal Mode", c_strJournalMode);

			return SQLiteUtility.CreateConnection(strConnectionString);
		}

		void UnsafeSetCore(IntPtr pNewCore)
		{
			// The new handle is checked before the old one is released, so a failure leaves the
			// current core in place.
			var core = NativeMethods.LicenseManagerCore_ToLicenseManagerCore(GetCore(), pNewCore);
			Verify.IsFalse(core.IsInvalid);
			DisposableUtility.Dispose(ref m_core);
			m_core = core;
		}

		static void CreateDatabase(IConnector conn)
		{
			conn.ExecuteNonQuery(c_strSqlCreateTables);
			conn.ExecuteNonQuery(c_strSqlSetInfo, "Version", c_nSchemaVersion);
		}

		/// <summary>
		/// Returns the script that raises version n to n+1; null means no upgrade step exists for
		/// that version.
		/// </summary>
		static string GetUpgradeSql(int nVersion)
		{
			switch (nVersion)
			{
				case 1:
					return @"
						create table Data (
							LicensesLastRemoved text
							);

						insert into Data(LicensesLastRemoved) values(null);

						update Info set Version = 2;
						";

				default:
					return null;
			}
		}

		#endregion

	}
}
