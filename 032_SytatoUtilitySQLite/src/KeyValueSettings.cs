using System.Data;
using Sytato.Utility.SQLite;

namespace Sytato.Utility.Data
{
	/// <summary>
	/// Named string settings kept in a small SQLite key/value table ("{name}.db" under the factory's base path).
	/// It lives in Sytato.Utility.SQLite because it opens SQLite connections, which Sytato.Utility cannot.
	/// </summary>
	public abstract class KeyValueSettings
	{
		/// <summary>
		/// Opens (creating when missing) the settings database of the given name.
		/// </summary>
		protected KeyValueSettings(IConnectorProviderFactory connectorProviderFactory, string name)
		{
			m_database = connectorProviderFactory.GetProviderForPath(name + ".db", SQLiteUtility.CreateDefaultConnection,
				conn => conn.ExecuteScalar<long>(c_strSqlCountTables) == 1,
				conn => conn.ExecuteNonQuery(c_strSqlCreateTable),
				SQLiteUtility.IsDatabaseCorrupt);
		}

		/// <summary>
		/// Reads the value stored under the key.
		/// </summary>
		protected bool TryGetStringValue(string key, out string value)
		{
			using (var conn = m_database.CreateConnector())
			using (conn.OpenConnection())
			using (IDataReader reader = conn.ExecuteReader(c_strSqlGetValue, "Key", key))
			{
				bool found = reader.Read();
				value = found ? reader.GetString(0) : null;
				return found;
			}
		}

		/// <summary>
		/// Stores the value under the key, replacing any earlier one.
		/// </summary>
		protected void SetStringValue(string key, string value)
		{
			using (var conn = m_database.CreateConnector())
			using (conn.OpenConnection())
				conn.ExecuteNonQuery(c_strSqlSetValue, "Key", key, "Value", value);
		}

		const string c_strSqlCountTables = "select count(*) from sqlite_master where type = 'table' and name = 'KeyValues';";
		const string c_strSqlCreateTable = "create table KeyValues (Key text primary key not null, Value text not null);";
		const string c_strSqlGetValue = "select Value from KeyValues where Key = @Key;";
		const string c_strSqlSetValue = "insert or replace into KeyValues (Key, Value) values (@Key, @Value);";

		readonly IConnectorProvider m_database;
	}
}
