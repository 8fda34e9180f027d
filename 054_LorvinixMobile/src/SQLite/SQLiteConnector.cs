using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using SQLitePCL;

namespace Lorvinix.Mobile.SQLite
{
	/// <summary>
	/// An open SQLite database file that runs SQL through <see cref="SQLiteDataReader"/>.
	/// </summary>
	public sealed class SQLiteConnector : IDisposable
	{
		readonly sqlite3 m_db;

		static SQLiteConnector()
		{
			Batteries_V2.Init();
		}

		public SQLiteConnector(string path)
		{
			int rc = SQLitePCL.raw.sqlite3_open(path, out m_db);
			if (rc != raw.SQLITE_OK)
				throw new SQLiteConnectorException(raw.sqlite3_errmsg(m_db), rc);
			// Each call of a store opens its own connection, from the UI and from background work alike: a statement
			// meeting another connection's write waits for it rather than failing with "database is locked".
			SQLitePCL.raw.sqlite3_busy_timeout(m_db, 5000);
		}

		/// <summary>
		/// Runs the statements of the SQL one after another as the reader moves through them (NextResult).
		/// parameterNamesAndValues alternates names (such as "@id") and values; each statement gets the ones it names.
		/// </summary>
		public IDataReader ExecuteReader(string sql, params object[] parameterNamesAndValues)
			=> new SQLiteDataReader(m_db, PrepareStatements(sql, parameterNamesAndValues ?? new object[0]), parameterNamesAndValues);

		public void Dispose() => m_db.Dispose();

		IEnumerable<sqlite3_stmt> PrepareStatements(string sql, object[] parameterNamesAndValues)
		{
			string remaining = sql;
			while (!string.IsNullOrWhiteSpace(remaining))
			{
				int rc = SQLitePCL.raw.sqlite3_prepare_v2(m_db, remaining, out sqlite3_stmt stmt, out remaining);
				if (rc != raw.SQLITE_OK)
					throw new SQLiteConnectorException(raw.sqlite3_errmsg(m_db), rc);
				if (stmt.IsInvalid)
					continue;

				for (int i = 0; i + 1 < parameterNamesAndValues.Length; i += 2)
				{
					int index = SQLitePCL.raw.sqlite3_bind_parameter_index(stmt, (string) parameterNamesAndValues[i]);
					if (index != 0)
						Bind(stmt, index, parameterNamesAndValues[i + 1]);
				}
				yield return stmt;
			}
		}

		static void Bind(sqlite3_stmt stmt, int index, object value)
		{
			switch (value)
			{
			case null:
				SQLitePCL.raw.sqlite3_bind_null(stmt, index);
				break;
			case string text:
				SQLitePCL.raw.sqlite3_bind_text(stmt, index, text);
				break;
			case byte[] blob:
				SQLitePCL.raw.sqlite3_bind_blob(stmt, index, blob);
				break;
			case double _:
			case float _:
			case decimal _:
				SQLitePCL.raw.sqlite3_bind_double(stmt, index, Convert.ToDouble(value, CultureInfo.InvariantCulture));
				break;
			case IConvertible convertible when !(value is DateTime):
				SQLitePCL.raw.sqlite3_bind_int64(stmt, index, convertible.ToInt64(CultureInfo.InvariantCulture));
				break;
			default:
				SQLitePCL.raw.sqlite3_bind_text(stmt, index, Convert.ToString(value, CultureInfo.InvariantCulture));
				break;
			}
		}
	}
}
