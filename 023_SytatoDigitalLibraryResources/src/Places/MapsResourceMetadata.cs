/*
 * Reads a maps resource's language settings from its database when they are first requested rather
 * than at construction. The connector factory passed in is captured by two LazyObject instances,
 * one for the supported user languages and one for the fallback language. Each query creates,
 * opens and disposes its own connector.
 */
using System;
using System.Collections.Generic;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.Data;
using System.Data;

namespace Sytato.DigitalLibrary.Resources.Places
{
    /// <summary>
    /// Language metadata of a maps resource.
    /// </summary>
    public class MapsResourceMetadata
    {
        /// <summary>
        /// Construct with a query database creator.
        /// </summary>
        /// <param name="fnCreateConnector"></param>
        public MapsResourceMetadata(Func<IConnector> fnCreateConnector)
        {
            // Only the factory is captured here, so no database work happens until a property is
            // read.
            m_setSupportedUserLanguages = new LazyObject<HashSet<string>>(() => GetSupportedUserLanguages(fnCreateConnector));
            m_strFallbackLanguage = new LazyObject<string>(() => GetFallbackLanguage(fnCreateConnector));
        }

        public HashSet<string> SupportedUserLanguages { get { return m_setSupportedUserLanguages.Value; } }

        public string FallbackLanguage { get { return m_strFallbackLanguage.Value; } }

        private readonly LazyObject<HashSet<string>> m_setSupportedUserLanguages;
        private readonly LazyObject<string> m_strFallbackLanguage;

        private static HashSet<String> GetSupportedUserLanguages(Func<IConnector> fnCreateConnector)
        {
            // The connector, its open connection and the reader are disposed in reverse order once
            // the set has been built.
            using (var connector = fnCreateConnector())
            using (connector.OpenConnection())
            using (var reader = connector.ExecuteReader(c_strSqlGetSupportedUserLanguages))
                return reader.ReadToEnd(r => r.GetString(0)).ToSet();
        }
        /// <summary>
        /// Returns the scalar of the fallback query, which selects at most one row.
        /// </summary>
        private static String GetFallbackLanguage(Func<IConnector> fnCreateConnector)
        {
            using (var connector = fnCreateConnector())
            using (connector.OpenConnection())
                return connector.ExecuteScalar<String>(c_strSqlGetFallbackLanguage);
        }

        private const String c_strSqlGetSupportedUserLanguages = "select Language from SupportedLanguages where IsUserLanguage != 0;";
        /// <summary>
        /// If several rows are flagged as fallback, limit 1 lets only one of them through.
        /// </summary>
        private const String c_strSqlGetFallbackLanguage = "select Language from SupportedLanguages where IsFallback != 0 limit 1;";
    }
}
