/*
 * Tests two SQLite helpers against real database files in a temporary folder that each instance's
 * constructor creates and Dispose deletes with its contents. One test checks that corruption
 * detection tells a garbage file from a freshly created database. The other checks that LIKE
 * wildcards are escaped.
 */
using System;
using System.IO;
using Sytato.Utility.Data;
using Sytato.Utility.SQLite;
using Xunit;

namespace Sytato.Utility.SQLite.Tests
{
	public sealed class SQLiteUtilityTests : IDisposable
	{
		readonly string m_folder = Path.Combine(Path.GetTempPath(), "SQLiteUtilityTests-" + Guid.NewGuid().ToString("N"));

		public SQLiteUtilityTests() => Directory.CreateDirectory(m_folder);

		public void Dispose() => Directory.Delete(m_folder, true);

		[Fact]
		public void IsDatabaseCorruptTellsGarbageFromADatabase()
		{
			string garbage = Path.Combine(m_folder, "garbage.db");
			File.WriteAllText(garbage, new string('x', 4096));
			Assert.True(SQLiteUtility.IsDatabaseCorrupt(garbage));

			string good = Path.Combine(m_folder, "good.db");
			SQLiteUtility.CreateLocalFileDatabase(good, c => true, c => c.ExecuteNonQuery("create table t (x);")).Dispose();
			Assert.False(SQLiteUtility.IsDatabaseCorrupt(good));
		}

		[Fact]
		public void EscapeLikeParameterMatchesLiterally()
		{
			Assert.Equal(@"50\%\_x", SQLiteUtility.EscapeLikeParameter("50%_x"));

			// Unescaped, the pattern 50%_x would match all three rows, because % and _ are
			// wildcards. Escaped, and with escape '\', only the literal row counts, giving 1.
			using (var db = SQLiteUtility.CreateLocalFileDatabase(Path.Combine(m_folder, "like.db"), c => true,
				c => c.ExecuteNonQuery("create table t (x text); insert into t values ('50%_x'), ('50ab_x'), ('50%-x');")))
			using (IConnector conn = db.CreateConnector())
			using (conn.OpenConnection())
				Assert.Equal(1L, conn.ExecuteScalar<long>(@"select count(*) from t where x like @p escape '\';", "p", SQLiteUtility.EscapeLikeParameter("50%_x")));
		}
	}
}
