/*
 * Reads a vocabulary resource's descriptive settings from its database: the supported data types,
 * all supported languages, the user languages and the fallback language. The constructor runs no
 * queries itself; it wraps each loader in a LazyObject, and each public property reads that
 * object's Value. All four loaders share the connector factory passed in, but each one creates,
 * opens and disposes its own connector, so the values are read over separate connections. Nothing
 * needs to be called in any particular order.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Sytato.DataTypes;
using Sytato.Utility;
using Sytato.Utility.Data;

namespace Sytato.DigitalLibrary.Resources.LorvinixControlledVocabulary
{
	public class LorvinixControlledVocabularyResourceMetadata
	{
		public LorvinixControlledVocabularyResourceMetadata(Func<IConnector> fnCreateConnector)
		{
			// The lambdas capture fnCreateConnector, so the factory must still work whenever a
			// property is first read, not just at construction.
			m_listSupportedDataTypes = new LazyObject<ReadOnlyCollection<DataType>>(() => GetSupportedDataTypes(fnCreateConnector));
			m_setSupportedLanguages = new LazyObject<HashSet<string>>(() => GetSupportedLanguages(fnCreateConnector));
			m_setSupportedUserLanguages = new LazyObject<HashSet<string>>(() => GetSupportedUserLanguages(fnCreateConnector));
			m_strFallbackLanguage = new LazyObject<string>(() => GetFallbackLanguage(fnCreateConnector));
		}

		public ReadOnlyCollection<DataType> SupportedDataTypes
		{
			get { return m_listSupportedDataTypes.Value; }
		}

		public HashSet<string> SupportedLanguages
		{
			get { return m_setSupportedLanguages.Value; }
		}

		public HashSet<string> SupportedUserLanguages
		{
			get { return m_setSupportedUserLanguages.Value; }
		}

		public string FallbackLanguage
		{
			get { return m_strFallbackLanguage.Value; }
		}

		private static ReadOnlyCollection<DataType> GetSupportedDataTypes(Func<IConnector> fnCreateConnector)
		{
			ReadOnlyCollection<string> dataTypeNames;
			// The using chain disposes the reader, then the connection, then the connector, even
			// if reading throws.
			using (IConnector connector = fnCreateConnector())
			using (connector.OpenConnection())
			using (var reader = connector.ExecuteReader(c_strSqlGetDataTypes))
				dataTypeNames = reader.ReadToEnd(r => r.GetString(0));

			// Each name from the SupportedDataTypes table is looked up in the global
			// DataTypeManager, and the result keeps the table's row order.
			return dataTypeNames.Select(str => DataTypeManager.Instance.DataTypes[str]).ToList().AsReadOnly();
		}

		private static HashSet<string> GetSupportedLanguages(Func<IConnector> fnCreateConnector)
		{
			using (IConnector connector = fnCreateConnector())
			using (connector.OpenConnection())
			using (IDataReader reader = connector.ExecuteReader(c_strSqlGetSupportedLanguages))
				return EnumerableUtility.ToSet(reader.ReadToEnd(r => r.GetString(0)));
		}

		private static HashSet<string> GetSupportedUserLanguages(Func<IConnector> fnCreateConnector)
		{
			using (IConnector connector = fnCreateConnector())
			using (connector.OpenConnection())
			using (IDataReader reader = connector.ExecuteReader(c_strSqlGetSupportedUserLanguages))
				return EnumerableUtility.ToSet(reader.ReadToEnd(r => r.GetString(0)));
		}

		private static string GetFallbackLanguage(Func<IConnector> fnCreateConnector)
		{
			using (IConnector connector = fnCreateConnector())
			using (connector.OpenConnection())
				return connector.ExecuteScalar<string>(c_strSqlGetFallbackLanguage);
		}

		/// <summary>
		/// Each query reads only its first column, which matches the GetString(0) and scalar reads
		/// above.
		/// </summary>
		private const string c_strSqlGetDataTypes = "select DataType from SupportedDataTypes;";
		private const string c_strSqlGetSupportedLanguages = "select Language from SupportedLanguages;";
		/// <summary>
		/// Any nonzero IsUserLanguage value counts as a user language.
		/// </summary>
		private const string c_strSqlGetSupportedUserLanguages = "select Language from SupportedLanguages where IsUserLanguage != 0;";
		/// <summary>
		/// "limit 1" returns at most one language, even if several rows are flagged as the
		/// fallback.
		/// </summary>
		private const string c_strSqlGetFallbackLanguage = "select Language from SupportedLanguages where IsFallback != 0 limit 1;";

		private readonly LazyObject<ReadOnlyCollection<DataType>> m_listSupportedDataTypes;
		private readonly LazyObject<HashSet<string>> m_setSupportedLanguages;
		private readonly LazyObject<HashSet<string>> m_setSupportedUserLanguages;
		private readonly LazyObject<string> m_strFallbackLanguage;
	}
}
