/*
 * Builds plain SQLite fixture databases in temporary files and builds cores on top of them.
 * CreateDatabase makes the file and runs setup statements; Execute runs later parameterized ones.
 * Create<T> makes a T without running its constructor and, through SetField, gives it a pool of
 * SQLite connections to that path. Each call opens its own connection.
 */
using System;
using System.Data.SQLite;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using Sytato.Utility;
using Sytato.Utility.Data;

namespace Sytato.DigitalLibrary.Resources.Tests
{
	/// <summary>
	/// The fake-volume route: a family's core built without its encrypted volume (no licence is unlocked), whose
	/// connector pool reads a plain SQLite fixture database the test builds.
	/// </summary>
	internal static class FixtureCore
	{
		public static string CreateDatabase(params string[] statements)
		{
			// The GUID in "N" form (32 hex digits, no dashes) gives each call its own file, so no
			// two fixtures share a database.
			string path = Path.Combine(Path.GetTempPath(), "023-fixture-" + Guid.NewGuid().ToString("N") + ".db");
			using (var connection = new SQLiteConnection("Data Source=" + path))
			{
				connection.Open();
				foreach (string statement in statements)
				{
					using (var command = connection.CreateCommand())
					{
						command.CommandText = statement;
						command.ExecuteNonQuery();
					}
				}
			}
			return path;
		}

		/// <summary>
		/// Runs one statement on the fixture database with its parameters as name, value pairs.
		/// </summary>
		public static void Execute(string databasePath, string sql, params object[] namesAndValues)
		{
			using (var connection = new SQLiteConnection("Data Source=" + databasePath))
			{
				connection.Open();
				using (var command = connection.CreateCommand())
				{
					command.CommandText = sql;
					// Entries alternate name then value, so the count must be even; each name gets
					// "@" prepended, e.g. ("id", 5) binds @id to 5.
					for (int i = 0; i < namesAndValues.Length; i += 2)
					{
						var parameter = command.CreateParameter();
						parameter.ParameterName = "@" + namesAndValues[i];
						parameter.Value = namesAndValues[i + 1];
						command.Parameters.Add(parameter);
					}
					command.ExecuteNonQuery();
				}
			}
		}

		public static T Create<T>(string databasePath) where T : class
		{
			// No constructor or field initializer runs, so every field but the pool keeps its
			// default (null or zero).
			var core = (T) FormatterServices.GetUninitializedObject(typeof(T));
			string connectionString = "Data Source=" + databasePath;
			var pool = new ObjectPool<IConnector>(new ConnectorPoolableObjectFactory(p => new PoolableConnector(new SQLiteConnection(connectionString), p)),
				new ObjectPoolConfig { WhenExhaustedAction = WhenExhaustedAction.Block, MaxActive = 10, MaxIdle = 1 });
			SetField(core, "m_poolConnectors", pool);
			return core;
		}

		public static void SetField(object target, string name, object value)
		{
			// Walks up the base types because GetField on a derived type does not return a base's
			// private fields; the most derived match wins.
			for (Type type = target.GetType(); type != null; type = type.BaseType)
			{
				FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
				if (field != null)
				{
					field.SetValue(target, value);
					return;
				}
			}
			throw new MissingFieldException(target.GetType().Name, name);
		}
	}
}
