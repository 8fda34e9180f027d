/*
 * Tests the data helpers against real SQLite files kept in a temporary folder that is unique to
 * each test-class instance and removed on Dispose. The central case creates a versioned database,
 * upgrades its schema and reopens it. The other tests cover how connection strings and commands
 * are built from name/value pairs, how a connector reports SQL failures and rethrows them, how
 * nested transactions behave, recovery after a failed transaction start, and object-pool reuse.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SQLite;
using System.IO;
using Sytato.Utility;
using Sytato.Utility.Data;
using Xunit;

namespace Sytato.Utility.Tests
{
	public sealed class DataTests : IDisposable
	{
		/// <summary>
		/// The folder is only a path at this point; tests create it themselves or let
		/// LocalFileDatabase create it.
		/// </summary>
		readonly string m_folder = Path.Combine(Path.GetTempPath(), "DataTests-" + Guid.NewGuid().ToString("N"));

		public void Dispose()
		{
			// The ObjectPool test never creates the folder, and Directory.Delete would throw on a
			// missing one.
			if (Directory.Exists(m_folder))
				Directory.Delete(m_folder, true);
		}

		static SQLiteConnection CreateConnection(string path) => new SQLiteConnection("Data Source=" + path + ";Journal Mode=Truncate");

		/// <summary>
		/// The version query reads the stored version, and the step function returns SQL that moves
		/// it on by one. Version 1 gets a script that adds column y and sets the version to 2; any
		/// other version gets null.
		/// </summary>
		static bool Upgrade(IConnector conn, int version)
			=> conn.UpgradeDatabase(version, "select Version from Info;", v => v == 1 ? "alter table t add column y; update Info set Version = 2;" : null);

		[Fact]
		public void LocalFileDatabaseIsCreatedUpgradedAndReopened()
		{
			string path = Path.Combine(m_folder, "sub", "x.db");
			// The creation callback stores version 1, then the upgrade to 2 runs. The query below
			// fails unless column y exists, and it counts 0 because t is empty.
			using (var db = new LocalFileDatabase(path, CreateConnection, c => Upgrade(c, 2),
				c => c.ExecuteNonQuery("create table Info (Version int); insert into Info values (@Version); create table t (x);", "Version", 1)))
			using (IConnector conn = db.CreateConnector())
			using (conn.OpenConnection())
			{
				Assert.Equal(0L, conn.ExecuteScalar<long>("select count(*) from t where y is null"));
			}

			Assert.True(File.Exists(path));
			// The ".create" path must not remain once construction has finished.
			Assert.False(File.Exists(path + ".create"));

			int seenVersion = 0;
			// Opening the file again must not run creation, since that callback throws. The
			// upgrade callback only records the stored version, which is 2 after the first open.
			using (new LocalFileDatabase(path, CreateConnection, c => (seenVersion = c.ExecuteScalar<int>("select Version from Info")) != 0, c => throw new InvalidOperationException("created again")))
				Assert.Equal(2, seenVersion);

			// A target of 1 is below the stored 2, so the constructor throws.
			Assert.Throws<DatabaseFutureSchemaVersionException>(() => new LocalFileDatabase(path, CreateConnection, c => Upgrade(c, 1), c => { }));
		}

		[Fact]
		public void LocalFileDatabaseRequiresTruncateJournalMode()
		{
			string path = Path.Combine(m_folder, "wal.db");
			// This connection string sets no journal mode, and the constructor rejects it.
			Assert.Throws<InvalidOperationException>(() => new LocalFileDatabase(path, p => new SQLiteConnection("Data Source=" + p), c => true, c => { }));
		}

		[Fact]
		public void LocalFileDatabaseIsCreatedWithMemoryJournalMode()
		{
			string path = Path.Combine(m_folder, "memory.db");
			using (new LocalFileDatabase(path, p => new SQLiteConnection("Data Source=" + p + ";Journal Mode=Memory"), c => true, c => { }))
				Assert.True(File.Exists(path));
		}

		[Fact]
		public void ConnectionUtilityBuildsConnectionStringsAndCommands()
		{
			Assert.Equal("Data Source=a.db;Version=3", ConnectionUtility.CreateConnectionString("Data Source", "a.db", "Version", 3));
			Assert.Equal("Data Source=\"my db\"", ConnectionUtility.CreateConnectionString("Data Source", "my db"));
			// Arguments come in name/value pairs, so an odd count throws.
			Assert.Throws<ArgumentException>(() => ConnectionUtility.CreateConnectionString("Data Source", "a.db", "Version"));

			Directory.CreateDirectory(m_folder);
			using (var connection = CreateConnection(Path.Combine(m_folder, "u6.db")))
			{
				connection.Open();
				// Parameter a is 41, so the query returns 42. SQLite hands integers back as long.
				Assert.Equal(42L, ConnectionUtility.ExecuteScalar<long>(connection, "select @a + 1;", "a", 41));
				Assert.Throws<ArgumentException>(() => ConnectionUtility.CreateCommand(connection, "select @a;", "a"));
			}
		}

		[Fact]
		public void ExceptionHandlingConnectorReportsThenRethrows()
		{
			Directory.CreateDirectory(m_folder);
			var reports = new List<Tuple<DbException, string>>();
			// The handler receives the DbException together with the SQL text, and the exception
			// still propagates to the caller.
			using (var conn = new ExceptionHandlingConnector(new Connector(CreateConnection(Path.Combine(m_folder, "u7.db"))), (ex, sql) => reports.Add(Tuple.Create(ex, sql))))
			using (conn.OpenConnection())
			{
				var thrown = Assert.Throws<SQLiteException>(() => conn.ExecuteNonQuery("insert into missing values (1);"));
				Assert.Same(thrown, Assert.Single(reports).Item1);
				Assert.Equal("insert into missing values (1);", reports[0].Item2);
			}
		}

		[Fact]
		public void ConnectorTransactionsCommitOrRollBack()
		{
			Directory.CreateDirectory(m_folder);
			using (var conn = new Connector(CreateConnection(Path.Combine(m_folder, "tx.db"))))
			using (conn.OpenConnection())
			{
				conn.ExecuteNonQuery("create table t (x);");
				// Disposing the transaction without committing rolls the insert back.
				using (conn.BeginTransaction())
					conn.ExecuteNonQuery("insert into t values (1);");
				Assert.Equal(0L, conn.ExecuteScalar<long>("select count(*) from t;"));

				// The inner and outer commits both keep row 2. The earlier row was rolled back, so
				// "select x" returns only 2.
				using (conn.BeginTransaction())
				{
					using (conn.BeginTransaction())
					{
						conn.ExecuteNonQuery("insert into t values (2);");
						conn.CommitTransaction();
					}
					conn.CommitTransaction();
				}
				Assert.Equal(2L, conn.ExecuteScalar<long>("select x from t;"));
			}
		}

		[Fact]
		public void PriorityConnectorReleasesMonitorWhenTransactionCannotBegin()
		{
			string folder = Path.Combine(m_folder, "later");
			// The "later" folder does not exist yet, so the first BeginTransaction fails. Once the
			// folder is created, a second call on the same connector has to succeed.
			using (var conn = new PriorityConnector(new Threading.PriorityMonitor(), 0, new Connector(CreateConnection(Path.Combine(folder, "p.db")))))
			{
				Assert.ThrowsAny<DbException>(() => conn.BeginTransaction());
				Directory.CreateDirectory(folder);
				using (conn.BeginTransaction())
					conn.ExecuteNonQuery("create table t (x);");
			}
		}

		[Fact]
		public void ObjectPoolReusesReturnedObjectsAndFailsWhenExhausted()
		{
			// With MaxActive 1 and Fail, a second borrow throws. The returned object is kept idle
			// (MaxIdle 1) and handed out again.
			var pool = new ObjectPool<MemoryStream>(new DisposablePoolableObjectFactoryForTest(), new ObjectPoolConfig { MaxActive = 1, MaxIdle = 1, WhenExhaustedAction = WhenExhaustedAction.Fail });
			var first = pool.BorrowObject();
			Assert.Throws<InvalidOperationException>(() => pool.BorrowObject());
			pool.ReturnObject(first);
			Assert.Same(first, pool.BorrowObject());
		}

		/// <summary>
		/// ValidateObject always accepts, so returned streams are reused; DestroyObject disposes
		/// them.
		/// </summary>
		sealed class DisposablePoolableObjectFactoryForTest : IPoolableObjectFactory<MemoryStream>
		{
			public MemoryStream MakeObject(ObjectPool<MemoryStream> pool) => new MemoryStream();
			public void ActivateObject(MemoryStream obj) { }
			public void DeactivateObject(MemoryStream obj) { }
			public bool ValidateObject(MemoryStream obj) => true;
			public void DestroyObject(MemoryStream obj) => obj.Dispose();
		}
	}
}
