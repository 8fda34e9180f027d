using System;
using System.Data.SQLite;
using Sytato.Utility.Data;

namespace Sytato.DigitalLibrary
{
	public static class SQLiteUtility
	{
		/// <summary>
		/// Timeout in seconds: 24 * 60 * 60 = 86400, one day.
		/// </summary>
		public static int DefaultTimeout { get { return 24 * 60 * 60; } }

		/// <summary>
		/// Write connections use a truncated journal and full synchronous writes.
		/// </summary>
		public static string CreateConnectionString(string strDataSource)
		{
			return DoCreateConnectionString(strDataSource,
											"Journal Mode", "Truncate",
											"Synchronous", "Full");
		}

		/// <summary>
		/// Read-only connections keep the journal in memory, since they never write.
		/// </summary>
		public static string CreateReadOnlyConnectionString(this string strDataSource)
		{
			return DoCreateConnectionString(strDataSource,
										    "Journal Mode", "memory",
											"Read Only", true);
		}

		/// <summary>
		/// Hands on to <see cref="Sytato.Utility.SQLite.SQLiteUtility.EscapeLikeParameter"/>, which this class hides
		/// from code in this namespace.
		/// </summary>
		public static string EscapeLikeParameter(string strValue)
		{
			return Sytato.Utility.SQLite.SQLiteUtility.EscapeLikeParameter(strValue);
		}

		/// <summary>
		/// Hands on to <see cref="Sytato.Utility.SQLite.SQLiteUtility.FormatBytesForString"/>, which this class hides
		/// from code in this namespace.
		/// </summary>
		public static string FormatBytesForString(byte[] bytes)
		{
			return Sytato.Utility.SQLite.SQLiteUtility.FormatBytesForString(bytes);
		}

		/// <summary>
		/// The number of parameters one SQLite statement may hold (SQLITE_MAX_VARIABLE_NUMBER's default).
		/// </summary>
		public const int DefaultMaxParameters = 999;

		/// <summary>
		/// Hands on to <see cref="Sytato.Utility.SQLite.SQLiteUtility.CreateLocalFileDatabase"/>, which this class hides
		/// from the code of this assembly.
		/// </summary>
		public static LocalFileDatabase CreateLocalFileDatabase(string strPath, Func<IConnector, bool> fnValidateDatabase, Action<IConnector> fnCreateDatabase)
		{
			return Sytato.Utility.SQLite.SQLiteUtility.CreateLocalFileDatabase(strPath, fnValidateDatabase, fnCreateDatabase);
		}

		public static bool IsDatabaseCorrupt(string strPath)
		{
			return Sytato.Utility.SQLite.SQLiteUtility.IsDatabaseCorrupt(strPath);
		}

		public static SQLiteConnection CreateConnection(string strConnectionString)
		{
			return Sytato.Utility.SQLite.SQLiteUtility.CreateConnection(strConnectionString);
		}

		/// <summary>
		/// Wraps a database the native core has opened (an encrypted volume's). The SQLite provider used
		/// here cannot take over a native handle, so this always throws.
		/// </summary>
		public static SQLiteConnection CreateConnection(IntPtr pSqlite3)
		{
			throw new NotSupportedException("The SQLite provider cannot open a database from a native handle.");
		}

		public static SQLiteConnection CreateDefaultConnection(string strDataSource)
		{
			return new SQLiteConnection(CreateConnectionString(strDataSource));
		}

		public static SQLiteConnection CreateDefaultReadOnlyConnection(string strDataSource)
		{
			return new SQLiteConnection(CreateReadOnlyConnectionString(strDataSource));
		}

		/// <summary>
		/// Arguments are name/value pairs in sequence. Extra pairs are appended after Data Source
		/// and Default Timeout.
		/// </summary>
		private static string DoCreateConnectionString(
			string dataSource,
			params object[] additionalParameters)
		{
			// Default values.
			object[] aoConnStrArgs = new object[]
			                         	{
			                         		"Data Source", dataSource,
			                         		"Default Timeout", SQLiteUtility.DefaultTimeout
			                         	};

			// Need to add additional parameters?
			if (additionalParameters != null && additionalParameters.Length > 0)
			{
				int iCurLength = aoConnStrArgs.Length;
				Array.Resize(ref aoConnStrArgs, iCurLength + additionalParameters.Length);
				Array.Copy(additionalParameters, 0, aoConnStrArgs, iCurLength, additionalParameters.Length);
			}

			return ConnectionUtility.CreateConnectionString(aoConnStrArgs);
		}
	}
}
